/*
 * Drives the virtual theme list in the lobby. InitThemes takes the normal theme ids from
 * GameModel, puts MY_THEME in front and sizes the list. Each rendered slot is a UIItemWrapper
 * whose UIThemeItem is created lazily after a staggered delay. Clicks pass the theme id to
 * UILobbyScrollProbe, and the LOBBY_THEME_SLT_CHANGE message then updates the selection marks and
 * scrolls the chosen entry toward the middle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI.Lobby
{
	public class UIThemeListFrame : FairyGUI.GComponent
	{
		public FairyGUI.GImage imgLine;
		public FairyGUI.GList lstTheme;
		public FairyGUI.Transition tlFadeIn;
		public const string URL = "ui://37b09f24h0vz35";

		/// <summary>
		/// Negative ids mark special entries, as UIThemeItem.themeId also relies on.
		/// </summary>
		internal const int MY_THEME = -1;
		internal const int TOP_RCMD = -2;

		public UIThemeListFrame()
			: base()
		{
		}

		public static UIThemeListFrame CreateInstance()
		{
			return (UIThemeListFrame)FairyGUI.UIPackage.CreateObject("Lobby", "ThemeListFrame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			imgLine = (FairyGUI.GImage)GetChild("imgLine");
			lstTheme = (FairyGUI.GList)GetChild("lstTheme");
			tlFadeIn = GetTransition("tlFadeIn");
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			InitView ();
			InitControl ();
		}

		public override void Dispose()
		{
			_lstNormalThemes = null;
			ReleaseControl ();
			base.Dispose();
		}

		public void InitThemes()
		{
			_lstNormalThemes = GameModel.inst.lstNormalThemes;
            UILobbyScrollProbe.inst.InitSlt(MY_THEME);
			UIAnmCfg.themeItemAnm = true;
			// With index 0 reserved for the mine entry, list indices are indices into
			// _lstNormalThemes.
			_lstNormalThemes.Insert (0, MY_THEME);
			lstTheme.numItems = _lstNormalThemes.Count;
			// Counts the rows in half the visible height: a 520-high list with 104-high items
			// gives floor(2.5) = 2, which Scroll2ViewIdx uses to center a row.
			_deltaMid = Mathf.FloorToInt (lstTheme.height / UIThemeItem.STAND_SIZE.y * 0.5f);
			// Removing first means a repeated call restarts the 2-second window instead of ending
			// the animation early.
			FairyGUI.Timers.inst.Remove (OnDelayCloseAnm);
			FairyGUI.Timers.inst.Add (2f, 1, OnDelayCloseAnm);
			this.imgLine.visible = true;
			tlFadeIn.Play ();
		}

		void OnDelayCloseAnm(object param)
		{
			UIAnmCfg.themeItemAnm = false;
		}

		List<int> _lstNormalThemes;
		int _firstIdx;
		int _deltaMid;

		void InitView()
		{
			lstTheme.autoResizeItem = true;
			// Virtual lists reuse slots, so items are bound by index in OnThemeRender rather than
			// kept per theme.
			lstTheme.SetVirtual ();
			lstTheme.itemRenderer = OnThemeRender;
			imgLine.visible = false;
		}

		void InitControl()
		{
			Message.AddListener(MsgType.LOBBY_THEME_SLT_CHANGE, OnThemeSelectionChanged);
			lstTheme.onClickItem.Add (OnThemeItemClick);
		}

		void ReleaseControl()
		{
            lstTheme.onClickItem.Remove (OnThemeItemClick);
			// The list is disposed and nulled here, so nothing may touch lstTheme after Dispose.
			lstTheme.Dispose ();
			lstTheme = null;
			FairyGUI.Timers.inst.Remove (OnDelayCloseAnm);
            Message.RemoveListener(MsgType.LOBBY_THEME_SLT_CHANGE, OnThemeSelectionChanged);
		}

		void OnThemeItemClick(FairyGUI.EventContext context)
		{
			SoundCache.Play (SoundCache.click);
			UIItemWrapper item = context.data as UIItemWrapper;
			if (item == null) {
				return;
			}
			int idx = item.index;
			int themeId = _lstNormalThemes [idx];
			UILobbyScrollProbe.inst.ManualSelectTheme (themeId);
		}

		void OnThemeSelectionChanged(object obj=null)
		{
			FairyGUI.GObject[] arrChild = lstTheme.GetChildren ();
			UIItemWrapper wrap;
			int newTopIdx = -1;
			foreach (FairyGUI.GObject item in arrChild) {
				wrap = item as UIItemWrapper;
				if (wrap == null || ! wrap.visible) {
					continue;
				}
				UIThemeItem thmItem = wrap.GetItem<UIThemeItem>();
				if (thmItem == null) {
					continue;
				}
				// Only visible wrappers are checked; a selected theme outside them falls through
				// to the IndexOf lookup below.
				if (thmItem.themeId == UILobbyScrollProbe.sltThemeId) {
					thmItem.selected = true;
					newTopIdx = wrap.index;
				} else {
					thmItem.selected = false;
				}
			}
			if (newTopIdx != -1) {
				Scroll2ViewIdx (newTopIdx);
			} else {
				newTopIdx = _lstNormalThemes.IndexOf (UILobbyScrollProbe.sltThemeId);
				if (newTopIdx != -1) {
					Scroll2ViewIdx (newTopIdx);
				}
			}
		}

		void Scroll2ViewIdx(int idx)
		{
			// Places the chosen row about _deltaMid rows below the top: idx 5 with _deltaMid 2
			// scrolls to row 3, and idx 1 clamps to 0.
			int topIdx = idx - _deltaMid;
			if (topIdx < 0) {
				topIdx = 0;
			}
			lstTheme.ScrollToView (topIdx, true);
		}

		void OnThemeRender(int index, FairyGUI.GObject item)
		{
			UIItemWrapper wrap = item as UIItemWrapper;
			wrap.SetSize(lstTheme.width, UIThemeItem.STAND_SIZE.y);
			wrap.index = index;
			UIThemeItem thmItem = wrap.GetItem<UIThemeItem> ();
			if (thmItem == null) {
				// The delay grows by 0.1 second per index past _firstIdx, so index 3 waits 0.3
				// seconds while _firstIdx is 0.
				wrap.DelayWrap ((index - _firstIdx) * 0.1f, FetchThemeItem);
			} else {
				UpdateThemeItem (index , thmItem);
			}
		}

		IWrapperItem FetchThemeItem(UIItemWrapper wrapper)
		{
			UIThemeItem item = UIThemeItem.CreateInstance ();
			UpdateThemeItem (wrapper.index , item);
			return item;
		}

		void UpdateThemeItem(int idx , UIThemeItem item)
		{
			int themeId = _lstNormalThemes [idx];
			if (themeId == MY_THEME) {
				item.ShowMine ();
			} else {
				item.UpdateInfo (themeId);
			}
			// Selection is reapplied on every bind because virtual slots move between themes.
			item.selected = themeId == UILobbyScrollProbe.sltThemeId;
		}
	}
}
