/*
 * Shows a native ad for the SCN_NATIVE_SETTLE scene inside the adCanvs placeholder. ShowAd
 * requests a load if the ad is not ready; otherwise it asks ADTrader to show it. The returned
 * wrapper is then either drawn through a custom panel embedded in adCanvs, or placed as a native
 * view at adCanvs' converted screen position and size. Dispose releases the wrapper and any
 * embedded panel.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace UI.GamePlay
{
	public class UIAdaptiveAdFrame : GComponent
	{
		public GGraph adCanvs;

		public const string URL = "ui://36y9pv8tirgo19";

		public UIAdaptiveAdFrame()
		{
		}

		public static UIAdaptiveAdFrame CreateInstance()
		{
			return (UIAdaptiveAdFrame)UIPackage.CreateObject("GamePlay", "AdaptiveAdFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			adCanvs = (GGraph)GetChild("adCanvs");
		}
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			onAddedToStage.Add(OnAddedToStage);
		}

		public override void Dispose()
		{
			if(null != _nativeWrapper)
			{
				_nativeWrapper.Dispose();
				_nativeWrapper = null;
			}
			if(null != _wrapper)
			{
				_wrapper.Dispose();
				_wrapper = null;
			}
			base.Dispose();
		}

		private void OnAddedToStage(EventContext context)
		{
			// The handler only unsubscribes itself.
			onAddedToStage.Remove(OnAddedToStage);
		}

		GoWrapper _wrapper;
		Ad.FBNativeAd _fbNative;
		Ad.INativeWrapper _nativeWrapper;

		public void ShowAd()
		{
			// Once a wrapper is held, further calls return at once.
			if (null != _nativeWrapper) return;

			if(!ADTrader.inst.IsAvaiable(AdSceneName.SCN_NATIVE_SETTLE))
			{
				ADTrader.inst.Load(AdSceneName.SCN_NATIVE_SETTLE);
				// Nothing is shown on this call, so a later ShowAd is needed once the ad has
				// loaded.
				return;
			}

			ADTrader.inst.ShowNative(AdSceneName.SCN_NATIVE_SETTLE, OnShowNative);
		}

		private void OnShowNative(Ad.INativeWrapper unit)
		{
			if (null == unit || null == adCanvs) return;
			_nativeWrapper = unit;

			if(unit.UseCustomUI())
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
			FBNativePreloader.InitAdPanel();
			var goAd = FBNativePreloader.GenAdPanel();
			if(null == goAd)
			{
				Debug.Log("create ad panel fail");
				_nativeWrapper.Dispose();
				// Clearing the wrapper lets a later ShowAd try again.
				_nativeWrapper = null;
				return;
			}

			_fbNative = goAd.GetComponentInChildren<Ad.FBNativeAd>();
			if(null == _wrapper)
			{
				_wrapper = new GoWrapper(goAd);
				adCanvs.SetNativeObject(_wrapper);
			}
			_fbNative.Show(_nativeWrapper);
		}

		private void AdaptNativeWrapper()
		{
			try
			{
				var vPos = AdCamera.CvtPos2Screen(adCanvs.displayObject.cachedTransform.position);
				vPos = UnitCvtUtil.UnityScreenPos2Native(vPos);
				// The position goes from world to screen, then to native coordinates, is scaled by
				// ResolutionRatio, shifted right by ScreenCutoutSize, and converted to DP. The
				// size takes the same scaling without the shift.
				vPos /= GlobalDef.ResolutionRatio;
				vPos.x += GlobalDef.ScreenCutoutSize;

				var vSize = UnitCvtUtil.FairyGUISize2ActualPix(new Vector2(adCanvs.width, adCanvs.height));
				vSize /= GlobalDef.ResolutionRatio;

				var dpos = UnitCvtUtil.Size2DP(vPos);
				var dsize = UnitCvtUtil.Size2DP(vSize);
				_nativeWrapper.Show(dpos.x, dpos.y, dsize.x, dsize.y, Ad.NATIVE_STYLE.NORMAL);
			}
			catch
			{
				// ignored
			}
		}
	}
}
