/*
 * Full-screen modal curtain with a transparent mask. It stays hidden until
 * GAME_SHOW_SETTLE_CURTAIN places the current picture's icon over the middle picture rect.
 * GAME_CLOSE_SETTLE_CURTAIN plays the mask-out and closes the window 1.5 s later. Its listeners
 * are added in OnInit and are removed, with the timer, in Dispose.
 */
using FairyGUI;
using System;
using UI.GamePlay;
using UnityEngine;

 
public class SettleCurtainWindow : WindowExtend
{
	private UISettleCurtainFrame _frmSettle;

	public SettleCurtainWindow()
	{
		useModal = true;
		modalAlpha = 0;
		fitType = FitScreen.FullScreen;
	}

	public override void Dispose()
	{
		ReleaseControl();
		base.Dispose();
	}

	protected override void OnInit()
	{
		base.OnInit();
		_frmSettle = base.contentPane as UISettleCurtainFrame;
		_frmSettle.imgIcon.icon = GameDataUtil.IconPicker( GameSltInfo.CurSltPictureInfo, true );
		 
		// While hidden, the modal layer still blocks input.
		_frmSettle.visible = false;
		InitControl();
	}

	/// <summary>
	/// 初始化消息事件
	/// </summary>
	private void InitControl()
	{
		Message.AddListener( MsgType.GAME_SHOW_SETTLE_CURTAIN, OnShowCurtain);
		Message.AddListener(MsgType.GAME_CLOSE_SETTLE_CURTAIN, OnCloseCurtain);
	}

	private void ReleaseControl()
	{
		Message.RemoveListener(MsgType.GAME_SHOW_SETTLE_CURTAIN, OnShowCurtain);
		Message.RemoveListener(MsgType.GAME_CLOSE_SETTLE_CURTAIN, OnCloseCurtain);
		Timers.inst.Remove( OnMaskOut );
	}

	private void OnCloseCurtain( object obj )
	{
		// endValue is the window's diagonal, so the mask reaches every corner. For example,
		// 1080x1920 gives about 2203.
		_frmSettle.tlMaskOut.SetValue( "endValue", Math.Sqrt( width * width + height * height ), 1);
		_frmSettle.tlMaskOut.Play();

		Timers.inst.Add( 1.5f, 1, OnMaskOut );
	}

	private void OnMaskOut( object param )
	{
		Close();
	}

	private void OnShowCurtain( object obj )
	{
		_frmSettle.visible = true;
		// The global rect position is mapped into this window, so the icon lands over the puzzle
		// picture.
		Vector2 pos = GlobalToLocal(GlobalDef.RectPictureInMiddle.position);
		_frmSettle.imgIcon.xy = pos; 
	}
}
