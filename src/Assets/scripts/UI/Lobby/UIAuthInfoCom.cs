/**This is an automated file. DO NOT EDIT*/
using FairyGUI;
using UnityEngine;
using FairyGUI.Utils;

namespace UI.Lobby
{
	public class UIAuthInfoCom: GComponent
	{
		public UIBtnLike btnLike;
		public const string URL = "ui://37b09f24ua4aw9r";
		
		private PictureInfo _info;

		public static UIAuthInfoCom CreateInstance()
		{
			return (UIAuthInfoCom)UIPackage.CreateObject("Lobby", "AuthInfoCom");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			btnLike = (UIBtnLike)GetChild("btnLike");
		}
		
		public void Init(PictureInfo info)
		{
		}
		
		public override void Dispose ()
		{
			_info = null;
			
			base.Dispose ();
		}
	}
}
