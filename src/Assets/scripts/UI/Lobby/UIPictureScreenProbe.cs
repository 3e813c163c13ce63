/*
 * Tracks whether a picture or package item stays on screen, to report an impression. Each probe
 * joins a static pool when reset; each call of the static OnCheckImpression checks every pooled
 * probe. A probe is in view when both its own position and its bottom probe graph lie inside
 * RectViewPort, and after more than one second in view it reports one impression through
 * GameDataUtil and AnalysticsUtil. Home-page probes also join a second pool, sorted by position,
 * so ScreenPos gives their order.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

namespace UI.Lobby
{
	public class UIPictureScreenProbe : FairyGUI.GComponent
	{
		public FairyGUI.GTextField lblDebug;
		public FairyGUI.GGraph gpBottomProbe;

		public const string URL = "ui://37b09f24k1nvwa1";

		static private List<UIPictureScreenProbe> poolProbe = new List<UIPictureScreenProbe>();
		static private List<UIPictureScreenProbe> poolHomePageProbe = new List<UIPictureScreenProbe>();

		/// <summary>
		/// Contains is called with cachedTransform positions, so this rect is taken in that same
		/// world space.
		/// </summary>
		static public Rect RectViewPort;

		public const float IMPRESSION_IVT = 2f;

		private int _idx;
		private int _pictureId;
		private int _packId;
		private int _themeId;
		private int _screenPos;
		private PictureInfo _info;

		private bool _isPack;
		private bool _inView;
		private float _secBeginInView;
		/// <summary>
		/// Set once an impression is reported; cleared on each reset so a newly bound id can
		/// report.
		/// </summary>
		private bool _impression;

		/// <summary>
		/// Last checked position; a probe that has not moved only has its timer checked.
		/// </summary>
		private Vector3 _lastPos;

		/// <summary>
		/// Ids this probe already reported; it survives resets, so a reused probe never reports the
		/// same id twice. Created in ConstructFromResource and dropped in Dispose.
		/// </summary>
		private List<int> _lstIdImpressioned;

		public bool InHomePage;

		public UIPictureScreenProbe() : base() {}

		public static UIPictureScreenProbe CreateInstance()
		{
			return (UIPictureScreenProbe)FairyGUI.UIPackage.CreateObject("Lobby", "PictureScreenProbe");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

            lblDebug = (FairyGUI.GTextField)GetChild("lblDebug");
			gpBottomProbe = (FairyGUI.GGraph)GetChild("gpBottomProbe");
		}

		/// <summary>
		/// InHomePage must be set before a reset for the probe to enter the home-page pool; the
		/// Contains checks keep each pool free of duplicates.
		/// </summary>
		private static void AddProbe(UIPictureScreenProbe probe)
		{
			probe.EnsureBoundsCorrect();
			if(!poolProbe.Contains(probe))
				poolProbe.Add(probe);
            
            if(probe.InHomePage && !poolHomePageProbe.Contains(probe))
                poolHomePageProbe.Add(probe);
        }

        public static void RemoveAllProbes()
        {
            poolHomePageProbe.Clear();
            poolProbe.Clear();
        }

        public static void SortProbes()
        {
            if (poolHomePageProbe.Count < 2)
            {
                return;
            }

            // Orders by descending y, and left to right by x when y is equal. Example: a at
            // (10,200), b at (50,200), c at (0,100) sort as a, b, c.
            poolHomePageProbe.Sort(
                delegate(UIPictureScreenProbe a, UIPictureScreenProbe b)
                {
                	if(a.displayObject.cachedTransform.position.y == b.displayObject.cachedTransform.position.y)
                		return a.displayObject.cachedTransform.position.x.CompareTo(b.displayObject.cachedTransform.position.x);
                	return b.displayObject.cachedTransform.position.y.CompareTo(a.displayObject.cachedTransform.position.y);
                }
            );
        }

		public static void OnCheckImpression()
		{
			foreach(var probe in poolProbe)
			{
				if(probe == null)
					continue;

				probe.OnCheckInView();
			}
		}

		public float InScreenSec
		{
			get { return this._secBeginInView; }
		}

		public bool InView
		{
			get { return this._inView; }
		}

		override public void ConstructFromResource()
		{
			base.ConstructFromResource();

			this.lblDebug.visible = false;
			this._lstIdImpressioned = new List<int>();
		}

		/// <summary>
		/// The probe leaves both pools so later checks never reach a disposed probe.
		/// </summary>
		override public void Dispose()
		{
			this._lstIdImpressioned = null;
			this.OnScrollOutView();

			if(poolProbe.Contains(this))
				poolProbe.Remove(this);

			if(poolHomePageProbe.Contains(this))
				poolHomePageProbe.Remove(this);
			base.Dispose();
		}

		public void ResetMine()
		{
			this._isPack = true;

			AddProbe(this);
		}

		/// <summary>
		/// Leaving view resets the timer, and a -infinity last position makes the next check test
		/// the viewport again. A null info gives id -1, which blocks picture impressions.
		/// </summary>
		public void ResetPicture(PictureInfo info, int packId, int themeId, int idxInPack, int screenPos)
		{
			this._isPack = false;

			AddProbe(this);
			this.OnScrollOutView();

			this._impression = false;
			this._lastPos = Vector3.negativeInfinity;

			this._idx = idxInPack;
			this._screenPos = screenPos;
			this._packId = packId;
			this._pictureId = info == null ? -1 : info.id;
			this._info = info;
			this._themeId = themeId;
		}

		public void ResetPack(int packId, int themeId, int idxInTheme, int screenPos)
		{
			this._isPack = true;

			AddProbe(this);
			this.OnScrollOutView();

			this._impression = false;
			this._lastPos = Vector3.negativeInfinity;

			this._idx = idxInTheme;
			this._screenPos = screenPos;
			this._packId = packId;
			this._pictureId = -1;
			this._info = null;
			this._themeId = themeId;
		}

		/// <summary>
		/// Index in the sorted home-page pool, or -1 if the probe is not in it.
		/// </summary>
		public int ScreenPos
		{
			get
			{
				return poolHomePageProbe.IndexOf(this);
			}
		}

		/// <summary>
		/// A probe that just entered view only starts its timer; the impression is tested on a
		/// later call. Example: in view at 5.0 s, still there at 6.2 s, 6.2 - 5.0 &gt; 1, so it
		/// reports.
		/// </summary>
		private void OnCheckInView()
		{
			var curPos = this.displayObject.cachedTransform.position;
			if(this._lastPos == curPos)
			{
				if(this._inView)
					this.CheckImpression();
				return;
			}

			this._lastPos = curPos;

			// Both the top point and the bottom probe must be inside, so a partly visible item
			// does not count.
			if( RectViewPort.Contains(curPos) 
				&& RectViewPort.Contains(this.gpBottomProbe.displayObject.cachedTransform.position)
			)
				this.OnScrollInView();
			else 
				this.OnScrollOutView();
		}

		private void OnScrollInView()
		{
			if(this._inView)
			{
				this.CheckImpression();
				return;
			}

			this._inView = true;
            this._secBeginInView = Time.time;
		}

		/// <summary>
		/// Zeroing the start time also blocks impressions, since the checks require it to be above
		/// 0.
		/// </summary>
		private void OnScrollOutView()
		{
			if(!this._inView)
				return;

			this._inView = false;
			this._secBeginInView = 0;
		}

		private void CheckImpression()
		{
			// A hidden game object reports nothing, even if its position lies in the viewport.
			if(!this.displayObject.gameObject.activeSelf)
				return;

			if(this._isPack)
				this.CheckPackImpression();
			else 
				this.CheckPictureImpression();
		}

		private void CheckPictureImpression()
		{
			// Nothing is reported twice: not after this reset's impression, not for id -1, and not
			// for an id this probe has already reported.
			if( this._impression
				|| this._pictureId == -1
				|| this._lstIdImpressioned.IndexOf(this._pictureId) != -1
			)
				return;
			
			if(this._inView
				&& this._secBeginInView > 0
				&& Time.time - this._secBeginInView > 1f)
			{
				this._impression = true;
				this._lstIdImpressioned.Add(this._pictureId);

				GameDataUtil.calleePictureImpression(_pictureId);
                // Home-page probes report their sorted pool index; others report the screen
                // position given at reset.
                AnalysticsUtil.CollectPictureImpression(
					_pictureId, _themeId, _packId, _idx, GameSltInfo.CurScreenName,
					InHomePage ? ScreenPos : this._screenPos, this._info);
			}
		}

		private void CheckPackImpression()
		{
			// Same rules as the picture check, keyed on the package id.
			if( this._impression
				|| this._packId == -1
				|| this._lstIdImpressioned.IndexOf(this._packId) != -1
			)
				return;

			if(this._inView
				&& this._secBeginInView > 0
				&& Time.time - this._secBeginInView > 1f)
			{
				this._impression = true;
				this._lstIdImpressioned.Add(this._packId);
				
				GameDataUtil.calleePackageImpression(_packId);
				AnalysticsUtil.CollectPackImpression(_packId, _themeId, 
						_idx, GameSltInfo.CurScreenName, InHomePage ? ScreenPos : this._screenPos);
			}
		}
	}
}
