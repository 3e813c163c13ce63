/*
 * Overlay marks on a picture cell. InitInfo stores a picture, given either by id or as an object.
 * RefreshInfo then picks one controller page from the picture's achievement, record, new and sale
 * state, and sets the editor icon and the story image. A LOBBY_UPDATE_PICTURE_STATE message
 * carrying the same id refreshes the marks again.
 */
using FairyGUI;
using UnityEngine;

namespace UI.Lobby
{
    public class UIPictureItemMark : GComponent
    {
        public Controller ctrlState;
        public Controller ctrlSize;
        public UINewRecordIcon comNewRecord;
        public UIEditorIcon iconEditor;
        public UIContinueMark comContinue;
        public UILeftMarkImg lblMark;
        public GImage imgStory;
        public const string URL = "ui://37b09f24c2pfwgt";

        private PictureInfo _info;
        /// <summary>
        /// Set through InitUIIgnore to hide the new badge or the editor icon.
        /// </summary>
        private bool _ignoreNew;
        private bool _ignoreEditor;

        public UIPictureItemMark()
        {
        }

        public static UIPictureItemMark CreateInstance()
        {
            return (UIPictureItemMark)UIPackage.CreateObject("Lobby", "PictureItemMark");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            ctrlSize = GetController("ctrlSize");
            comNewRecord = (UINewRecordIcon)GetChild("comNewRecord");
            iconEditor = (UIEditorIcon)GetChild("iconEditor");
            comContinue = (UIContinueMark)GetChild("comContinue");
            lblMark = (UILeftMarkImg)GetChild("lblMark");
            imgStory = (GImage)GetChild("imgStory");

        }
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            Message.AddListener(MsgType.LOBBY_UPDATE_PICTURE_STATE, OnPictureStateUpdate);
        }

        public override void Dispose()
        {
            _info = null;
            Message.RemoveListener(MsgType.LOBBY_UPDATE_PICTURE_STATE, OnPictureStateUpdate);
            base.Dispose();
        }

        public void InitInfo(int pictureId)
        {
            // Passing the same id again does nothing, so call InitUIIgnore first; a later change
            // to the ignore flags shows only after RefreshInfo.
            if (_info != null && _info.id == pictureId)
                return;

            // If the lookup yields null, RefreshInfo shows the empty page and stops.
            _info = GameModel.inst.FetchPictureInfo(pictureId);
            RefreshInfo();
        }

        public void InitUIIgnore(bool ignoreNew = false, bool ignoreEditor = false)
        {
            _ignoreNew = ignoreNew;
            _ignoreEditor = ignoreEditor;
        }

        public void InitInfo(PictureInfo info)
        {
            // Compares references, so an equal but separate object still triggers a refresh.
            if (_info == info)
                return;

            _info = info;
            RefreshInfo();
        }

        public void RefreshInfo()
        {
            if (_info == null)
            {
                ctrlState.selectedIndex = (int)MARK_UI.NONE;
                return;
            }
            var rm = RecordModel.inst;

            // Page precedence: an achieved picture shows continue, passed or nothing. Otherwise
            // the page is new (unless ignored), then FREE for an INIT sale, else NONE. For
            // example, an unachieved new INIT picture shows NEW.
            if (GameDataUtil.HasAchievePicture(_info.id))
            {
                if (rm.CanContinue(_info.id))
                {
                    ctrlState.selectedIndex = (int)MARK_UI.CONTINUE;
                    comContinue.Init(_info.id);
                }
                else if (rm.HasPassed(_info.id))
                {
                    ctrlState.selectedIndex = (int)MARK_UI.PASSED;
                    comNewRecord.SetRecordInfo(rm.FetchNewRecordInfo(_info.id));
                }
                else
                    ctrlState.selectedIndex = (int)MARK_UI.NONE;
            }

            else if (!_ignoreNew && _info.isNew)
                ctrlState.selectedIndex = (int)MARK_UI.NEW;
            else if (_info.sale == SALE_TYPE.INIT)
                ctrlState.selectedIndex = (int)MARK_UI.FREE;
            else
                ctrlState.selectedIndex = (int)MARK_UI.NONE;

            // The editor icon and story image are set in every non-null case, whatever page was
            // chosen.
            iconEditor.visible = !_ignoreEditor && GameDataUtil.IsInEditorRcmdPack(_info.id);
            imgStory.visible = _info.hasDesc;

        }

        private void OnPictureStateUpdate(object obj)
        {
            if (_info == null)
                return;
            // obj must be a boxed int picture id; other ids are ignored.
            int id = (int)obj;
            if (id == _info.id)
                RefreshInfo();
        }
    }
}
