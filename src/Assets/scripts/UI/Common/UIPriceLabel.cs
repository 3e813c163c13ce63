/*
 * Wraps the Common package's PriceLabel and routes its text to lblCnt.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Common
{
	public class UIPriceLabel : GComponent
	{
		public GTextField lblCnt;

		public const string URL = "ui://qkml7bqkhmvs21";

		public UIPriceLabel()
		{
		}

		public static UIPriceLabel CreateInstance()
		{
			return (UIPriceLabel)UIPackage.CreateObject("Common", "PriceLabel");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			lblCnt = (GTextField)GetChild("lblCnt");
		}
		
		public override string text
		{
			get
			{
				return base.text;
			}
			set
			{
				// Writes go to both the component and lblCnt, but reads return the base value, so
				// a change made directly to lblCnt is not reflected.
				base.text = value;
				lblCnt.text = value;
			}
		}
	}
}
