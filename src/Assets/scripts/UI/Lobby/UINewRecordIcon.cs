/*
 * Shows a record's piece count and orientation, and plays a short effect for a new record.
 * PlayNewRecord hides the icon and schedules OnPlayNewRecord 1.5 seconds later. That callback
 * shows the icon, places a fresh effect instance in gpEffectHolder, plays tlNewRecord and
 * schedules removal after 3 seconds. Dispose closes the effect and cancels both timers.
 */
using System; // Action
using System.Collections; //Queue
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

namespace UI.Lobby
{
	public class UINewRecordIcon : GComponent
	{
		public Controller ctrlRotate;
		public GTextField lblPieceCnt;
		public GGraph gpEffectHolder;
		public Transition tlNewRecord;
		public const string URL = "ui://37b09f24es7n4v";
        /// <summary>
        /// Static, so the effect prefab is loaded once for all instances.
        /// </summary>
        private static GameObject prefabUI = null;
        private GoWrapper _wrapper = null;

        public static UINewRecordIcon CreateInstance()
		{
			return (UINewRecordIcon)UIPackage.CreateObject("Lobby","NewRecordIcon");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlRotate = GetController("ctrlRotate");
			lblPieceCnt = (GTextField)GetChild("lblPieceCnt");
			gpEffectHolder = (GGraph)GetChild("gpEffectHolder");
			tlNewRecord = GetTransition("tlNewRecord");
		}

        public override void Dispose()
        {
            CloseEffect();
            Timers.inst.Remove(OnPlayNewRecord);
            Timers.inst.Remove(OnDelayRemoveEffect);
            base.Dispose();
        }

        /// <summary>
        /// A null info hides the icon through Hide; otherwise a rotate of true selects page 0 and
        /// false selects page 1.
        /// </summary>
        public void SetRecordInfo(GamePlayRecordInfo info)
        {
            if(info == null)
            {
                Hide();
            }
            else
            {
                this.visible = true;
                lblPieceCnt.text = string.Format("[color=#b14f00,#6e1f00]{0}[/color]", PieceCntUtil.Piece2String(info.cnt));
                ctrlRotate.selectedIndex = (info.rotate ? 0 : 1);
            }
        }

        /// <summary>
        /// Hides through controller page 2 rather than the visible flag.
        /// </summary>
        public void Hide()
        {
            ctrlRotate.selectedIndex = 2;
        }

        public void PlayNewRecord()
        {
            InitEffectPrefab();
            this.visible = false;
            // A repeat of 1 runs the callback once.
            Timers.inst.Add(1.5f, 1, OnPlayNewRecord);
        }

        private void OnPlayNewRecord(object param)
        {
            this.visible = true;
            // Clears any previous effect first, so repeated plays do not stack wrappers.
            CloseEffect();
            GameObject goItem = UnityEngine.Object.Instantiate<GameObject>(prefabUI);
            goItem.transform.localScale = new Vector3(100, 100, 1);
            if(_wrapper == null)
            {
                _wrapper = new GoWrapper(goItem);
                gpEffectHolder.SetNativeObject(_wrapper);
            }
            tlNewRecord.Play();
            Timers.inst.Add(3, 1, OnDelayRemoveEffect);
        }

        private void OnDelayRemoveEffect(object param)
        {
            CloseEffect();
        }

        private void InitEffectPrefab()
        {
            if (prefabUI != null)
                return;
            prefabUI = Resources.Load<GameObject>("Prefabs/NewRecord_FX");
        }

        private void CloseEffect()
        {
            if(_wrapper != null)
            {
                _wrapper.Dispose();
                _wrapper = null;
            }
        }
	}
}
