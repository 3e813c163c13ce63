/*
 * A five-star rating prompt. Hovering over or clicking a star sets _selectedIndex and re-renders
 * the list, which lights the stars up to that index; the first selection also reveals the rate
 * button. A rating below five stars switches the panel to state 1, while five stars fades the
 * window out and opens the app's store page. Opening the window writes an "isScored" flag to
 * PlayerPrefs.
 */
using FairyGUI;
using UI.Lobby;
using UnityEngine;

public class RateUsWindow : WindowExtend, IWinPriority
{
    private const int MAX_STAR = 5;

    private UIRateUsFrame _uiPanel;
    /// <summary>
    /// -1 means no star is chosen yet; UpdateStarView uses it to run the first-selection reveal
    /// only once.
    /// </summary>
    private int _selectedIndex = -1;

    private long _gameName = -1l;

    public RateUsWindow()
    {
        useModal = true;
        closeWhenClickModal = false;
    }

    public override void Dispose()
    {
        _uiPanel = null;
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        _uiPanel = contentPane as UIRateUsFrame;

        // The flag is written as soon as the window initialises, before any rating is given.
        PlayerPrefs.SetInt("isScored", 1);

        InitView();
        InitControl();
    }

    protected override void OnShown()
    {
        base.OnShown();

        UIFadeProxy.FadeIn(_uiPanel, OnFadeIn);
    }

    private void InitView()
    {
        _uiPanel.btnRate.visible = false;
        _uiPanel.lstStar.itemRenderer = OnStarRender;

        _uiPanel.lstStar.numItems = MAX_STAR;
    }

    private void OnStarRender(int index, GObject item)
    {
        var star = item as UIRateUsStar;

        // Stars at or below the selected index are lit, so _selectedIndex 2 lights the first
        // three.
        star.ctrlSelected.selectedIndex = index <= _selectedIndex ? 1 : 0;

        // Rendering runs again on every selection change, so the previous roll-over handler is
        // cleared to keep handlers from piling up.
        star.onRollOver.Clear();

        star.onRollOver.Add(() => { UpdateStarView(index); });
    }

    private void InitControl()
    {
        _uiPanel.btnClose.onClick.Add(OnCloseBtnClick);
        _uiPanel.btnRate.onClick.Add(OnRateClick);
        _uiPanel.btnSendMail.onClick.Add(OnSendMailClick);

        _uiPanel.lstStar.onClickItem.Add(OnStarClick);
    }

    private void OnFadeIn()
    {
        _uiPanel.tGuide.Play();
    }

    /// <summary>
    /// OnSendMailClick and OnRateClick call this with a null context, so only a real close-button
    /// click logs a rating of 0.
    /// </summary>
    private void OnCloseBtnClick(EventContext context = null)
    {
        //Test 统计
        if (context != null)
        {
            AnalysticsUtil.OnRate(0);
        }

        UIFadeProxy.FadeOut(_uiPanel, Close);
    }

    private void OnSendMailClick(EventContext context)
    {
        OnCloseBtnClick();
        EmailTool.SendEmailCross("feedback@puzzle-support.example", EmailTool.EmailSubject(), EmailTool.EmailBody());
    }

    private void OnRateClick(EventContext context)
    {
        //Test 统计
        AnalysticsUtil.OnRate(_selectedIndex + 1);

        // Indices 0 to 3 mean one to four stars and switch to state 1; only five stars goes to the
        // store page.
        if (_selectedIndex < 4)
        {
            _uiPanel.ctrlState.selectedIndex = 1;
        }
        else
        {
            OnCloseBtnClick();
            OpenScorePage();
        }
    }

    private void OnStarClick(EventContext context)
    {
        var item = context.data as UIRateUsStar;
        UpdateStarView(_uiPanel.lstStar.GetChildIndex(item));
    }

    private void UpdateStarView(int index)
    {
        _uiPanel.tGuide.Stop();
        _uiPanel.imgFinger.visible = false;

        if (_selectedIndex == -1)
        {
            _uiPanel.tFadeIn.Play();
            _uiPanel.btnRate.visible = true;
        }

        _selectedIndex = index;

        // Resetting numItems re-renders the list, so OnStarRender picks up the new selection.
        _uiPanel.lstStar.numItems = MAX_STAR;
    }

    public static void OpenScorePage()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
