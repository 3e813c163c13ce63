/*
 * Completion screen for a finished puzzle. The constructor preloads two ad scenes, records whether
 * no-ads was bought and logs completion analytics. OnInit wires the buttons and starts the settle
 * animation in state 0. The settle component then calls OnSettleMore, which switches to state 1
 * and shows the native ad, or OnSettleOver. OnSettleOver exits the game unless a native ad can
 * still be shown, in which case it switches to state 3. The native ad component is removed on
 * GAME_CLOSE_SETTLE_NATIVE or in Dispose.
 */
using FairyGUI;

using UI.GamePlay;
 
public class SettleWindow : WindowExtend
{
	private UISettleFrame _frmSettle;
	private UnityEngine.GameObject         _objEffect;
	private GoWrapper        _holderEffect;
	private bool _hasBuyNoAd;
 
	public SettleWindow()
	{
		useModal = false;
		modalAlpha = 0;
        fitType = FitScreen.FullScreen;
		ADTrader.inst.Load( AdSceneName.SCN_NATIVE_SETTLE );
		ADTrader.inst.Load(AdSceneName.SCN_VIDEO_SETTLE);
		_hasBuyNoAd = IAPCenter.inst.isNoAd;
		// The negated LockOrent flag is passed both as an analytics field and into the coin
		// calculation.
		AnalysticsUtil.CollectGameComplete(GlobalDef.CurPictureId, (int)GlobalDef.CurPieceCnt, !GlobalDef.LockOrent,
											JigsawModel.inst.TotalDurationSec, GameOutputDef.CalcCoin4Once(GlobalDef.CurPieceCnt, !GlobalDef.LockOrent), GameSltInfo.IsJoinFromDaily);
	}

	public override void Dispose()
	{
		if( _objEffect != null )
		{
			UnityEngine.Object.Destroy( _objEffect );
		}
		if( _holderEffect != null )
		{
			_holderEffect.Dispose();
		}
		ReleaseControl();
		RemoveNative();
		base.Dispose();
	}

	protected override void OnInit()
	{
		base.OnInit();
		_frmSettle = base.contentPane as UISettleFrame;
		InitControl();
		InitSettle();
	}

	private void InitControl()
	{
		_frmSettle.comSettle.btnExit.onClick.Add( OnExistClick );
		_frmSettle.comSettle.btnNoThinks.onClick.Add(OnNoThink);
		Message.AddListener(MsgType.GAME_CLOSE_SETTLE_NATIVE, OnCloseNative);
	}

	private void ReleaseControl()
	{
		Message.RemoveListener(MsgType.GAME_CLOSE_SETTLE_NATIVE, OnCloseNative);
	}

	private void InitSettle()
	{
		// ctrlIap shows page 1 when no-ads was bought, and page 0 otherwise.
		_frmSettle.ctrlIap.selectedIndex = _hasBuyNoAd ? 1 : 0;
		_frmSettle.comSettle.InitSettle(OnSettleMore, OnSettleOver);
		OnDelayShowSettle();
	}

	private void OnDelayShowSettle()
	{
		_frmSettle.ctrlState.selectedIndex = 0;
		_frmSettle.comSettle.PlaySettleAnm();
		// The native ad stays hidden until ShowNative makes it visible.
		_frmSettle.comNativeAD.visible = false;
	}

	private void OnCloseNative(object obj)
	{
		RemoveNative();
	}

	private void OnExistClick()
	{
		// The window closes before the game exits, which is told true.
		Close();
		JigsawUtil.ExistGame( true );
	}

	private void OnNoThink( EventContext context)
	{
		AnalysticsUtil.CollectEvent("COMPLETE_AD_LOOK_NO_THANKS");
		OnExistClick();
	}

	private void OnSettleMore()
	{
		_frmSettle.ctrlState.selectedIndex = 1;
		ShowNative();
	}

	private void OnSettleOver(bool fromAd)
	{
		// Exits immediately if the settle came from an ad, if no-ads was bought or if the native
		// ad is not ready. Otherwise it shows the ad in state 3 and leaves the user to leave
		// through the buttons.
		if( fromAd || _hasBuyNoAd || !ADTrader.inst.IsAvaiable(AdSceneName.SCN_NATIVE_SETTLE) )
		{
			OnExistClick();
        }
		else
		{
			ShowNative();
			_frmSettle.ctrlState.selectedIndex = 3;
		}
	}

	private void ShowNative()
	{ 
		// The same guard sits inside this method, so OnSettleMore can call it without checking
		// first.
		if( _hasBuyNoAd || !ADTrader.inst.IsAvaiable( AdSceneName.SCN_NATIVE_SETTLE ) )
		{
			return;
		}

		_frmSettle.comNativeAD.visible = true;
		_frmSettle.comNativeAD.ShowAd();
	}

	private void RemoveNative()
	{
		if (_frmSettle != null && _frmSettle.comNativeAD != null)
		{
			// The true argument disposes the ad component as it is removed.
			_frmSettle.RemoveChild(_frmSettle.comNativeAD, true);
		}
	}
 }
