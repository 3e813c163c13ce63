/*
 * Plays an unlock effect over a picture holder, with at most one shared instance at a time.
 * PlayEffect tears down any previous instance, then creates a new component sized and placed over
 * the holder's picture and shows it either now or after a delay. Showing wraps a newly
 * instantiated effect prefab, scaled to the component size, into the effect holder graph. It then
 * schedules a callback that tells the parent holder the picture is unlocked. The static _inst and
 * the prefab, loaded once from Resources, are shared across calls, and Close cancels both pending
 * callbacks and disposes the wrapper.
 */
using DG.Tweening;
using FairyGUI;
using System;
using UnityEngine;

namespace UI.Lobby
{
	public class UIUnlockEffectCom : GComponent
	{
		public GGraph gpEffectHolder;
		public const string URL = "ui://37b09f24extbwjy";
		private static UIUnlockEffectCom _inst;
		public const float DURATION = 2.4f;
		/// <summary>
		/// Reference size for the effect. With fixRatio at 100, a 600x432 component scales the
		/// prefab to (100, 100, 1), and a 300x216 one scales it to (50, 50, 1).
		/// </summary>
		private static Vector2Int STAND_SIZE = new Vector2Int(600, 432);
		private float fixRatio = 100f;
		private static GameObject prefabUI;
		private GoWrapper _wrapper;

		public static UIUnlockEffectCom CreateInstance()
		{
			return (UIUnlockEffectCom)UIPackage.CreateObject("Lobby", "UnlockEffectCom");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.gpEffectHolder = (GGraph)this.GetChild("gpEffectHolder");
		}

		public static void PlayEffect(UICurvedPictureItemHolder holder, float delay = 0f)
		{
			if (UIUnlockEffectCom._inst != null)
			{
				// CloseEffect cancels the old instance's timers and detaches it without disposing
				// it, so the Dispose call below frees it before the new instance replaces it.
				UIUnlockEffectCom.CloseEffect();
				if (UIUnlockEffectCom._inst.parent != null)
				{
					UIUnlockEffectCom._inst.parent.RemoveChild(UIUnlockEffectCom._inst, false);
				}
				UIUnlockEffectCom._inst.Dispose();
			}
			UIUnlockEffectCom._inst = UIUnlockEffectCom.CreateInstance();
			holder.AddChild(UIUnlockEffectCom._inst);
			UIUnlockEffectCom._inst.size = holder.comPicture.size;
			UIUnlockEffectCom._inst.xy = holder.comPicture.xy;
			if (UIUnlockEffectCom._inst._wrapper != null)
			{
				UIUnlockEffectCom._inst.Close();
			}
			UIUnlockEffectCom._inst.Show(delay);
		}

		public static void CloseEffect()
		{
			if (UIUnlockEffectCom._inst == null)
			{
				return;
			}
			UIUnlockEffectCom._inst.Close();
			if (UIUnlockEffectCom._inst.parent != null)
			{
				UIUnlockEffectCom._inst.parent.RemoveChild(UIUnlockEffectCom._inst, false);
			}
		}

		private void InitEffectPrefab()
		{
			if (UIUnlockEffectCom.prefabUI != null)
			{
				return;
			}
			UIUnlockEffectCom.prefabUI = Resources.Load<GameObject>("Prefabs/Lock_FX");
		}

		private void Show(float delay)
		{
			if (delay == 0f)
			{
				this.OnDelayShow(null);
			}
			else
			{
				// A repeat count of 1 makes this fire once, after delay seconds, into the same
				// OnDelayShow used for the immediate case.
				Timers.inst.Add(delay, 1, new TimerCallback(this.OnDelayShow));
			}
		}

		private void OnDelayShow(object param = null)
		{
			this.visible = true;
			this.InitEffectPrefab();
			this.gpEffectHolder.visible = true;
			GameObject goItem = UnityEngine.Object.Instantiate<GameObject>(UIUnlockEffectCom.prefabUI);
			goItem.transform.localScale = new Vector3(base.width / UIUnlockEffectCom.STAND_SIZE.x * this.fixRatio, base.height / UIUnlockEffectCom.STAND_SIZE.y * this.fixRatio, 1f);
			if (this._wrapper == null)
			{
				this._wrapper = new GoWrapper(goItem);
				this.gpEffectHolder.SetNativeObject(this._wrapper);
			}
			TimeManager.Add(UIAnmCfg.pictureUnlockDelay, new Action(this.OnUnlocked), false, null);
		}

		private void OnUnlocked()
		{
			// The parent may be gone if CloseEffect ran first, and only a
			// UICurvedPictureItemHolder parent is notified.
			if (base.parent == null)
			{
				return;
			}
			UICurvedPictureItemHolder holder = base.parent as UICurvedPictureItemHolder;
			if (holder != null)
			{
				holder.OnUnlocked();
			}
		}

		private void Close()
		{
			Timers.inst.Remove(new TimerCallback(this.OnDelayShow));
			TimeManager.Remove(new Action(this.OnUnlocked), true);
			if (!base.isDisposed)
			{
				base.visible = false;
			}
			if (this._wrapper != null)
			{
				this._wrapper.Dispose();
				this._wrapper = null;
			}
		}
	}
}
