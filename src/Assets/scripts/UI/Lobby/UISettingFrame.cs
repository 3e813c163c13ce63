/*
 * Settings panel for sound, rendering quality and language, plus a version label. InitSetting must
 * be called after construction: it fills the language titles and selections, hooks the button
 * clicks and a SoundTool mute listener, then syncs the sound and quality buttons with their
 * current state. Sound clicks go through SoundTool and are shown again through the MUTE_UPDATE
 * listener. Quality clicks set resolution and frame rate directly. A language change needs
 * confirmation and then quits the application. Dispose removes the SoundTool listener.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI.Lobby
{
    public class UISettingFrame : GComponent
    {
        public UIWindowBgImg imgBg;
        public GTextField lblVersionInfo;
        public GTextField lblLang;
        public GTextField txtTitle;
        public UISSBtnPurpleLite btnSoundOn;
        public UISSBtnPurpleLite btnSoundOff;
        public GTextField txtHD;
        public UISSBtnPurpleLite btnAntiOn;
        public UISSBtnPurpleLite btnAntiOff;
        public UISSBtnPurpleLite btnEnglish;
        public UISSBtnPurpleLite btnChinese;
        public GButton btnClose;
        public GTextField lblTitle;
        public Transition tlFadeIn;
        public Transition tlFadeOut;
        public const string URL = "ui://37b09f24noyp4q";

        /// <summary>
        /// Guards InitSetting so click handlers and the SoundTool listener are added only once.
        /// </summary>
        private bool _hasInit = false;
        /// <summary>
        /// Index 0 is English and index 1 Chinese; InitView, the click handlers and OnLangueRender
        /// all rely on that order.
        /// </summary>
        private List<string> _lstLangueCode;
        private LangueModel _langueModel;

        public UISettingFrame() : base()
        {
        }

        public static UISettingFrame CreateInstance()
        {
            return (UISettingFrame)UIPackage.CreateObject("Lobby", "SettingFrame");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            imgBg = (UIWindowBgImg)GetChild("imgBg");
            lblVersionInfo = (GTextField)GetChild("lblVersionInfo");
            lblLang = (GTextField)GetChild("lblLang");
            txtTitle = (GTextField)GetChild("txtTitle");
            btnSoundOn = (UISSBtnPurpleLite)GetChild("btnSoundOn");
            btnSoundOff = (UISSBtnPurpleLite)GetChild("btnSoundOff");
            txtHD = (GTextField)GetChild("txtHD");
            btnAntiOn = (UISSBtnPurpleLite)GetChild("btnAntiOn");
            btnAntiOff = (UISSBtnPurpleLite)GetChild("btnAntiOff");
            btnEnglish = (UISSBtnPurpleLite)GetChild("btnEnglish");
            btnChinese = (UISSBtnPurpleLite)GetChild("btnChinese");
            btnClose = (GButton)GetChild("btnClose");
            lblTitle = (GTextField)GetChild("lblTitle");
            tlFadeIn = GetTransition("tlFadeIn");
            tlFadeOut = GetTransition("tlFadeOut");
        }

        /// <summary>
        /// The listener is removed before base disposal so SoundTool keeps no callback into a
        /// disposed frame.
        /// </summary>
        public override void Dispose()
        {
            ReleaseControl();
            _langueModel = null;
            base.Dispose();
        }

        internal void OnBackClick()
        {
        }

        public void InitSetting()
        {
            if (_hasInit) {
                return;
            }
            _langueModel = LangueModel.inst;
            _lstLangueCode = new List<string>() { "en_US", "zh_CN" };
            InitView();
            InitControl();
            RefreshSoundBtn();
            RefreshResolution();

            _hasInit = true;
        }

        private void InitView()
        {
            OnLangueRender(0, btnEnglish);
            OnLangueRender(1, btnChinese);
            // Any code other than en_US selects Chinese, including one absent from the list, for
            // which IndexOf returns -1.
            btnEnglish.selected = _lstLangueCode.IndexOf(_langueModel.langueCode) == 0;
            btnChinese.selected = !btnEnglish.selected;
            // The internal suffix and GlobalDef.strLikeTags are appended only when
            // AnalysticsUtil.isTest is set.
            lblVersionInfo.text = "Version: " + Application.version + (AnalysticsUtil.isTest ? "-internal " + GlobalDef.strLikeTags : string.Empty);
        }

        private void InitControl()
        {
            btnSoundOn.onClick.Add(OnSoundOnClick);
            btnSoundOff.onClick.Add(OnSoundOffClick);
            btnEnglish.onClick.Add(OnEnglishClick);
            btnChinese.onClick.Add(OnChineseClick);
            btnAntiOff.onClick.Add(OnAntiOffClick);
            btnAntiOn.onClick.Add(OnAntiOnClick);

            SoundTool.inst.AddListener(SoundEvent.MUTE_UPDATE, OnMuteUpdate);
        }

        private void ReleaseControl()
        {
            SoundTool.inst.RemoveListener(SoundEvent.MUTE_UPDATE, OnMuteUpdate);
        }

        /// <summary>
        /// When sound is already on, the click only sets the on button back to selected so it stays
        /// on. Otherwise it flips mute and leaves both buttons to OnMuteUpdate, which reads the
        /// state from SoundTool.
        /// </summary>
        private void OnSoundOnClick(EventContext context)
        {
            if(!SoundTool.inst.IsMute()) {
                btnSoundOn.selected = true;
            } else {
                SoundTool.inst.SwitchMute();
            }
        }

        /// <summary>
        /// Mirror of OnSoundOnClick: an unmuted state is switched, while an already-muted one only
        /// keeps the off button selected.
        /// </summary>
        private void OnSoundOffClick(EventContext context)
        {
            if(SoundTool.inst.IsMute()) {
                btnSoundOff.selected = true;
            } else {
                SoundTool.inst.SwitchMute();
            }
        }

        private void OnEnglishClick()
        {
            OnLangueSwitch(0);
        }

        private void OnChineseClick()
        {
            OnLangueSwitch(1);
        }

        /// <summary>
        /// Clicking the current language does nothing. Otherwise a TIPS_10 dialog asks first.
        /// Confirming stores the new code and quits the application. Declining re-selects the
        /// buttons from the unchanged code, undoing the click's toggle. Example: with zh_CN current
        /// and English clicked, index 0 gives en_US, which differs, so the dialog opens.
        /// </summary>
        private void OnLangueSwitch(int index)
        {
            if (_lstLangueCode[index].Equals(_langueModel.langueCode))
            {
                return;
            }
            WinTool.ShowAsk(GameText.TIPS_10, ()=> 
            {
                _langueModel.ChangeLangue(_lstLangueCode[index]);
                QuitGame();
            }, ()=>
            {
                var curIndex = _lstLangueCode.IndexOf(_langueModel.langueCode);
                btnEnglish.selected = curIndex == 0;
                btnChinese.selected = !btnEnglish.selected;
            });
        }

        private void OnMuteUpdate(object obj)
        {
            RefreshSoundBtn();
        }

        /// <summary>
        /// item must be a GButton; its title becomes the name LangueDef gives for the code at
        /// index.
        /// </summary>
        private void OnLangueRender(int index, GObject item)
        {
            var btn = item as GButton;
            btn.title = LangueDef.GetLangueName(_lstLangueCode[index]);
        }

        private void RefreshSoundBtn()
        {
            var isMute = SoundTool.inst.IsMute();
            btnSoundOn.selected = !isMute;
            btnSoundOff.selected = isMute;
        }

        private void RefreshResolution()
        {
            var isHigh = QualityUtil.IsHeighResolution();
            btnAntiOff.selected = !isHigh;
            btnAntiOn.selected = isHigh;
        }

        private void QuitGame()
        {
            Application.Quit();
        }

        private void RestartGame()
        {
            SceneManager.LoadScene("Preload");
        }

        /// <summary>
        /// High quality pairs with a 60 fps target and low quality in OnAntiOffClick with 45; both
        /// read the result back through RefreshResolution.
        /// </summary>
        private void OnAntiOnClick(EventContext context)
        {
            QualityUtil.SetResolution(true);
            Application.targetFrameRate = 60;
            RefreshResolution();
        }

        private void OnAntiOffClick(EventContext context)
        {
            QualityUtil.SetResolution(false);
            Application.targetFrameRate = 45;
            RefreshResolution();
        }
    }
}
