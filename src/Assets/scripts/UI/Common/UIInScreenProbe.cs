/*
 * Tracks whether a component lies inside a shared viewport rectangle. While a probe is on stage,
 * its check sits in a static list that OnCheckTimeTicker runs when called from outside. Each check
 * tests the probe's own position and its gpBottomProbe marker against RectViewPort. It calls the
 * Init callback only when the in-view flag flips.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Common
{
	public class UIInScreenProbe : GComponent
	{
		public GGraph gpBottomProbe;

		public const string URL = "ui://qkml7bqkx3n5wc0";

		/// <summary>
		/// This is compared with world positions. Left at Rect.zero it contains no point, so every
		/// probe reads as out of view.
		/// </summary>
		public static Rect RectViewPort = Rect.zero;
		static List<DelegateDef.calleeVoid> lstTickerCallees = new List<DelegateDef.calleeVoid>();

		public UIInScreenProbe()
		{
		}

		public static UIInScreenProbe CreateInstance()
		{
			return (UIInScreenProbe)UIPackage.CreateObject("Common", "InScreenProbe");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			gpBottomProbe = (GGraph)GetChild("gpBottomProbe");
		}

		public static void OnCheckTimeTicker()
		{
			foreach (var callee in lstTickerCallees)
			{
				callee();
			}
		}

		private static void Add2Ticker(DelegateDef.calleeVoid callee)
		{
			// Duplicates are skipped, so a probe is checked at most once per tick however often it
			// is added to stage.
			if (lstTickerCallees.Contains(callee)) return;
			lstTickerCallees.Add(callee);
		}

		private static void RmInTicker(DelegateDef.calleeVoid callee)
		{
			if (!lstTickerCallees.Contains(callee)) return;
			lstTickerCallees.Remove(callee);
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			InitControl();
		}

		public override void Dispose()
		{
			ReleaseControl();
			RmInTicker(OnCheckTicker);
			// Leaving view is reported before the callback is cleared, so the owner of a visible
			// probe hears it disappear.
			OnScrollOutView();
			calleeStateChange = null;
			base.Dispose();
		}

		private void InitControl()
		{
			onAddedToStage.Add(OnAdd2Stage);
			onRemovedFromStage.Add(OnRemoveStage);
		}

		private void ReleaseControl()
		{
			onRemovedFromStage.Remove(OnRemoveStage);
			onAddedToStage.Remove(OnAdd2Stage);
		}

		DelegateDef.calleeBool2Void calleeStateChange;

		public void Init(DelegateDef.calleeBool2Void onStateChange)
		{
			calleeStateChange = onStateChange;
		}

		bool _inView = false;

		public bool InView { get { return _inView; } }

		Vector3 _lastPos;

		void OnCheckTicker()
		{
			OnCheckInView();
		}

		private void OnCheckInView()
		{
			var curPos = this.displayObject.cachedTransform.position;
			// A probe that has not moved since the last check is not retested.
			if (_lastPos == curPos) return;
			_lastPos = curPos;
			// The probe counts as in view if either its origin or its bottom marker is inside, so
			// a probe crossing the top or bottom edge still counts.
			if (RectViewPort.Contains(curPos) || RectViewPort.Contains(gpBottomProbe.displayObject.cachedTransform.position))
			{
				OnScrollInView();
			}
			else
			{
				OnScrollOutView();
			}
		}

		private void OnScrollInView()
		{
			// Only flips notify: two in-view checks in a row call back once.
			if (_inView) return;
			_inView = true;
			calleeStateChange(_inView);
		}

		private void OnScrollOutView()
		{
			if (!_inView) return;
			_inView = false;
			calleeStateChange(_inView);
		}

		private void OnRemoveStage(EventContext context)
		{
			RmInTicker(OnCheckTicker);
		}

		private void OnAdd2Stage(EventContext context)
		{
			Add2Ticker(OnCheckTicker);
		}
	}
}
