/*
 * Plays a prefab effect inside the gpHolder graph for a set time. Both Play overloads stop any
 * current effect, store their settings and call Show. Show loads the prefab from Resources when
 * only a path was given, creates an instance, scales it, wraps it and schedules OnPlayEnd with
 * TimeManager after durSec. OnPlayEnd stops the effect when autoRemove is set and then calls the
 * completion callback.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

namespace UI.Lobby
{
    public class UIPrefabEffectWrapper : FairyGUI.GComponent
    {
        public FairyGUI.GGraph gpHolder;
        string _strPath;
        float fixRatio = 100;
        float _durSec;
        DelegateDef.calleeVoid calleeComplete;
        GameObject _objPrefab;
        GameObject _instPrefab;
        Vector2 _sizeStand;
        bool _autoRemove;
        GoWrapper _wrapper;

        public const string URL = "ui://37b09f24sg5mwk7";

        public static UIPrefabEffectWrapper CreateInstance()
        {
            return (UIPrefabEffectWrapper)UIPackage.CreateObject("Lobby", "PrefabEffectWrapper");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            gpHolder = (FairyGUI.GGraph)GetChild("gpHolder");
        }

        public void Play(string strPrefabPath, DelegateDef.calleeVoid calleEnd, float durSec, UnityEngine.Vector2 standSize, bool autoRemove = true)
        {
            Stop();
            _strPath = strPrefabPath;
            // Clears any prefab object from an earlier call, so InitEffectPrefab loads from the
            // new path.
            _objPrefab = null;
            _durSec = durSec;
            _sizeStand = standSize;
            calleeComplete = calleEnd;
            _autoRemove = autoRemove;
            Show();
        }

        public void Play(GameObject objPrefab, DelegateDef.calleeVoid calleEnd, float durSec, UnityEngine.Vector2 standSize, bool autoRemove = true)
        {
            Stop();
            _objPrefab = objPrefab;
            _durSec = durSec;
            _sizeStand = standSize;
            calleeComplete = calleEnd;
            _autoRemove = autoRemove;
            Show();
        }

        public override void Dispose()
        {
            Stop(false);
            _objPrefab = null;
            // Removes the pending end callback so that it cannot run after disposal.
            TimeManager.Remove(OnPlayEnd, true);
            base.Dispose();
        }

        private void Show()
        {
            visible = true;
            InitEffectPrefab();
            gpHolder.visible = true;
            _instPrefab = GameObject.Instantiate(_objPrefab);

            // A zero standSize means a fixed scale of fixRatio. Otherwise x and y stretch
            // standSize to this component's size: 400x200 over 200x200 gives (200, 100, 100).
            if (_sizeStand == Vector2.zero)
            {
                _instPrefab.transform.localScale = new Vector3(fixRatio, fixRatio, fixRatio);
            }
            else {
                _instPrefab.transform.localScale = new Vector3(width / _sizeStand.x * fixRatio, height / _sizeStand.y * fixRatio, fixRatio);
            }
            // Each Play calls Stop first, which disposes the wrapper and sets it to null, so each
            // new instance gets its own wrapper here.
            if (null == _wrapper)
			{
                _wrapper = new GoWrapper(_instPrefab);
				gpHolder.SetNativeObject(_wrapper);
			}

            TimeManager.Add(_durSec, OnPlayEnd, false);
        }

        private void OnPlayEnd()
        {
            if (_autoRemove)
                Stop();

            if (null != calleeComplete)
                calleeComplete();
        }

        private void InitEffectPrefab()
        {
            if (null != _objPrefab)
                return;

            _objPrefab = Resources.Load<GameObject>(_strPath);
        }

        private void Stop(bool hide = true)
        {
			if (null != _wrapper)
            {
				_wrapper.Dispose();
				_wrapper = null;
			}
            
            // Dispose passes false, so visibility is left as it is during teardown.
            if (!isDisposed && hide)
                visible = false;
        }
    }
}
