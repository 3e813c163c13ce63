/*
 * Runs startup behind a full-screen splash. OnShown queues the config, SDK, save-data and unpack
 * steps on CodePipeline. The unpack callback starts the image slideshow and loads templates, and
 * their callback loads the Common, Lobby and GamePlay UI packages one after another. Only after
 * the last package is the join button shown; clicking it plays its exit transition, opens the Main
 * window and closes this one.
 */
using FairyGUI;
using UI;
using UI.Preload;
using UnityEngine;

/// <summary>
/// 启动窗口: 依次初始化语言, 配置, SDK, 存档, 解包资源, 模板, UI 包; 期间轮播开场图, 完成后点击进入大厅
/// </summary>
public class PreloadWindow : WindowExtend
{
    private const float SLIDE_IVT = 6f;

    private UIPreloadFrame _frmPreload;
    private string[] _arrSlide;
    private int _slideIdx;

    public PreloadWindow()
    {
        useModal = false;
        fitType = FitScreen.FullScreen;

        // Cover fit: the larger of the two axis ratios wins, so a root twice the standard width
        // but of equal height gives scale 2 and the slides fill the screen, overflowing
        // vertically.
        float scale = Mathf.Max(GRoot.inst.width / UIImageSlideCom.STAND_SIZE.x, GRoot.inst.height / UIImageSlideCom.STAND_SIZE.y);
        UIImageSlideCom.AdaptSize = UIImageSlideCom.STAND_SIZE * scale;
    }

    public override void Dispose()
    {
        // The slide timer repeats until it is removed here; without this it would keep calling
        // OnSlideNext after _frmPreload is cleared.
        Timers.inst.Remove(OnSlideNext);
        _frmPreload = null;
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmPreload = contentPane as UIPreloadFrame;

        InitView();
        InitControl();
    }

    protected override void OnShown()
    {
        base.OnShown();

        CodePipeline.Push4Invoke(InitCfg);
        CodePipeline.Push4Invoke(InitThirdSdk);
        CodePipeline.Push4Invoke(InitRecord);
        CodePipeline.Push4Invoke(UnpackAssets);
    }

    private void InitView()
    {
        _frmPreload.imgSlide0.SetSize(_frmPreload.width, _frmPreload.height);
        _frmPreload.imgSlide1.SetSize(_frmPreload.width, _frmPreload.height);
        _frmPreload.btnJoinGame.visible = false;
        _frmPreload.btnJoinTips.visible = false;
    }

    private void InitControl()
    {
        _frmPreload.btnJoinGame.onClick.Add(OnJoinClick);
    }

    private void InitCfg()
    {
        LangueModel.inst.Init();
        PreloadTracker.Log("PreloadWindow InitCfg");
    }

    private void InitThirdSdk()
    {
        ThirdInit.inst.Init(Core.inst.gameObject);
        PreloadTracker.Log("PreloadWindow InitThirdSdk");
    }

    private void InitRecord()
    {
        RecordModel.inst.InitRecord();
        DailyResetModel.inst.Login();
    }

    private void UnpackAssets()
    {
        AndroidStream2Persistent.inst.Unpack(OnUnpacked);
    }

    private void OnUnpacked()
    {
        PreloadTracker.Log("PreloadWindow OnUnpacked");
        //开场图在解包后才在本地
        _arrSlide = GameDataUtil.FetchJigsawInfosCfg().openPages;
        // With no configured pages the slideshow never starts and no timer is added.
        if (_arrSlide != null && _arrSlide.Length > 0)
        {
            OnSlideNext(null);
            // A repeat count of 0 makes the FairyGUI timer fire every six seconds indefinitely.
            Timers.inst.Add(SLIDE_IVT, 0, OnSlideNext);
        }

        TemplateData.LoadTemplates(OnTemplatesLoaded);
    }

    private void OnTemplatesLoaded()
    {
        NetworkUtil.UpdateCache();
        UITool.LoadUIPackage("Common", () =>
        {
            UITool.LoadUIPackage("Lobby", () =>
            {
                UITool.LoadUIPackage("GamePlay", OnUIPackagesLoaded);
            });
        });
    }

    private void OnUIPackagesLoaded()
    {
        PreloadTracker.Log("PreloadWindow OnUIPackagesLoaded");
        _frmPreload.btnJoinGame.visible = true;
        _frmPreload.btnJoinGame.t0.Play();
        _frmPreload.btnJoinTips.visible = true;
        // A count of -1 loops the tip animation forever.
        _frmPreload.btnJoinTips.t0.Play(-1, 0, null);
    }

    //两张图交替: 新图淡入(平移/缩放交替), 旧图淡出
    private void OnSlideNext(object param)
    {
        // Two images alternate. Index 0 fades image 0 in with nothing to fade out, and index 1
        // fades image 1 in and image 0 out. With three pages, index 3 shows page 0 again, this
        // time on image 1.
        bool even = _slideIdx % 2 == 0;
        UIImageSlideCom slideIn = even ? _frmPreload.imgSlide0 : _frmPreload.imgSlide1;
        UIImageSlideCom slideOut = even ? _frmPreload.imgSlide1 : _frmPreload.imgSlide0;
        slideIn.FadeIn(_arrSlide[_slideIdx % _arrSlide.Length], even, _slideIdx == 0);
        if (_slideIdx > 0)
        {
            slideOut.FadeOut();
        }
        _slideIdx++;
    }

    private void OnJoinClick(EventContext context)
    {
        // Disabling touch stops a second click from opening Main twice while t1 plays.
        _frmPreload.btnJoinGame.touchable = false;
        _frmPreload.btnJoinGame.t1.Play(OnJoinGame);
    }

    private void OnJoinGame()
    {
        PreloadTracker.Log("PreloadWindow OnJoinGame");
        WindowManager.Open(WindowId.Main);
        Close();
    }
}
