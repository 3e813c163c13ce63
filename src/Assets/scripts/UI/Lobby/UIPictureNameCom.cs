/*
 * Shows a picture's name with collect, delete and rename buttons. UpdateInfo chooses the ctrlState
 * page: 0 for a regular picture with a collect toggle, 1 for a custom picture that can be renamed,
 * 2 for a virtual id without info, and hides the component for any other id without info. While
 * alive it listens for LOBBY_CLT_CHANGE to keep the collect button in step; Dispose removes that
 * listener and closes the keyboard.
 */
using FairyGUI;
using UnityEngine;

namespace UI.Lobby
{
	public class UIPictureNameCom : FairyGUI.GComponent
	{
		public FairyGUI.Controller ctrlState;
		public FairyGUI.GTextField lblPictureName;
		public FairyGUI.GButton btnClt;
		public FairyGUI.GButton btnDelete;
		public FairyGUI.GButton btnEditor;

		public const string URL = "ui://37b09f249d3ownl";

		private PictureInfo _curInfo;
		private bool _isOnEditorName;

		public UIPictureNameCom() : base() {}

		public static UIPictureNameCom CreateInstance()
		{
			return (UIPictureNameCom)FairyGUI.UIPackage.CreateObject("Lobby", "PictureNameCom");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
			lblPictureName = (FairyGUI.GTextField)GetChild("lblPictureName");
			btnClt = (FairyGUI.GButton)GetChild("btnClt");
			btnDelete = (FairyGUI.GButton)GetChild("btnDelete");
			btnEditor = (FairyGUI.GButton)GetChild("btnEditor");
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			this.InitControl();
		}

		public override void Dispose()
		{
			this.ReleaseControl();
			
			JigsawKeyboard.Inst.CloseKeyboard();
			base.Dispose();
		}

		public void UpdateInfo(PictureInfo info, int pictureId = -1)
		{
			this._curInfo = info;

			// Any open rename keyboard is closed before the component switches to another picture.
			JigsawKeyboard.Inst.CloseKeyboard();

			if(this._curInfo == null)
			{
				if (VirtualPictureId.IsVirtual(pictureId))
				{
					this.ctrlState.selectedIndex = 2;
					this.visible = true;
					this.lblPictureName.text = VirtualPictureId.FetchVirtualName(pictureId);
				}
				else
					this.visible = false;
			}
			else
			{
				this.visible = true;
				this.lblPictureName.text = info.name;
				this.ctrlState.selectedIndex = GameDataUtil.IsCustomPicture(info.id) ? 1 : 0;
				this.UpdateOpInfo();
			}
		}

		private void InitControl()
		{
			this.btnClt.onClick.Add(this.OnCltClick);
			this.btnDelete.onClick.Add(this.OnDeleteClick);
			this.btnEditor.onClick.Add(this.OnEditorClick);

			Message.AddListener(MsgType.LOBBY_CLT_CHANGE,this.OnCltChange);
		}

		private void ReleaseControl()
		{
			Message.RemoveListener(MsgType.LOBBY_CLT_CHANGE,this.OnCltChange);
		}

		/// <summary>
		/// Toggles collection: a collected picture is uncollected, otherwise it is collected and a
		/// tip with the collect icon is flashed.
		/// </summary>
		private void OnCltClick(EventContext context)
		{
			var pictureId = this._curInfo.id;
			if(GameDataUtil.calleeHasCltPicture(pictureId))
				GameDataUtil.calleeUnCltPicture(pictureId);
			else
			{
				GameDataUtil.calleeCltPicture(pictureId);

				var strTip = "<img src='ui://Lobby/clt_1'/><br/><br/>{0}";
				WinTool.FlashTip( 
					string.Format(strTip, GameText.TIPS_51)
				);
			}
		}

		private void OnDeleteClick(EventContext context)
		{
			if(this._curInfo == null)
				return;
			
			// Deletion runs only in the confirm callback, which reads _curInfo at the time the
			// user confirms.
			WinTool.ShowAsk(GameText.TIPS_67,
				() =>
				{
					GameDataUtil.DelPictureInMine(this._curInfo.id);
				});
		}

		private void OnEditorClick(EventContext context)
		{
			this._isOnEditorName = true;
			JigsawKeyboard.Inst.OpenKeyboard(
				this.lblPictureName.text,
					new DelegateDef.calleeStr2Void(OnNameDone)
				);
		}

		/// <summary>
		/// A rename is applied only on page 1, the custom-picture page. An empty name restores the
		/// stored name on the label; any other name is stored on the info and cached.
		/// </summary>
		private void OnNameDone(string newName)
		{
			this._isOnEditorName = false;
			
			if(this.ctrlState.selectedIndex != 1)
				return;

			if(string.IsNullOrEmpty(newName))
				this.lblPictureName.text = this._curInfo.name;
			else
			{
				this._curInfo.name = newName;
				GameDataUtil.calleeCachePicture(this._curInfo);

				this.lblPictureName.text = newName;
			}
		}

		/// <summary>
		/// Only page 0 shows the collect toggle, so the other pages skip it.
		/// </summary>
		private void UpdateOpInfo()
		{
			if(this.ctrlState.selectedIndex == 0)
				this.btnClt.selected = GameDataUtil.calleeHasCltPicture(this._curInfo.id);
		}

		private void OnCltChange(object obj)
		{
			if(this._curInfo == null)
				return;
			// The message payload is the changed picture id, unboxed as int.
			if((int)obj == this._curInfo.id)
				this.UpdateOpInfo();
		}
	}
}
