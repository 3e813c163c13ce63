/*
 * Hosts a native ad banner inside the FairyGUI layer, with one shared instance created on demand
 * and added to the root at a high sorting order. The banner exposes the fields of an instantiated
 * ad prefab through the holder interface. Show records a name and builds the prefab wrapper if the
 * component is already on stage; otherwise the add-to-stage handler builds it. The banner stays
 * hidden until SetAdContent fills its texts, and Close hides it again. On each root resize it is
 * set to the full root height and pinned to the right edge.
 */
using Ad;
using FairyGUI;
using UnityEngine;

namespace UI.GamePlay
{
    public class UINativeBanner : GComponent, Ad.IFBNativeBannerHolder
    {
        public GGraph adCanvs;
        public const string URL = "ui://36y9pv8tprqh23";

        /// <summary>
        /// Single shared banner; FetchNativeBannerHolder creates it on the first call and returns
        /// the same object on later calls.
        /// </summary>
        private static UINativeBanner _nativeBanner;
        /// <summary>
        /// The loaded prefab is cached in a static field so Resources.Load runs only once; each
        /// call to GenAdItem instantiates a new copy from it.
        /// </summary>
        private static GameObject _prefabAd;

        private GoWrapper _wrapper;
        /// <summary>
        /// Stays null until InitHolder runs, so the interface getters return null before the banner
        /// has reached the stage.
        /// </summary>
        private FBNativeBannerHolder _holderInfo;
        private string _sceneName;

        public UINativeBanner()
        {
        }

        public static UINativeBanner CreateInstance()
        {
            return (UINativeBanner) UIPackage.CreateObject("GamePlay", "NativeBanner");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            adCanvs = (GGraph) GetChild("adCanvs");
        }

        public static IFBNativeBannerHolder FetchNativeBannerHolder()
        {
            if (_nativeBanner == null)
            {
                _nativeBanner = CreateInstance();
                // A sorting order of 10000 draws the banner above root children that have lower
                // orders.
                _nativeBanner.sortingOrder = 10000;
                _nativeBanner.height = GRoot.inst.height;
                GRoot.inst.AddChild(_nativeBanner);
            }
                
            return _nativeBanner;
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            // Show checks this flag to defer InitHolder until the component is actually on stage.
            _isOnStage = false;
            onAddedToStage.Add(OnAddedToStage);
            
            // Registered here and removed in Dispose, because the handler is attached to GRoot
            // rather than to this component.
            GRoot.inst.onSizeChanged.Add(OnUpdateSize);
        }

        private void OnUpdateSize(EventContext context = null)
        {
            height = GRoot.inst.height;
            // Right-aligns the banner: with a root width of 1280 and a banner width of 300, x
            // becomes 980.
            x = GRoot.inst.width - width;
        }

        public override void Dispose()
        {
            GRoot.inst.onSizeChanged.Remove(OnUpdateSize);
            if (_wrapper != null)
            {
                _wrapper.Dispose();
                _wrapper = null;
            }
            base.Dispose();
        }

        public void Show(string name)
        {
            _sceneName = name;
            
            if(!_isOnStage)
                return;//等待onAddToStage
            
            InitHolder();
        }

        private bool _isOnStage;
        private void OnAddedToStage(EventContext context)
        {
            // The handler removes itself, so the on-stage setup runs only on the first add.
            onAddedToStage.Remove(OnAddedToStage);
            _isOnStage = true;
            
            InitHolder();//初始化
            // Sizes and positions the banner at once instead of waiting for the next root resize.
            OnUpdateSize(null);
        }

        private void InitHolder()
        {
            // This guard stops repeated Show calls from creating more prefab instances.
            if (_wrapper == null)
            {
                var prefabGo = GenAdItem();
                _wrapper = new GoWrapper(prefabGo);
                // Looked up among the new instance's children; if the prefab has no such component
                // this stays null, and the getters and SetAdContent treat the banner as empty.
                _holderInfo = prefabGo.GetComponentInChildren<FBNativeBannerHolder>();

                adCanvs.SetNativeObject(_wrapper); 
            }

            // Kept hidden until ad content arrives through SetAdContent.
            visible = false;
        }

        private static GameObject GenAdItem()
        {
            if (_prefabAd == null)
            {
                _prefabAd = Resources.Load<GameObject>("Prefabs/NativeAdVBar");
            }
            return GameObject.Instantiate(_prefabAd);
        }

        #region 实现IFBNativeBannerHolder
        public GameObject gameObject4Banner
        {
            get
            {
                return _holderInfo == null ? null : _holderInfo.gameObject;
            }
        }

        public RectTransform rectIcon
        {
            get
            {
                return _holderInfo == null ? null : _holderInfo.rectIcon;
            }
        }

        public RectTransform rectButton
        {
            get
            {
                return _holderInfo == null ? null : _holderInfo.rectButton;
            }
        }

        public object adChoices
        {
            get
            {
                return _holderInfo == null ? null : _holderInfo.adChoices;
            }
        }

        /// <summary>
        /// uniqueId is not read; the texts go straight into the prefab's fields, and the banner is
        /// shown only when the holder exists.
        /// </summary>
        public void SetAdContent(int uniqueId, string title, string sponsored, string btnText  )
        {
            Debug.Log("SetAdContent called cur _holderinfo is " + (_holderInfo == null));
            
            if (_holderInfo != null)
            {
                _holderInfo.sponsored.text = sponsored;
                _holderInfo.advertiserName.text = title;
                _holderInfo.buttonText.text = btnText;    
                visible = true;
            }
            else
            {
                visible = false;
            }
        }
        
        /// <summary>
        /// Only hides the banner; the wrapper and prefab instance are kept for the next ad.
        /// </summary>
        public void Close(int uniqueId)
        {
            Debug.Log("UINativeBanner Close called cur _holderinfo is " + (_holderInfo == null));

            visible = false;
        }
        #endregion
    }
}
