// Stand-in for FairyGUI (UI library): Window (content pane, show/hide life cycle, modal) and GRoot (the stage root, windows, modal layer).
using System;
using UnityEngine;

namespace FairyGUI
{
	public class Window : GComponent
	{
		GComponent _contentPane;
		bool _inited;
		public bool modal;

		public Window()
		{
			name = GetType().Name;
			opaque = false; // made in code: only its content pane catches touches
		}

		public GComponent contentPane
		{
			get { return _contentPane; }
			set
			{
				if (_contentPane == value) return;
				if (_contentPane != null) RemoveChild(_contentPane);
				_contentPane = value;
				if (value == null) return;
				AddChild(value);
				SetSize(value.width, value.height);
				value.AddRelation(this, RelationType.Size);
			}
		}

		public bool isShowing => parent != null;
		public bool isTop => parent != null && parent.GetChildIndex(this) == parent.numChildren - 1;

		public void Show() { GRoot.inst.ShowWindow(this); }
		public void Hide() { if (isShowing) DoHideAnimation(); }
		public void HideImmediately() { (parent as GRoot ?? GRoot.inst).HideWindowImmediately(this); }
		public void BringToFront() { GRoot.inst.BringToFront(this); }

		public void Init()
		{
			if (_inited) return;
			_inited = true;
			OnInit();
		}

		protected virtual void OnInit() { }
		protected virtual void OnShown() { }
		protected virtual void OnHide() { }
		protected virtual void DoShowAnimation() { OnShown(); }
		protected virtual void DoHideAnimation() { HideImmediately(); }

		internal override void OnEventInternal(string type, EventContext context)
		{
			if (type == "onAddedToStage")
			{
				Init();
				DoShowAnimation();
			}
			else if (type == "onRemovedFromStage") OnHide();
		}

		public override void Dispose()
		{
			if (_disposed) return;
			if (parent != null) HideImmediately();
			base.Dispose();
		}
	}

	public class GRoot : GComponent
	{
		static GRoot _inst;
		GGraph _modalLayer;

		public static GRoot inst
		{
			get
			{
				Stage.Ensure();
				if (_inst == null) _inst = new GRoot();
				return _inst;
			}
		}
		internal static GRoot current => _inst;
		public static float contentScaleFactor => UIContentScaler.scaleFactor;
		internal static void Reset() { _inst = null; }

		GRoot()
		{
			name = "GRoot";
			opaque = false;
			_onStage = true;
			ApplyScreenSize();
		}

		internal void ApplyScreenSize()
		{
			float f = UIContentScaler.scaleFactor;
			SetSize(Screen.width / f, Screen.height / f);
		}

		public GGraph modalLayer
		{
			get
			{
				if (_modalLayer == null)
				{
					// The layer only gets a name and a size here, with no fill drawn. FairyGUI
					// draws its modal layer in UIConfig.modalLayerColor.
					_modalLayer = new GGraph { name = "modalLayer" };
					_modalLayer.SetSize(width, height);
					_modalLayer.AddRelation(this, RelationType.Size);
				}
				return _modalLayer;
			}
		}

		public void ShowWindow(Window win)
		{
			AddChild(win);
			AdjustModalLayer();
		}
		public void HideWindow(Window win) { win.Hide(); }
		public void HideWindowImmediately(Window win)
		{
			if (win.parent == this) RemoveChild(win);
			AdjustModalLayer();
		}
		public void BringToFront(Window win)
		{
			if (win.parent != this) return;
			SetChildIndex(win, numChildren - 1);
			AdjustModalLayer();
		}
		public Window GetTopWindow()
		{
			for (int i = numChildren - 1; i >= 0; i--)
				if (GetChildAt(i) is Window w) return w;
			return null;
		}
		/// <summary>
		/// The body is empty, so no sound plays; FairyGUI plays the clip through the stage.
		/// </summary>
		public void PlayOneShotSound(NAudioClip clip, float volumeScale = 1) { }

		void AdjustModalLayer()
		{
			GGraph layer = modalLayer;
			if (layer.parent == this) RemoveChild(layer);
			for (int i = numChildren - 1; i >= 0; i--)
			{
				if (GetChildAt(i) is Window w && w.modal && w.visible)
				{
					AddChildAt(layer, i);
					return;
				}
			}
		}
	}
}
