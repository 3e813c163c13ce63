/*
 * Hosts one native ad inside the lobby and keeps a static pool of reusable items. ShowAd starts a
 * repeating ten-second ticker that retries InitAd until ADTrader hands back a native wrapper.
 * Custom-UI wrappers are shown through an instantiated prefab placed in adCanvs via GoWrapper.
 * Other wrappers get the on-screen rectangle of adDPIFullFit converted to dp. CloseAd and Dispose
 * stop the ticker and release both wrappers.
 */
using System; // Action
using System.Collections; //Queue
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

namespace UI.Lobby
{
	public class UINativeAdItem : GComponent
	{
		public Controller ctrlState;
		public GGraph adDPIFullFit;
		public GGraph adCanvs;
		public const string URL = "ui://37b09f24chpm53";
        /// <summary>
        /// Loaded once from Resources and shared by every item.
        /// </summary>
        private static GameObject _prefabAd = null;
        /// <summary>
        /// Pool of detached items; FetchItem takes from the front.
        /// </summary>
        private static List<UINativeAdItem> _lstItemPool = new List<UINativeAdItem>();

        private GoWrapper _wrapper = null;
        private Ad.FBNativeAd _fbNative = null;
        private Ad.INativeWrapper _nativeWrapper = null;

        public static UINativeAdItem CreateInstance()
		{
			return (UINativeAdItem)UIPackage.CreateObject("Lobby","NativeAdItem");
		}


        public static UINativeAdItem FetchItem()
        {
            UINativeAdItem item;
            if (_lstItemPool.Count > 0)
            {
                item = _lstItemPool[0];
                _lstItemPool.RemoveAt(0);
            }
            else
            {
                item = CreateInstance();
            }
            return item;
        }

        /// <summary>
        /// Walks the children backwards so that removing one does not shift indices still to be
        /// visited. RemoveChild with false keeps the item undisposed for reuse, and Reuse only
        /// stops its ticker.
        /// </summary>
        public static void PeelItems(GComponent holder)
        {
			for(int idx = holder.numChildren - 1; idx > -1; --idx)
			{
				UINativeAdItem ui = holder.GetChildAt(idx) as UINativeAdItem;
				if(ui == null)
					continue;
				
				holder.RemoveChild(ui, false);
				ui.Reuse();
				_lstItemPool.Add(ui);
			}
		}

        /// <summary>
        /// Disposes the item outright instead of returning it to the pool.
        /// </summary>
        public static void RecycleItem(UINativeAdItem item)
        {
            item.Dispose();
            item = null;
        }


        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlState = GetController("ctrlState");
			adDPIFullFit = (GGraph)GetChild("adDPIFullFit");
			adCanvs = (GGraph)GetChild("adCanvs");
		}

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
        }

        public override void Dispose()
        {
            Timers.inst.Remove(OnNativeCheckTicker);
            CloseAd();
            base.Dispose();
        }

        public void Reuse()
        {
            Timers.inst.Remove(OnNativeCheckTicker);
        }

        /// <summary>
        /// In FairyGUI's Timers, a repeat of 0 means endless. Once _nativeWrapper is set, each
        /// tick's InitAd returns at once. inPictureList selects controller page 2.
        /// </summary>
        public void ShowAd(bool inPictureList = true)
        {
            if(inPictureList)
            {
                ctrlState.selectedIndex = 2;
            }
            Timers.inst.Add(10f, 0, OnNativeCheckTicker);
            InitAd();            
        }

        public void CloseAd()
        {
            Timers.inst.Remove(OnNativeCheckTicker);

            if (_nativeWrapper != null)
            {
                _nativeWrapper.Dispose();
                _nativeWrapper = null;
            }
            _fbNative = null;

            if(_wrapper != null)
            {
                _wrapper.Dispose();
                _wrapper = null;
            }
        }

        /// <summary>
        /// If no ad is cached it requests a load and returns; a later tick tries again.
        /// </summary>
        private void InitAd()
        {
            if (_nativeWrapper != null)
                return;

            //1. 检查缓存中是否有广告，没有则进行加载
            if(!ADTrader.inst.IsAvaiable(AdSceneName.SCN_NATIVE_CAMOUFLAGE))
            {
                ADTrader.inst.Load(AdSceneName.SCN_NATIVE_CAMOUFLAGE);
                return;
            }

            ADTrader.inst.ShowNative(AdSceneName.SCN_NATIVE_CAMOUFLAGE, OnShowNative);
        }
        /// <summary>
        /// A null unit leaves _nativeWrapper null, so the ticker keeps retrying.
        /// </summary>
        private void OnShowNative(Ad.INativeWrapper unit)
        {
            if(unit == null) return;
            _nativeWrapper = unit;
            if (unit.UseCustomUI())
            {
                ShowFBNative();
            }
            else
            {
                AdaptNativeWrapper();
            }
        }

        private void ShowFBNative()
        {
            // Each call instantiates a fresh prefab copy, and the FBNativeAd component is read
            // from that copy.
            GameObject goItem = GenAdItem();
            if (goItem == null)
            {
                Debug.Log("create ad panel fail");
                return;
            }

            _fbNative = goItem.GetComponentInChildren<Ad.FBNativeAd>();
            if (_wrapper == null)
            {
                _wrapper = new GoWrapper(goItem);
                adCanvs.SetNativeObject(_wrapper);
            }

            _fbNative.Show(_nativeWrapper);
        }

        private void AdaptNativeWrapper()
        {
            //1. Position
            Vector3 pos = AdCamera.CvtPos2Screen(adDPIFullFit.displayObject.cachedTransform.position);
            pos = UnitCvtUtil.UnityScreenPos2Native(pos);
            pos /= GlobalDef.ResolutionRatio;
            pos.x += GlobalDef.ScreenCutoutSize;

            //2. Size
            Vector2 size = new Vector2(adDPIFullFit.width * this.scaleX, adDPIFullFit.height * this.scaleY);
            size = UnitCvtUtil.FairyGUISize2ActualPix(size);
            size /= GlobalDef.ResolutionRatio;
            
            //3. 转成dp级别，接口
            Vector2Int vPos = UnitCvtUtil.Size2DP(pos);
            Vector2Int vSize = UnitCvtUtil.Size2DP(size);
            _nativeWrapper.Show(vPos.x, vPos.y, vSize.x, vSize.y, Ad.NATIVE_STYLE.SMALL);
        }

        /// <summary>
        /// Timer callback; the param is ignored.
        /// </summary>
        private void OnNativeCheckTicker(object param)
        {
            InitAd();
        }

        private static GameObject GenAdItem()
        {
            if (_prefabAd == null)
            {
                _prefabAd = Resources.Load<GameObject>("Prefabs/NativeAdItem");
            }
            return UnityEngine.Object.Instantiate<GameObject>(_prefabAd);
        }
	}
}
