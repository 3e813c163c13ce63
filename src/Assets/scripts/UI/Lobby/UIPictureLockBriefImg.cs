/*
 * Shows a picture's lock, unlock, gallery or camera state through ctrlState, and in the unlock
 * state puts a mask material on a given loader. Materials are cloned from one template loaded once
 * from Resources and kept in a static pool shared by all instances: showUnlock takes one, and
 * RemoveMat returns it when the state changes or the component is disposed.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

namespace UI.Lobby
{
	public class UIPictureLockBriefImg : FairyGUI.GComponent
	{
		public FairyGUI.Controller ctrlState;
		public FairyGUI.GImage imgBg;

		public const string URL = "ui://37b09f24extbwjx";

		public static UnityEngine.Material _matTmp;

		static private List<Material> _lstMatReuse = new List<Material>();
		
		private UnityEngine.Material _matUnlock;
		private GLoader _imgPicture;

		public UIPictureLockBriefImg() : base() {}

		public static UIPictureLockBriefImg CreateInstance()
		{
			return (UIPictureLockBriefImg)FairyGUI.UIPackage.CreateObject("Lobby", "PictureLockBriefImg");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            imgBg = (FairyGUI.GImage)GetChild("imgBg");
		}

		static private void InitMatTmp()
		{
			if(_matTmp != null)
				return;
			_matTmp = Resources.Load<Material>("Material/MaskUnlockMatTmp");
		}

		/// <summary>
		/// Hands out a pooled material if there is one, otherwise clones the template, loading it
		/// on first use.
		/// </summary>
		static Material PopMat()
		{
			if(_lstMatReuse.Count < 1)
			{
				UIPictureLockBriefImg.InitMatTmp();
				return new Material(_matTmp);
			}
			else
			{
				var mat = _lstMatReuse[0];
				_lstMatReuse.Remove(mat);
				return mat;
			}
		}

		/// <summary>
		/// Null and already-pooled materials are ignored, so no material sits in the pool twice.
		/// </summary>
		static void PushMat(Material mat)
		{
			if(mat == null)
				return;
			if(_lstMatReuse.IndexOf(mat) != -1)
				return;
			_lstMatReuse.Add(mat);
		}
		
		override public void Dispose()
		{
			this.RemoveMat();
			base.Dispose();
		}

		public void showUnlock(GLoader imgPicture)
		{
			// A material still held for an earlier loader is returned before a new one is taken.
			if(_imgPicture != null)
				this.RemoveMat();
			
			this._imgPicture = imgPicture;
			this._matUnlock = UIPictureLockBriefImg.PopMat();
			this._imgPicture.material = this._matUnlock;
			this.ctrlState.selectedIndex = 0;
		}

		public void hideUnlock()
		{
			this.ctrlState.selectedIndex = 1;

            this.RemoveMat();
		}

		public void showGallery()
		{
			this.ctrlState.selectedIndex = 2;
			this.RemoveMat();
		}

		public void showCamera()
		{
			this.ctrlState.selectedIndex = 3;
			this.RemoveMat();
		}

		private void RemoveMat()
		{
			// The loader's material is cleared only if it is still the one given here; the held
			// material is returned to the pool in every case.
			if(this._imgPicture != null 
				&& this._imgPicture.material == this._matUnlock)
			{
				this._imgPicture.material = null;
				this._imgPicture = null;
			}

			UIPictureLockBriefImg.PushMat(_matUnlock);

			this._matUnlock = null;
		}
	}
}
