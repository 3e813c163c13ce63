/*
 * Plays a one-off swap of a pack tile's icon to another picture from the same pack. Try2ChangeIcon
 * picks, among eligible UIPackItem tiles outside a 60-second cooldown, the one with the fewest
 * recorded clicks. That tile takes a slider from a static pool. ChangeIcon lays the slider over
 * the tile's icon, gets the pack's picture set if needed, picks a random picture, records it as
 * used, and loads its texture from disk or the network. PlaySweepSlider then shows the old and new
 * textures with one of three random transitions, and OnFadeEnd returns the slider to the pool
 * through the tile. The pool and the cooldown table are static and shared by every slider.
 */
using FairyGUI;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UI.Common;


namespace UI.Lobby
{
    public partial class UIPackIconSlider : GComponent
    {
        /// <summary>
        /// 淡入4个选项
        /// </summary>
        public Controller ctrlFade;
        /// <summary>
        /// 下一张图
        /// </summary>
        public GLoader imgNext;
        /// <summary>
        /// 当前图片
        /// </summary>
        public GLoader imgCur;
        /// <summary>
        /// 组
        /// </summary>
        public GGroup gpHolder;
        /// <summary>
        /// 淡入
        /// </summary>
        public Transition tlFadeIn;
        /// <summary>
        /// 向上漂浮
        /// </summary>
        public Transition tlMoveUp;
        /// <summary>
        /// 向下漂浮
        /// </summary>
        public Transition tlMoveDown;
        public const string URL = "ui://37b09f24me2zwmo";

        public static UIPackIconSlider CreateInstance()
        {
            return (UIPackIconSlider)UIPackage.CreateObject("Lobby", "PackIconSlider");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlFade = GetController("ctrlFade");
            imgNext = (GLoader)GetChild("imgNext");
            imgCur = (GLoader)GetChild("imgCur");
            gpHolder = (GGroup)GetChild("gpHolder");
            tlFadeIn = GetTransition("tlFadeIn");
            tlMoveUp = GetTransition("tlMoveUp");
            tlMoveDown = GetTransition("tlMoveDown");
        }
    }

    public partial class UIPackIconSlider : GComponent
    {
        /// <summary>
        /// Takes the oldest pooled slider, or builds a new one when the pool is empty. The caller
        /// owns it until Recycle.
        /// </summary>
        public static UIPackIconSlider FetchSlider()
        {
            UIPackIconSlider inst;
            if (_lstReuse.Count > 0)
            {
                inst = _lstReuse[0];
                _lstReuse.RemoveAt(0);
            }
            else
            {
                inst = CreateInstance();
            }

            return inst;
        }

        /// <summary>
        /// Null is ignored. Reset detaches the slider without disposing it, so pooled sliders stay
        /// usable.
        /// </summary>
        public static void Recycle(UIPackIconSlider inst)
        {
            if(inst == null)
            {
                return;
            }

            inst.Reset();
            _lstReuse.Add(inst);
        }

        public static void Try2ChangeIcon(List<UIPackItem> lstPackHolder)
        {
            if(lstPackHolder == null || lstPackHolder.Count == 0)
            {
                return;
            }

            // Where and ToList build a new list, so the caller's list is neither filtered nor
            // reordered. A tile passes only if CanChangeIcon is true and its pack is out of
            // cooldown.
            lstPackHolder = lstPackHolder.Where(holder => holder.CanChangeIcon() && !InChangeCd(holder._packId)).ToList();
            if(lstPackHolder == null || lstPackHolder.Count == 0)
            {
                return;
            }

            // Ascending sort by click count, so with counts 5, 2 and 9 the pack with 2 comes
            // first. Only that one tile changes per call.
            lstPackHolder.Sort((a, b) =>
                {
                    return GameDataUtil.calleePackClickTimes(a._packId).CompareTo(GameDataUtil.calleePackClickTimes(b._packId));
                });

            lstPackHolder[0].ChangeIcon();
        }

        /// <summary>
        /// Stamps the pack with the current real time since startup, overwriting any earlier stamp.
        /// </summary>
        static void OnIconChange(int packId)
        {
            if (_dictIconChangeTime.ContainsKey(packId))
            {
                _dictIconChangeTime[packId] = Time.realtimeSinceStartup;
            }
            else
            {
                _dictIconChangeTime.Add(packId, Time.realtimeSinceStartup);
            }
        }

        /// <summary>
        /// A pack stays in cooldown for 60 seconds after its last stamp, and a pack never stamped
        /// is never in cooldown. Stamped at 100.0, it is still in cooldown at 159.9 and free at
        /// 160.0.
        /// </summary>
        static bool InChangeCd(int packId)
        {
            if (_dictIconChangeTime.ContainsKey(packId))
            {
                return Time.realtimeSinceStartup - _dictIconChangeTime[packId] < 60;
            }

            return false;
        }
    }

    public partial class UIPackIconSlider : GComponent
    {
        public static bool enable = true;
        /// <summary>
        /// Last icon-change time per pack id, in Time.realtimeSinceStartup seconds. Entries are
        /// never removed.
        /// </summary>
        static Dictionary<int, float> _dictIconChangeTime = new Dictionary<int, float>();
        /// <summary>
        /// Detached sliders waiting for reuse. FetchSlider takes from the front and Recycle appends
        /// to the end.
        /// </summary>
        static List<UIPackIconSlider> _lstReuse = new List<UIPackIconSlider>();


        //--------------
        // impl
        //--------------
        static readonly string[] ARR_FADE = new string[]
        {
            "none", "tlFadeIn", "tlMoveUp", "tlMoveDown"
        };


        /// <summary>
        /// The pack currently being changed. OnFullPictureInfoFetched compares its id with the
        /// callback's id.
        /// </summary>
        private PackageInfo _curPackInfo;
        /// <summary>
        /// Remote URL of the icon being loaded. OnIconFileLoaded ignores downloads for any other
        /// URL, and Reset clears it.
        /// </summary>
        private string _strUrl;


        /// <summary>
        /// Reset first detaches the slider from any earlier tile. Inserting it at idx + 1, at the
        /// icon's position, puts it just above the icon in draw order so it covers the icon.
        /// </summary>
        public void ChangeIcon(UIPackItem holder)
        {
            Reset();

            int idx = holder.GetChildIndex(holder.comPackIcon);
            xy = holder.comPackIcon.xy;
            holder.AddChildAt(this, idx + 1);
            InitSlider(holder._info);
        }

        void Reset()
        {
            if(parent != null)
            {
                parent.RemoveChild(this, false);
            }
            imgCur.alpha = 1;
            imgNext.alpha = 1;
            ctrlFade.selectedIndex = 0;
            _strUrl = string.Empty;
        }

        /// <summary>
        /// With null info the method returns before any loading starts.
        /// </summary>
        void InitSlider(PackageInfo info)
        {
            _curPackInfo = info;
            if(_curPackInfo == null)
            {
                return;
            }

            if (GameDataUtil.HasFullPackDetails(info.id))
            {
                OnDataReady();
            }
            else
            {
                // 这里面会使用缓存的数据
                AsyncGameDataUtil.AsyncFetchPictureSet(info.id, OnFullPictureInfoFetched);
            }
        }
  
        /// <summary>
        /// Goes on only when the callback reports cached data for the pack this slider is still
        /// handling. Otherwise the result is dropped.
        /// </summary>
        void OnFullPictureInfoFetched(int id, bool cached)
        {
            if (!cached || _curPackInfo == null || _curPackInfo.id != id)
            {
                return;
            }

            OnDataReady();
        }

        /// <summary>
        /// Can run from an async callback, hence the checks for disposal and for a missing picture
        /// list.
        /// </summary>
        void OnDataReady()
        {
            if (isDisposed || _curPackInfo == null || _curPackInfo.arrPictureId == null)
            {
                return;
            }

            int cntPic = _curPackInfo.arrPictureId.Length;
            // Random.Range with ints excludes the maximum, so idx falls in 0 to cntPic - 1.
            int idx = Random.Range(0, cntPic);
            var infoPicture = GameModel.inst.FetchPictureInfo(_curPackInfo.arrPictureId[idx]);
            if(infoPicture == null)
            {
                return;
            }

            // 确保不是缩略图
            var downloadedIcon = GameDataUtil.PackIconPicker(_curPackInfo);
            if (infoPicture.icon == downloadedIcon)
            {
                // Steps to the next picture and wraps, so with 5 pictures idx 4 becomes 0. With
                // only one picture it lands on the same one.
                idx = (idx + 1) % cntPic;
                infoPicture = GameModel.inst.FetchPictureInfo(_curPackInfo.arrPictureId[idx]);
                if(infoPicture == null)
                {
                    return;
                }
            }

            // 先设置已经用了
            GameDataUtil.calleeCachePackIcon(_curPackInfo.id, infoPicture.icon);
            OnIconChange(_curPackInfo.id);

            // Looks for a copy under persistentDataPath/Brief. The same icon name builds the
            // remote URL, and the local path is handed to DownloadFile along with it.
            var local = Path.Combine(Application.persistentDataPath, Path.Combine("Brief/", infoPicture.icon));
            _strUrl = Path.Combine(GamePath.IMG_RES_ROOT_URL, infoPicture.icon);
            if (File.Exists(local))
            {
                JigsawAssetUtil.FetchTexFromLocal(local, PlaySweepSlider);
            }
            else
            {
                JigsawAssetUtil.DownloadFile(_strUrl, OnIconFileLoaded, local);
            }
        }

        /// <summary>
        /// Drops results that arrive after disposal, with no bytes, or for a URL that is no longer
        /// current.
        /// </summary>
        void OnIconFileLoaded(string param, byte[] bytes)
        {
            if(isDisposed || bytes == null || _strUrl != param)
            {
                return;
            }

            var tex = JigsawAssetUtil.GenTex(bytes);
            PlaySweepSlider(tex);
        }

        /// <summary>
        /// The slider must still be a child of a UIPackItem. If it was detached meanwhile, the
        /// texture is not shown.
        /// </summary>
        void PlaySweepSlider(Texture2D texNext)
        {
            var holder = parent as UIPackItem;
            if (holder == null)
            {
                return;
            }

            // The int range 1 to 3 never picks ARR_FADE[0]. The controller page and the transition
            // name use the same index.
            int animIdx = Random.Range(1, 4); // 随机何种动效
            ctrlFade.selectedIndex = animIdx;

            // Assumes comPackIcon is a UIAsyncInViewIconCom. Its current texture moves onto imgCur
            // before UpdatePackIcon sets the tile's icon underneath.
            imgCur.texture = (holder.comPackIcon as UIAsyncInViewIconCom).PopTex();
            imgNext.texture = new NTexture(texNext);
            holder.UpdatePackIcon();

            // GetTransition returns null for a name with no transition, and then the end step runs
            // at once.
            var tlTrans = GetTransition(ARR_FADE[animIdx]);
            if(tlTrans == null)
            {
                OnFadeEnd();
            }
            else
            {
                tlTrans.Play(OnFadeEnd);
            }
        }

        /// <summary>
        /// Going through holder.RemoveSlider also clears the tile's _slider, so CanChangeIcon can
        /// pass again. A slider that is already detached recycles itself.
        /// </summary>
        void OnFadeEnd()
        {
            var holder = parent as UIPackItem;
            if(holder == null)
            {
                Recycle(this);
            }
            else
            {
                holder.RemoveSlider();
            }
        }
    }
}
