/*
 * A cell for one daily package that shows the theme icon and name and picks a ctrlState page from
 * its state. Achieved packs join the pack's first picture when clicked, unlocked packs open the
 * unlock window, and locked packs show a notice. The cell listens for unlock messages about its
 * own pack and, once achieved, for picture-cache messages that hide the missing-file mark.
 */
using FairyGUI;

namespace UI.Lobby
{
    public class UIDailyPackItem : GComponent
    {

        private PackageInfo _curInfo;
        private PictureInfo _info1stPic;
        /// <summary>
        /// The state is cast to an int to choose the ctrlState page, so the enum order must match
        /// the controller's page order.
        /// </summary>
        private DailyPackState _curState;

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.ctrlState = this.GetController("ctrlState");
            this.imgOthers = (FairyGUI.GLoader)this.GetChild("imgOthers");
            this.imgTheme = (FairyGUI.GComponent)this.GetChild("imgTheme");
            this.comLoading = (FairyGUI.GComponent)this.GetChild("comLoading");
            this.lblTheme = (FairyGUI.GTextField)this.GetChild("lblTheme");
            this.imgNotExist = (FairyGUI.GComponent)this.GetChild("imgNotExist");
        }
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            onClick.Add(OnItemClick);
            // Every item registers this listener; OnOneDailyUnlock filters by pack id.
            Message.AddListener(MsgType.LOBBY_UNLOCK_ONE_DAILY, OnOneDailyUnlock);
        }

        public override void Dispose()
        {
            Message.RemoveListener(MsgType.LOBBY_UNLOCK_ONE_DAILY, OnOneDailyUnlock);
            Message.RemoveListener(MsgType.LOBBY_PACTURE_CACHED, OnPictureLoaded);
            onClick.Remove(OnItemClick);
            base.Dispose();
        }

        /// <summary>
        /// The state resets to LOCK first. On a null info or a null id array the cell returns
        /// without touching the visuals and keeps its previous icon, text and page. A click then
        /// shows only the notice.
        /// </summary>
        public void UpdateInfo(PackageInfo info)
        {
            _curInfo = info;
            _curState = DailyPackState.LOCK;
            if (null == info || null == info.arrPictureId)
            {
                return;
            }
            // The first picture stands for the whole pack; an empty arrPictureId throws here.
            _info1stPic = GameModel.inst.FetchPictureInfo(info.arrPictureId[0]);
            if (null == _curInfo || null == _info1stPic)
            {
                return;
            }
            imgTheme.icon = _curInfo.icon;
            lblTheme.text = _curInfo.name;
            UpdateState();
        }
        /// <summary>
        /// Achievement is tested before the date lock. The missing-file mark shows while the first
        /// picture's file is not loaded, and the cache listener is added so it can be hidden later.
        /// </summary>
        private void UpdateState()
        {
            if (DailyPackageUtil.HasAchieve(_curInfo.id))//锁时间<完成时间,直接看优先级
            {
                _curState = DailyPackState.ACHIEVE;
                imgNotExist.visible = !GameModel.inst.HasFileLoaded(_info1stPic.file);
                Message.AddListener(MsgType.LOBBY_PACTURE_CACHED, OnPictureLoaded);
            }
            else if (DailyPackageUtil.IsPackLockByDate(_curInfo))
            {
                _curState = DailyPackState.LOCK;
            }
            else
            {
                _curState = DailyPackState.UNLOCK;
            }
            ctrlState.SetSelectedIndex((int)_curState);
        }

        /// <summary>
        /// The message payload is compared as a string with the first picture's file name.
        /// </summary>
        private void OnPictureLoaded(object obj)
        {
            if (_curState != DailyPackState.ACHIEVE)
            {
                return;
            }
            if (_info1stPic.file == obj.ToString())
            {
                imgNotExist.visible = false;
            }
        }

        /// <summary>
        /// The payload is cast to int, so the message must carry a boxed int pack id.
        /// </summary>
        private void OnOneDailyUnlock(object obj)
        {
            if (null != _curInfo && _curInfo.id == (int)obj)
            {
                UpdateState();
            }
        }

        /// <summary>
        /// Both active states record the pack as the current selection before acting. In the
        /// achieved state, the callback loads the first picture through comLoading.
        /// </summary>
        private void OnItemClick(EventContext context)
        {
            if (_curState == DailyPackState.UNLOCK)
            {
                GameSltInfo.CurSltPackId = _curInfo.id;
                WindowManager.Open(WindowId.DAILY_PACK_UNLOCK, _curInfo.id);

            }
            else if (_curState == DailyPackState.ACHIEVE)
            {
                GameSltInfo.CurSltPackId = _curInfo.id;
                LobbyUtil.JoinPicture(_info1stPic, delegate {
                    // 确保首次加入的时候没有Cache到界面
                    GameSltInfo.LastInfoTry2JoinButNoCached = _info1stPic;
                    (comLoading as Common.UIPictureLoadingCom).Load(_info1stPic.file, _info1stPic.id, false);
                });
            }
            else
            {
                WinTool.ShowConfirm(GameText.TIPS_17, null);//暂时不可用
            }
        }

        public static UIDailyPackItem CreateInstance()
        {
            return (UIDailyPackItem)UIPackage.CreateObject("Lobby", "DailyPackItem");
        }

        public const string URL = "ui://37b09f24a21z48";

        public FairyGUI.Controller ctrlState;
        public GLoader imgOthers;
        public GComponent imgTheme;
        public GComponent comLoading;
        public GTextField lblTheme;
        public GComponent imgNotExist;
    }
}
