/*
 * A seven-day sign-in window. InitView works out the current day from GameModel's signDay and from
 * whether today is already signed, then marks earlier days signed, that day as today and later
 * days pending. Closing or cancelling while unsigned signs in with the normal reward. A rewarded
 * video that grants a reward signs in with double coins. Both routes end in the scale fade-out,
 * whose end calls Close.
 */
using FairyGUI;
using UI.Lobby;

public class SignWindow : WindowExtend, IWinPriority
{
    enum ITEM_STATE
    {
        Signed,
        Today,
        Later
    }

    enum UI_STATE
    {
        UnSign,
        HasSign,
    }

    private GameModel _model;
    private bool _hasSignToday;

    private UISignFrame _uiPanel;

    public SignWindow()
    {
        useModal = true;
        modalAlpha = 0.7f;
        closeWhenEscape = true;
    }

    public override void Dispose()
    {
        _model = null;
        _uiPanel = null;
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        _uiPanel = contentPane as UISignFrame;
        _model = GameModel.inst;
        _hasSignToday = SignInUtil.HasSignToday;

        InitView();
        InitControl();
        StandScaleFadeIn();
        //Test 统计
        AnalysticsUtil.OnSignIn(1);
    }

    private void InitView()
    {
        // If today is already signed, the day shown as today is signDay - 1, and a result of 0
        // wraps to 7; so signDay 1 after signing highlights day 7.
        int day = _hasSignToday ? _model.signDay - 1 : _model.signDay;
        if (_hasSignToday && day == 0)
        {
            day = 7;
        }

        for (int i = 0; i < 7; i++)
        {
            int index = i + 1;
            var item = _uiPanel.GetChild($"day{index}") as UISignItem;
            item.lblDay.text = string.Format(GameText.COMMON_1, index);
            // Day labels are one-based while SIGN_REWARD is read with i, so day 1 shows
            // SIGN_REWARD[0].
            item.lblNum.text = string.Format("[color=#ffffff,#bdaae8]{0}[/color]", GameOutputDef.SIGN_REWARD[i]);
            if (index < day)
            {
                item.ctrlState.selectedIndex = (int) ITEM_STATE.Signed;
                item.imgSigned.visible = true;
            }
            else if (index == day)
            {
                item.ctrlState.selectedIndex = (int) ITEM_STATE.Today;
                // Today's stamp shows only when today is already signed.
                item.imgSigned.visible = _hasSignToday;
            }
            else
            {
                item.ctrlState.selectedIndex = (int) ITEM_STATE.Later;
                item.imgSigned.visible = false;
            }
        }

        _uiPanel.ctrlState.selectedIndex = _hasSignToday ? (int) UI_STATE.HasSign : (int) UI_STATE.UnSign;
    }

    private void InitControl()
    {
        _uiPanel.btnClose.onClick.Add(OnCloseClick);
        _uiPanel.btnViewAd.onClick.Add(OnViewAd);
        _uiPanel.btnCancel.onClick.Add(OnCancelClick);
    }

    private void OnCloseClick(EventContext context)
    {
        //Test 统计
        AnalysticsUtil.OnSignIn(4);
        OnCancel();
    }

    private void OnCancel()
    {
        // When today is already signed no reward is given. This path backs both the close button
        // and the cancel button.
        if (!_hasSignToday)
        {
            ShowReward(false);
        }

        StandScaleFadeOut();
    }

    private void OnViewAd(EventContext context)
    {
        //Test 统计
        AnalysticsUtil.OnSignIn(2);
        AnalysticsUtil.OnVideoBtnClick(VIDEO_BTN_CLICK.SIGNIN);
        bool adAvailable = ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_LOGIN);
        // With no video available the click does nothing and the window stays open.
        if (adAvailable)
        {
            ADTrader.inst.Show(AdSceneName.SCN_VIDEO_LOGIN, OnVideoClose);
        }
    }

    void OnVideoClose(bool canAward)
    {
        // The login video slot is reloaded whether or not a reward was granted; without a reward
        // the window stays open.
        ADTrader.inst.Load(AdSceneName.SCN_VIDEO_LOGIN);
        if (canAward)
        {
            ShowReward(true);
            StandScaleFadeOut();
        }
    }

    private void OnCancelClick(EventContext context)
    {
        //Test 统计
        AnalysticsUtil.OnSignIn(3);
        OnCancel();
    }

    private void ShowReward(bool isDouble)
    {
        // The reward is read before SignIn runs, with signDay as a one-based index: signDay 3
        // reads SIGN_REWARD[2].
        int totalReward = GameOutputDef.SIGN_REWARD[_model.signDay - 1];
        SignInUtil.SignIn();

        if (isDouble)
        {
            GameUtil.CoinDirectFlyIn(COIN_IN.SIGN_VIDEO, totalReward * 2);
        }
        else
        {
            GameUtil.CoinDirectFlyIn(COIN_IN.SIGN, totalReward);
        }
    }

    /// <summary>
    /// End of the scale fade-out started by StandScaleFadeOut, used here to close the window.
    /// </summary>
    protected override void OnStandFadeOut(object param)
    {
        Close();
    }
}
