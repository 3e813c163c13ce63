/*
 * Renders one entry in the theme list, either a normal theme loaded through GameModel or the
 * special mine entry. UpdateInfo and ShowMine switch the icon's ctrlState between these cases,
 * themeId reads that state back, and selected drives the button controller. When placed in a
 * wrapper, the item slides or jumps to the parent's right edge. Removal disposes it.
 */
using System;
using UnityEngine;

namespace UI.Lobby
{
	public class UIThemeItem : FairyGUI.GComponent, IWrapperItem, ILobbyScrollItem
    {
		public FairyGUI.Controller button;
		public UI.Lobby.UIThemeIcon comIcon;
		public FairyGUI.GTextField lblName;
		public FairyGUI.GGraph gpBg;
		public FairyGUI.Transition tlFlyIn;
		public const string URL = "ui://37b09f24h0vz37";

		public static Vector2Int STAND_SIZE = new Vector2Int(234, 104);

		public static UIThemeItem CreateInstance()
		{
			return (UIThemeItem)FairyGUI.UIPackage.CreateObject("Lobby", "ThemeItem");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			button = GetController("button");
			comIcon = (UI.Lobby.UIThemeIcon)GetChild("comIcon");
			lblName = (FairyGUI.GTextField)GetChild("lblName");
			gpBg = (FairyGUI.GGraph)GetChild("gpBg");
			tlFlyIn = GetTransition("tlFlyIn");
		}

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
        }

        public override void Dispose()
        {
            _info = null;
            base.Dispose();
        }

		public FairyGUI.GObject obj
		{
			get { return this; }
		}

		public Rect rectViewPort {
			// Theme list entries have no viewport, so reading this throws.
			get { throw new NotSupportedException (); }
		}
		/// <summary>
		/// 特殊项目以负数表示
		/// </summary>
		public int themeId {
			get {
				// The icon state takes priority over _info, so an entry switched to mine reports
				// MY_THEME even while it still holds older info.
				if (comIcon.ctrlState.selectedIndex == 1) {
					return UIThemeListFrame.MY_THEME;
				}
				return _info == null ? 0 : _info.id;
			}
		}

		public void OnAdd2Wrapper()
		{
			if (UIAnmCfg.themeItemAnm) {
				// Right-aligns within the parent: a parent width of 300 and an item width of 234
				// put x at 66. The move is animated only while themeItemAnm is on.
				tlFlyIn.SetValue ("endValue", parent.width-this.width, 0);
				tlFlyIn.Play ();
			} else {
				this.x = parent.width-this.width;
			}
		}

		public void OnRemovedWrapper()
		{
			this.Dispose ();
		}

		public void UpdateInfo(int themeId)
		{
			// Clears any mine state left by ShowMine before a normal theme is shown.
			comIcon.ctrlState.selectedIndex = 0;
			if (_info != null && _info.id == themeId) {
				// For the same theme, only the name is restored, since ShowMine may have replaced
				// it; the icon stays as it is.
				lblName.text = _info.name;
				return;
			}
			_info = GameModel.inst.FetchThemeInfo (themeId);
            RefreshInfo();
        }

		public void ShowMine()
		{
			comIcon.ctrlState.selectedIndex = 1;
			lblName.text = GameText.TIPS_3;
		}

		public bool selected {
			set { button.SetSelectedIndex (value ? 1 : 0); }
		}

#region Get/Set
        ThemeInfo _info;

        void RefreshInfo()
		{
			if (_info == null) {
				return;
			}
			lblName.text = _info.name;
			comIcon.imgIcon.icon = _info.icon;
		}

        #endregion
    }
}
