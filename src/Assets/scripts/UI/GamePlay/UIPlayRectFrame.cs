/*
 * Binds the controllers and border image of a package component to fields when FairyGUI builds it;
 * the class adds no behaviour of its own.
 */
using FairyGUI;
using UnityEngine;
namespace UI.GamePlay{
    public class UIPlayRectFrame : GComponent {
		public Controller ctrlType;
		public Controller ctrlPage;
		public GImage imgBorder;
		public const string URL = "ui://36y9pv8tu68o18";
		
		public static UIPlayRectFrame CreateInstance(){
			return (UIPlayRectFrame)UIPackage.CreateObject("GamePlay","PlayRectFrame");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml){
			base.ConstructFromXML(xml);
			this.ctrlType = base.GetController("ctrlType");
			this.ctrlPage = base.GetController("ctrlPage");
			this.imgBorder = ((GImage)(this.GetChild("imgBorder")));
		}
	}
}
