/*
 * Progress badge for one pack: a fill bar and a passed/total label over the pack's pictures.
 * InitPack loads the PackageInfo, and UpdatePg counts the pictures that
 * GameDataUtil.calleeHasPassed accepts. From ConstructFromResource until Dispose it listens for
 * LOBBY_UPDATE_PICTURE_STATE. It recounts only when the changed picture belongs to this pack.
 */
using FairyGUI;
using System;

namespace UI.Lobby
{
    /// <summary>
    /// 作品进度子组件
    /// </summary>
    public partial class UIPackProg : GComponent
    {
        /// <summary>
        /// 进度条
        /// </summary>
        public GImage imgPg;
        /// <summary>
        /// 进度文本
        /// </summary>
        public GTextField lblPg;
        public const string URL = "ui://37b09f24nbjlwm8";


        public static UIPackProg CreateInstance()
        {
            return (UIPackProg)UIPackage.CreateObject("Lobby", "PackProg");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            imgPg = (GImage)GetChild("imgPg");
            lblPg = (GTextField)GetChild("lblPg");
        }


        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            Message.AddListener(MsgType.LOBBY_UPDATE_PICTURE_STATE, OnPictureStateChange);
        }

        public override void Dispose()
        {
            Message.RemoveListener(MsgType.LOBBY_UPDATE_PICTURE_STATE, OnPictureStateChange);
            base.Dispose();
        }

        void OnPictureStateChange(object obj)
        {
            if(_info == null || isDisposed)
            {
                return;
            }

            // The payload must be a boxed int picture id; any other type makes the cast throw.
            int pictureId = (int)obj;
            if(Array.IndexOf(_info.arrPictureId,pictureId) == -1)
            {
                return;
            }

            UpdatePg();
        }
    }

    // impl
    public partial class UIPackProg : GComponent
    {
        private PackageInfo _info;

        public UIPackProg() { }

        /// <summary>
        /// The same id skips the recount. A failed lookup leaves _info null, so a later call with
        /// that id tries again.
        /// </summary>
        public void InitPack(int packId)
        {
            if(_info != null && _info.id == packId)
            {
                return;
            }

            _info = GameModel.inst.FetchPackageInfo(packId);
            UpdatePg();
        }

        /// <summary>
        /// Hidden when there is no info, no pictures or nothing passed yet. With 3 of 12 passed,
        /// the fill is 0.25 and the label reads 3/12.
        /// </summary>
        private void UpdatePg()
        {
            if (_info == null)
            {
                visible = false;
                return;
            }

            int cntTotal = _info.arrPictureId.Length;
            if (cntTotal == 0)
            {
                visible = false;
                return;
            }

            // 还是直接与Model对接吧 那样将来的增补 进度功能 调整进入关卡猜图功能都方便点
            int cntPassed = 0;
            foreach (var id in _info.arrPictureId)
            {
                if (GameDataUtil.calleeHasPassed(id))
                {
                    cntPassed++;
                }
            }

            if (cntPassed == 0)
            {
                visible = false;
                return;
            }

            // 1.0f keeps the division in floating point; integer 3 / 12 would give 0.
            imgPg.fillAmount = 1.0f * cntPassed / cntTotal;
            lblPg.text = string.Format("{0}/{1}", cntPassed, cntTotal);
            visible = true;
        }
    }
}
