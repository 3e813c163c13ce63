/*
 * Plays a one-shot settle particle effect over a picture holder, keeping a single static instance.
 * PlayEffect tears down any previous instance and creates a new component sized and placed like
 * holder.comPicture. Show then instantiates the Settle_FX prefab, scales it to that size and hosts
 * it in gpEffectHolder through a GoWrapper. A TimeManager callback after 4 seconds runs
 * CloseEffect, which disposes the wrapper and removes and disposes the component.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Lobby
{
    public class UISettleEffectCom : GComponent
    {
        public GGraph gpEffectHolder;
        public const string URL = "ui://37b09f24sg5mwk6";

        private static UISettleEffectCom _inst = null;

        public const float DURATION = 2.4f;
        /// <summary>
        /// Loaded from Resources once by InitEffectPrefab and shared by every instance.
        /// </summary>
        private static GameObject prefabUI = null;
        private GoWrapper _wrapper;

        /// <summary>
        /// Reference size the prefab is scaled against in Show.
        /// </summary>
        private static Vector2Int STAND_SIZE = new Vector2Int(600,432);
        private float fixRatio = 100f;

        public UISettleEffectCom() : base()
        {
        }

        public static UISettleEffectCom CreateInstance()
        {
            return (UISettleEffectCom)UIPackage.CreateObject("Lobby", "SettleEffectCom");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            gpEffectHolder = (GGraph)GetChild("gpEffectHolder");
        }

        public static void PlayEffect(UICurvedPictureItemHolder holder)
        {
            if(_inst != null) {
                CloseEffect();
                // The previous instance is detached without disposal, then disposed explicitly;
                // after CloseEffect it no longer has a parent.
                if(_inst.parent != null) {
                    _inst.parent.RemoveChild(_inst, false);
                }
                _inst.Dispose();
            }
            _inst = UISettleEffectCom.CreateInstance();
            holder.AddChild(_inst);
            _inst.size = holder.comPicture.size;
            _inst.xy = holder.comPicture.xy;
            if (_inst._wrapper != null)
            {
                _inst.Close();
            }
            _inst.Show();
        }

        public static void CloseEffect()
        {
            if(_inst == null) {
                return;
            }
            _inst.Close();
            if(_inst.parent != null) {
                _inst.parent.RemoveChild(_inst, true);
            }
        }

        private void InitEffectPrefab()
        {
            if (prefabUI != null) {
                return;
            }
            prefabUI = Resources.Load<GameObject>("Prefabs/Settle_FX");
        }

        private void Show()
        {
            visible = true;
            InitEffectPrefab();
            gpEffectHolder.visible = true;
            var standHolder = GameObject.Instantiate(prefabUI);
            // Example: a 300 by 216 component gives 300/600*100 = 50 and 216/432*100 = 50. The
            // divisions are in float because width and height are floats.
            standHolder.transform.localScale = new Vector3(width / STAND_SIZE.x *fixRatio,height / STAND_SIZE.y * fixRatio,1f);
            if(_wrapper == null) {
                _wrapper = new GoWrapper(standHolder);
                gpEffectHolder.SetNativeObject(_wrapper);
            }
            TimeManager.Add(4f, OnPlayEnd);
        }

        void OnPlayEnd()
        {
            CloseEffect();
        }

        private void Close()
        {
            TimeManager.Remove(OnPlayEnd);
            // Close can run on an instance that CloseEffect already disposed, as PlayEffect does,
            // so visibility is changed only while the instance is alive.
            if (!isDisposed)
            {
                visible = false;
            }
            if (_wrapper != null)
            {
                _wrapper.Dispose();
                _wrapper = null;
            }
        }
    }
}
