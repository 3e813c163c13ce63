/*
 * Badge whose isNew setter selects controller page 1 when true and page 0 when false.
 */
using System; // Action
using System.Collections; //Queue
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

namespace UI.Lobby
{
	public class UINewMark : GComponent
	{
		public Controller ctrlState;
		public GTextField lblTips;
		public const string URL = "ui://37b09f24dxcl83";

		public static UINewMark CreateInstance()
		{
			return (UINewMark)UIPackage.CreateObject("Lobby","NewMark");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlState = GetController("ctrlState");
			lblTips = (GTextField)GetChild("lblTips");
		}
	#region PROPERTY
		/// <summary>
		/// Write-only property; it only selects a controller page.
		/// </summary>
		public bool isNew
		{
			set
			{
				ctrlState.SetSelectedIndex(value ? 1 : 0);
			}
		}
	#endregion PROPERTY
	}
}
