/*
 * Defines the mark states of a picture item and a component whose write-only state property
 * selects the matching ctrlState page.
 */
using FairyGUI;
using UnityEngine;

namespace UI.Lobby
{
	/// <summary>
	/// Each value is used directly as a controller page index, so reordering them changes which
	/// page each state shows; Nil (-1) selects no page.
	/// </summary>
	public enum MarkState
	{
		Nil = -1,
		Continue = 0,
		Play = 1,
		New = 2,
		Finish = 3,
		AngleDown = 4,
		AngleUp = 5,
		RCMD = 6,
		FREE = 7,
		LOCK = 8
	}

	public class UIPictureMarkCom : FairyGUI.GComponent
	{
		public FairyGUI.Controller ctrlState;
		public FairyGUI.GTextField lblEditor;

		public const string URL = "ui://37b09f24k0ib5m";

		public UIPictureMarkCom() : base() {}

		public static UIPictureMarkCom CreateInstance()
		{
			return (UIPictureMarkCom)FairyGUI.UIPackage.CreateObject("Lobby", "PictureMarkCom");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            lblEditor = (FairyGUI.GTextField)GetChild("lblEditor");
		}

        public MarkState state
        {
            set { ctrlState.SetSelectedIndex((int)value); }
        }
	}
}
