/*
 * Defines the Preload package's component classes and the binder that maps their package URLs to
 * them, so that UIPackage.CreateObject returns these types. BindAll must run before any of these
 * items is created, or the casts in CreateInstance fail. UIImageSlideCom shows illustration
 * images. Each FadeIn loads a texture by name, optionally plays the fade-in transition, and runs
 * either a linear pan across the overflowing axis or a slow zoom-out. Only one tween and one
 * texture are kept at a time, and both are released on the next FadeIn or on Dispose.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using System;
using UnityEngine;

namespace UI.Preload
{
	public class PreloadBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UIPreloadFrame.URL, typeof(UIPreloadFrame));
			UIObjectFactory.SetPackageItemExtension(UIImageSlideCom.URL, typeof(UIImageSlideCom));
			UIObjectFactory.SetPackageItemExtension(UIBtnJoinGame.URL, typeof(UIBtnJoinGame));
			UIObjectFactory.SetPackageItemExtension(UIBtnstart.URL, typeof(UIBtnstart));
		}
	}
	public class UIBtnJoinGame : GButton
	{
		public Transition t0;
		public Transition t1;
		public const string URL = "ui://q1gudxmwhzuq7";

		public static UIBtnJoinGame CreateInstance()
		{
			return (UIBtnJoinGame)UIPackage.CreateObject("Preload", "BtnJoinGame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.t0 = base.GetTransition("t0");
			this.t1 = base.GetTransition("t1");
		}
	}
	public class UIBtnstart : GComponent
	{
		public Transition t0;
		public const string URL = "ui://q1gudxmwts5ba";

		public static UIBtnstart CreateInstance()
		{
			return (UIBtnstart)UIPackage.CreateObject("Preload", "Btnstart");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.t0 = base.GetTransition("t0");
		}
	}
	public class UIImageSlideCom : GComponent
	{
		public static readonly Vector2 STAND_SIZE = new Vector2(2000f, 1440f);
		/// <summary>
		/// Mutable size applied to the loader when it is added to the stage, while STAND_SIZE keeps
		/// the 2000x1440 reference.
		/// </summary>
		public static Vector2 AdaptSize = new Vector2(2000f, 1440f);
		public GLoader imgSlide;
		public Transition tlFadeOut;
		public Transition tlFadeIn;
		public const string URL = "ui://q1gudxmwhzuq4";
		private NTexture _tex;
		private string _strName;
		private Tween _twAnm;

		public static UIImageSlideCom CreateInstance()
		{
			return (UIImageSlideCom)UIPackage.CreateObject("Preload", "ImageSlideCom");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.imgSlide = (GLoader)this.GetChild("imgSlide");
			this.tlFadeOut = base.GetTransition("tlFadeOut");
			this.tlFadeIn = base.GetTransition("tlFadeIn");
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			base.onAddedToStage.Add(new EventCallback1(this.OnAdded2Stage));
		}

		public override void Dispose()
		{
			if (this._twAnm != null)
			{
				// Kill(false) stops the pan or zoom without jumping it to its end value.
				this._twAnm.Kill(false);
				this._twAnm = null;
			}
			if (this._tex != null)
			{
				this._tex.Dispose();
			}
			base.Dispose();
		}

		public void FadeIn(string name, bool fadeType, bool imdtly = false)
		{
			this._strName = name;
			if (this._tex != null)
			{
				this._tex.Dispose();
			}
			// The texture is assigned only when the fetch calls back, so the fade and tween below
			// may start before the image appears.
			JigsawAssetUtil.FetchTexFromLocal("Illustrate/" + this._strName, delegate(Texture2D tex)
			{
				this._tex = new NTexture(tex);
				this.imgSlide.texture = this._tex;
			});
			if (!imdtly)
			{
				this.tlFadeIn.Play();
			}
			if (fadeType)
			{
				this.PlayPosAnm();
			}
			else
			{
				this.PlayScaleAnm();
			}
		}

		public void FadeOut()
		{
			this.tlFadeOut.Play();
		}

		private void OnAdded2Stage(EventContext context)
		{
			this.imgSlide.SetSize(UIImageSlideCom.AdaptSize.x, UIImageSlideCom.AdaptSize.y);
			this.CenterImg();
		}

		private void CenterImg()
		{
			// Example: a 1600x1200 component with a 2000x1440 image gives x = -200 and y = -120,
			// so the image overflows equally on each side.
			this.imgSlide.x = (base.width - UIImageSlideCom.AdaptSize.x) * 0.5f;
			this.imgSlide.y = (base.height - UIImageSlideCom.AdaptSize.y) * 0.5f;
		}

		private void PlayPosAnm()
		{
			if (this._twAnm != null)
			{
				this._twAnm.Kill(false);
			}
			this.imgSlide.scaleX = (this.imgSlide.scaleY = 1f);
			this.CenterImg();
			float endY = base.height - this.imgSlide.height;
			float endX = base.width - this.imgSlide.width;
			float speed = 10f;
			float duration = 2f;
			// Pans along the axis with the larger gap at 10 units per second, for at least 2
			// seconds. Example: 1600x1200 against 2000x1440 gives endX = -400 and endY = -240, so
			// x runs from 0 to -400 over 40 seconds.
			if (Math.Abs(endX) > Math.Abs(endY))
			{
				this.imgSlide.x = 0f;
				duration = Math.Max(Math.Abs(endX) / speed, 2f);
				this._twAnm = DOTween.To(() => this.imgSlide.x, delegate(float value)
				{
					this.imgSlide.x = value;
				}, endX, duration).SetEase(Ease.Linear);
			}
			else
			{
				this.imgSlide.y = 0f;
				duration = Math.Max(Math.Abs(endY) / speed, 2f);
				this._twAnm = DOTween.To(() => this.imgSlide.y, delegate(float value)
				{
					this.imgSlide.y = value;
				}, endY, duration).SetEase(Ease.Linear);
			}
		}

		private void PlayScaleAnm()
		{
			if (this._twAnm != null)
			{
				this._twAnm.Kill(false);
			}
			this.CenterImg();
			// Starts zoomed in at 1.1 and eases linearly back to 1 over 6 seconds, keeping both
			// axes equal.
			this.imgSlide.scaleX = (this.imgSlide.scaleY = 1.1f);
			this._twAnm = DOTween.To(() => this.imgSlide.scaleX, delegate(float value)
			{
				this.imgSlide.scaleX = (this.imgSlide.scaleY = value);
			}, 1f, 6f).SetEase(Ease.Linear);
		}
	}
}
