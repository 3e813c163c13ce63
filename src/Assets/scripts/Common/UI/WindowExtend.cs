/*
 * Base window that sizes itself on init, sets the modal layer's alpha and click handler when
 * shown, runs a per-frame hook while visible, and plays an optional scale-and-fade animation.
 * Close runs in two passes when that animation is on: the first call plays the fade-out and
 * schedules a timer, and the timer calls Close again to finish. The second pass unregisters the
 * window from WindowManager, hides it at once and disposes it.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 窗口基类: contentPane 由 WindowManager 按注册的皮肤创建
/// </summary>
public class WindowExtend : Window
{
	private const float STAND_FADE_DUR = 0.2f;
	private const float STAND_FADE_SCALE = 0.8f;

	public FitScreen fitType = FitScreen.None;
	public FadeOutType fadeOutType = FadeOutType.Normal;
	public float modalAlpha = 0.6f;
	public bool closeWhenClickModal = true;
	public bool closeWhenEscape = false;

	/// <summary>
	/// Set by UseStandScaleFadeAnm, which must run before OnShown so the fade-in plays.
	/// </summary>
	private bool _useStandAnm;
	/// <summary>
	/// Guards against a second teardown once the window is disposed.
	/// </summary>
	private bool _closed;

	public bool useModal
	{
		get { return modal; }
		set { modal = value; }
	}

	/// <summary>
	/// 打开时缩放淡入, 关闭时缩放淡出
	/// </summary>
	protected void UseStandScaleFadeAnm()
	{
		_useStandAnm = true;
	}

	protected override void OnInit()
	{
		base.OnInit();

		switch (fitType)
		{
			// The Size relation keeps the full-screen window matched to GRoot when the screen size
			// changes.
			case FitScreen.FullScreen:
				MakeFullScreen();
				AddRelation(GRoot.inst, RelationType.Size);
				break;
			case FitScreen.Center:
				Center();
				break;
		}
	}

	protected override void OnShown()
	{
		base.OnShown();

		if (modal)
		{
			GRoot.inst.modalLayer.alpha = modalAlpha;
			GRoot.inst.modalLayer.onClick.Add(OnModalLayerClick);
		}
		// Paired with the Remove in OnHide so the frame hook runs only while the window is shown.
		TimeManager.Add(0, OnFrameUpdate, true);

		if (_useStandAnm)
		{
			StandScaleFadeIn();
		}
	}

	protected override void OnHide()
	{
		base.OnHide();
		TimeManager.Remove(OnFrameUpdate);
	}

	/// <summary>
	/// 显示期间每帧调用
	/// </summary>
	protected virtual void OnUpdate()
	{
	}

	public virtual void Close()
	{
		if (_closed)
			return;

		// The first close with the animation switches fadeOutType to None, so the timer's later
		// call to Close skips this branch and disposes.
		if (_useStandAnm && fadeOutType == FadeOutType.Normal)
		{
			fadeOutType = FadeOutType.None;
			StandScaleFadeOut();
			return;
		}

		_closed = true;
		// Cancels the pending fade-out timer when Close is called directly during the fade, so the
		// timer does not fire after disposal.
		Timers.inst.Remove(OnStandFadeOut);
		WindowManager.OnWindowClosed(this);
		HideImmediately();
		Dispose();
	}

	protected void StandScaleFadeIn()
	{
		PlayStandScaleFade(0, 1);
	}

	/// <summary>
	/// 缩放淡出, 结束时回调 OnStandFadeOut
	/// </summary>
	protected void StandScaleFadeOut()
	{
		PlayStandScaleFade(1, 0);
		Timers.inst.Add(STAND_FADE_DUR, 1, OnStandFadeOut);
	}

	protected virtual void OnStandFadeOut(object param)
	{
		Close();
	}

	private void PlayStandScaleFade(float from, float to)
	{
		GComponent pane = contentPane;
		pane.SetPivot(0.5f, 0.5f);
		// The tween value runs 0 to 1 (or back) over 0.2s; at 0.5, scale is Lerp(0.8, 1, 0.5) =
		// 0.9 and alpha is 0.5.
		GTween.To(from, to, STAND_FADE_DUR).SetTarget(pane).OnUpdate((GTweener tw) =>
		{
			// Close disposes the pane, so a tween still running must stop touching it.
			if (pane.isDisposed)
				return;
			float scale = Mathf.Lerp(STAND_FADE_SCALE, 1, tw.value.x);
			pane.SetScale(scale, scale);
			pane.alpha = tw.value.x;
		});
	}

	private void OnFrameUpdate()
	{
		// Escape closes only the topmost window.
		if (closeWhenEscape && Input.GetKeyDown(KeyCode.Escape) && isTop)
		{
			Close();
			return;
		}
		OnUpdate();
	}

	private static void OnModalLayerClick()
	{
		// Only the topmost window reacts to a modal-layer click, and only if it is modal and
		// allows closing that way.
		WindowExtend win = GRoot.inst.GetTopWindow() as WindowExtend;
		if (win != null && win.modal && win.closeWhenClickModal)
		{
			win.Close();
		}
	}
}
