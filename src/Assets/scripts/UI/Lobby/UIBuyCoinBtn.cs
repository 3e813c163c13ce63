/*
 * One entry on the buy-coin screen; its ctrlState page decides whether it sells a coin pack, plays
 * a video ad for free coins, or restores purchases. InitBuyItem selects the page, then sets the
 * price label, video availability and ad badge from it, and OnBuyClick branches on the same page
 * index into arrIapId. As an IWrapperItem it is positioned, faded in and disposed by a wrapper. It
 * can also show a shared coin effect prefab inside gpEffectHolder. Message listeners added on
 * construction or in InitVideo are removed in Dispose.
 */
using FairyGUI;
using FairyGUI.Utils;
using UI.Lobby;
using UnityEngine;

namespace UI.Lobby
{
    public class UIBuyCoinBtn : GButton, IWrapperItem {
        public Controller ctrlState;
        public GLoader imgBg;
        public GLoader imgIcon;
        public GGraph gpEffectHolder;
        public GLoader imgBtnBg;
        public GLoader imgCoinCnt;
        public GTextField lblPrice;
        public GImage imgAd;
        public UIBuyCoinMark imgOff;
        public UIBuyCoinMark imgMark;
        public UIBuyCoinBtnShing comShing;
        public Transition FadeIn;
        public Transition FadeOut;

        public const string URL = "ui://37b09f24p5diwbh";

        /// <summary>
        /// Chooses which coin-achieved handler runs after a rewarded video: the unlock-picture one
        /// when true, the normal one otherwise.
        /// </summary>
        public bool CheckUnlockPicture;

        public static UIBuyCoinBtn CreateInstance()
        {
            return (UIBuyCoinBtn)UIPackage.CreateObject("Lobby", "BuyCoinBtn");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            imgBg = (GLoader)GetChild("imgBg");
            imgIcon = (GLoader)GetChild("imgIcon");
            gpEffectHolder = (GGraph)GetChild("gpEffectHolder");
            imgBtnBg = (GLoader)GetChild("imgBtnBg");
            imgCoinCnt = (GLoader)GetChild("imgCoinCnt");
            lblPrice = (GTextField)GetChild("lblPrice");
            imgAd = (GImage)GetChild("imgAd");
            imgOff = (UIBuyCoinMark)GetChild("imgOff");
            imgMark = (UIBuyCoinMark)GetChild("imgMark");
            comShing = (UIBuyCoinBtnShing)GetChild("comShing");
            FadeIn = GetTransition("FadeIn");
            FadeOut = GetTransition("FadeOut");
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            onClick.Add(OnBuyClick);
            // Keeps the ad badge in step with the no-ad state for the button's whole lifetime.
            Message.AddListener(MsgType.NO_AD_UPDATE, OnNoAdUpdate);
        }

        public override void Dispose()
        {
            if(_wrapper != null)
            {
                _wrapper.Dispose();
                _wrapper = null;
            }
            Message.RemoveListener(MsgType.NO_AD_UPDATE, OnNoAdUpdate);
            // Removed whether or not InitVideo added it.
            Message.RemoveListener(MsgType.AD_VIDEO_STATE_CHANGE, OnVideoStateChange);
            base.Dispose();
        }
        
        public void InitBuyItem(BuyCoinType type)
        {
            // Page 0 is the free video entry, pages 1 to 6 map to arrIapId, and page 7 is restore.
            // The cast means BuyCoinType values must line up with these pages.
            this.ctrlState.SetSelectedIndex((int)type);
            UpdateIapInfo();
            InitVideo();
            OnNoAdUpdate();
        }

        private void UpdateIapInfo()
        {
            // Pages past the array end, such as 7, get an empty id. Only page 0 shows TIPS_38
            // instead of a store price; page 2, for example, shows the price for arrIapId[2].
            string iapId = ctrlState.selectedIndex < arrIapId.Length ? arrIapId[ctrlState.selectedIndex] : string.Empty;
            if (ctrlState.selectedIndex != 0)
            {
                lblPrice.text = ThirdSdk.ThirdSDK.inst.GetIapPrice(iapId);
            }
            else
            {
                lblPrice.text = GameText.TIPS_38;
            }
        }

        private void InitVideo()
        {
            // Only the free video page depends on ad state; paid pages keep their default touch
            // state.
            if (ctrlState.selectedIndex != 0)
            {
                return;
            }
            if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_COIN))
            {
                FreeEnable = true;
            }
            else
            {
                // While no video is ready the button is untouchable, a load starts, and the
                // listener re-enables the button once the ad reports ready.
                FreeEnable = false;
                ADTrader.inst.Load(AdSceneName.SCN_VIDEO_COIN);
                Message.AddListener(MsgType.AD_VIDEO_STATE_CHANGE, OnVideoStateChange);
            }
        }

        void OnVideoStateChange(object obj)
        {
            // This only ever enables. The listener stays registered until Dispose.
            if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_COIN))
            {
                FreeEnable = true;
            }
        }

        /// <summary>
        /// Write-only. It toggles touch on the whole button and the enabled look of its background
        /// loader.
        /// </summary>
        bool FreeEnable
        {
            set
            {
                this.touchable = value;
                this.imgBtnBg.enabled = value;
            }
        }

        void OnBuyClick(EventContext context)
        {
            // Page 7 returns here before arrIapId is indexed; the array has only seven entries, 0
            // to 6.
            if (ctrlState.selectedIndex == 7)
            {
                ThirdSdk.ThirdSDK.inst.Restore();
                return;
            }

            AdLabor.MayCauseGameBack();
            string iapId = arrIapId[ctrlState.selectedIndex];
            // An empty id, which only page 0 has, takes the video path.
            if (string.IsNullOrEmpty(iapId))
            {
                AnalysticsUtil.OnVideoBtnClick(VIDEO_BTN_CLICK.COIN);
                ADTrader.inst.Show(AdSceneName.SCN_VIDEO_COIN, OnVideoClose);
                return;
            }
            
            ThirdSdk.ThirdSDK.inst.DoIapPurchase(iapId);
        }

        void OnVideoClose(bool canBeReward)
        {
            // Starts the next video load whether or not a reward was granted.
            ADTrader.inst.Load(AdSceneName.SCN_VIDEO_COIN);

            if(canBeReward)
            {
                if (this.CheckUnlockPicture)
                {
                    AdLabor.OnCoinAchieve1st4Unlock(COIN_IN.COIN);
                }
                else
                {
                    AdLabor.OnCoinAchieve1st4Normal(COIN_IN.COIN);
                }
                // The buy-coin window closes only after a rewarded view.
                WindowManager.Close(WindowId.BUY_COIN, false);
            }   
        }

        void OnNoAdUpdate(object obj=null)
        {
            // The ad badge hides once IAPCenter reports no-ad.
            this.imgAd.visible = !IAPCenter.inst.isNoAd;
        }

        #region Wrapper子件相关

        public GObject obj
        {
            get
            {
                return this;
            }
        }

        public void OnAdd2Wrapper()
        {
            //由于本体是ResizeContent的, 因此其之上的异常节点的位置会导致本按钮错位, 此处需要重置之
            this.x = 0;
            this.y = 0;

            // The fade-in plays each time the button is added to a wrapper.
            this.FadeIn.Play();
        }

        public void OnRemovedWrapper()
        {
            // Removal from a wrapper disposes the button, so it cannot be added again afterwards.
            this.Dispose();
        }

        #endregion

        public void Shing()
        {
            int curIdx = this.ctrlState.selectedIndex;
            // Plays the comShing transition named coinStar plus the current page; page 3, for
            // example, plays coinStar3. A page with no such transition, such as 7, does nothing.
            var aniTrans = this.comShing.GetTransition("coinStar" + curIdx);
            if (aniTrans != null)
            {
                aniTrans.Play();
            }
        }

        #region Effects

        /// <summary>
        /// 初始化的时候load一次prefab
        /// </summary>
        private void InitEffectPrefab()
        {
            if (prefabUI != null)
            {
                return;
            }
            // Loaded once into a static field, so every button shares the same prefab.
            prefabUI = Resources.Load<GameObject>("Prefabs/Coin_FX");
        }

        public void PlayTopEffect()
        {
            this.InitEffectPrefab();

            gpEffectHolder.visible = true;
            // Each button keeps at most one effect instance; repeated calls only make the holder
            // visible again.
            if (_wrapper == null)
            {
                _wrapper = new GoWrapper(GameObject.Instantiate(prefabUI));
                gpEffectHolder.SetNativeObject(_wrapper);
            }
        }

        public void CloseTopEffect()
        {
            // Disposes the wrapper but leaves gpEffectHolder visible. The next PlayTopEffect
            // creates a new instance.
            if (_wrapper != null)
            {
                _wrapper.Dispose();
                _wrapper = null;
            }
        }

        #endregion

        private static GameObject prefabUI;
        private GoWrapper _wrapper;

        /// <summary>
        /// Indexed by ctrlState page. Entry 0 is empty for the free video page, and there is no
        /// entry for page 7.
        /// </summary>
        private static string[] arrIapId = new string[]{
        string.Empty,
        "cn.dordato.game.freepuzzle.coin_500",
        "cn.dordato.game.freepuzzle.coin_1000",
        "cn.dordato.game.freepuzzle.coin_5000",
        "cn.dordato.game.freepuzzle.coin_10000",
        "cn.dordato.game.freepuzzle.coin_20000",
        "cn.dordato.game.freepuzzle.coin_100000"
    };

    }
}
