/*
 * In-game menu. ConstructFromXML binds the buttons and transitions, and ConstructFromResource
 * wires them to the jigsaw model, the piece pool, the preview flag and the exit. Show and Hide
 * animate the menu in and out, and visible turns false only when the hide transition ends.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay
{
	public class UIInGameMenuFrame : GComponent
	{
		public GButton btnBorder;
		public GButton btnSweep;
		public GButton btnPreview;
		public GButton btnBack;
		public Transition tlShow;
		public Transition tlHide;

		public const string URL = "ui://36y9pv8tzz0018";

		public UIInGameMenuFrame()
		{
		}

		public static UIInGameMenuFrame CreateInstance()
		{
			return (UIInGameMenuFrame)UIPackage.CreateObject("GamePlay", "InGameMenuFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			btnBorder = (GButton)GetChild("btnBorder");
			btnSweep = (GButton)GetChild("btnSweep");
			btnPreview = (GButton)GetChild("btnPreview");
			btnBack = (GButton)GetChild("btnBack");
			tlShow = GetTransition("tlShow");
			tlHide = GetTransition("tlHide");
		}

		public override void ConstructFromResource()
		{
			// The base call comes first because the handlers below use the fields that
			// ConstructFromXML assigns.
			base.ConstructFromResource();

			btnBorder.onChanged.Add(OnBorderChanged);
			btnSweep.onClick.Add(OnSweepClick);
			btnPreview.onClick.Add(OnPreviewClick);
			btnBack.onClick.Add(OnBackClick);
		}

		public void Show()
		{
			// The toggle is reset from the model on every show, so it matches the current filter.
			btnBorder.selected = JigsawModel.inst.IsFilterBorder;
			// Stopping a running hide keeps its end callback from hiding the menu right after it
			// is shown.
			tlHide.Stop();
			visible = true;
			tlShow.Play();
		}

		public void Hide()
		{
			if (!visible)
				return;
			tlHide.Play(OnHideEnd);
		}

		private void OnHideEnd()
		{
			visible = false;
		}

		//只显示边缘块
		private void OnBorderChanged(EventContext context)
		{
			JigsawModel.inst.FilterBorder(btnBorder.selected);
		}

		//收回台面上的散块
		private void OnSweepClick(EventContext context)
		{
			JigsawPool.inst.SweepBackSinglePieceOnStage();
		}

		//原图预览
		private void OnPreviewClick(EventContext context)
		{
			// Toggles the shared flag, then broadcasts so that listeners read it again.
			GlobalDef.ShowPreview = !GlobalDef.ShowPreview;
			Message.Send(MsgType.GAME_PREVIEW_UPDATE);
		}

		private void OnBackClick(EventContext context)
		{
			JigsawUtil.ExistGame();
		}
	}
}
