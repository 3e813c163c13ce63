/*
 * Shows the player's own pictures of one kind (in progress, new, custom, finished or collected) in
 * a virtual grid, and opens the picture picker for the tapped one. The list comes synchronously
 * from the model, or, for the new and custom kinds, from a pack cached in the background behind a
 * loading window. OnDataReady sets the item count and turns item entry animation on for two
 * seconds. Item views are built lazily with a short eased delay per index, and closing plays a
 * staggered fly-out before the window closes itself.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UI.Lobby;

public class PictureWallWindow : WindowExtend
    , IOcclusionFullWin
{
    public PictureWallWindow(MINE_THEME_ITEM type)
    {
        useModal = true;
        fitType = FitScreen.FullScreen;
        _myWallType = type;
    }

    /// <summary>
    /// Timers and gesture handlers are released before base.Dispose; the frame is nulled afterwards
    /// so late async callbacks see null and return.
    /// </summary>
    public override void Dispose()
    {
        ReleaseControl();

        base.Dispose();

        _frmPictureWall = null;
        UIStacker.OcclusionFullWinUpdate(false);
    }

    public void                        OnOcclusUpdate(bool show)
    {
        // Returns early when visibility is unchanged, so the daily free popup and state update
        // happen only when the window is really uncovered.
        if(base.visible == show) return;
        base.visible = show;
        if(show)
        {
            UIStacker.UpdateUIState(UI_STATE.PICTURE);
            DailyFreeUtil.TryPopDailyFree();
            LobbyUtil.UpdateScreenName(GameSltInfo.CurSltThemeId, GameSltInfo.CurSltPackId, string.Empty);
        }
    }

    protected override void             OnInit()
    {
        UIStacker.OcclusionFullWinUpdate(false);
        base.OnInit();

        _frmPictureWall = contentPane as UIPictureFrame;

        InitView();
        InitControl();
    }

    protected override void             OnShown()
    {
        base.OnShown();

        _frmPictureWall.tlFadeIn.Play();
    }

    private void                        ShowPictures()
    {
        switch(_myWallType)
        {
            case MINE_THEME_ITEM.GOING:
                // Kinds with no case here, such as FREE, load no list and leave the grid empty.
                _lstPictures = GameModel.inst.FetchGoingPictures();
                OnDataReady();
                break;
            case MINE_THEME_ITEM.NEW:
                ShowNewPictures();
                break;
            case MINE_THEME_ITEM.EDITOR: //玩家自定义
                ShowEditorPictures();
                break;
            case MINE_THEME_ITEM.FINISHED:
                _lstPictures = GameDataUtil.FetchFinishedPicture();
                OnDataReady();
                break;
            case MINE_THEME_ITEM.CLT:
                ShowMyCltPictures();
                break;
        }
    }

    private void                        ShowNewPictures()
    { 
        if(GameModel.inst.HasPackageInfo(VirtualPackId.NEW_PACK))
        {
            OnVirtualNewCached(true);
        }
        else
        {
            // The loading window is opened with 10f as its argument; both callbacks close it
            // whether or not caching succeeded.
            WindowManager.Open(WindowId.FULL_LOADING, 10f);
            AsyncGameDataUtil.AsyncCacheVitrualPackDetail(VirtualPackId.NEW_PACK
                , OnVirtualNewCached);
        }
    }

    private void                        OnVirtualNewCached(bool cached)
    {
        WindowManager.Close(WindowId.FULL_LOADING, false);

        // The window may be closed before the cache completes, and then the result is dropped.
        if(_frmPictureWall == null) return;

        if(_myWallType == MINE_THEME_ITEM.NEW && cached)
        {
            //获取静态数据
            var packInfo = GameModel.inst.FetchPackageInfo(VirtualPackId.NEW_PACK);
            //修改数据
            var lstNew = GameDataUtil.FetchTodayNewPicture(packInfo, true);

            // The fetched list is copied to an array and sorted in place before it becomes the
            // grid's data.
            var res = lstNew.ToArray();
            //获取动态缓存数据
            GameDataUtil.SortPictures(res);
            _lstPictures = res;

            OnDataReady();
        }
    }

    private void                        ShowEditorPictures()
    { 
        if(GameModel.inst.HasPackageInfo(VirtualPackId.EDITOR_PACK))
        {
            OnVirtualEditorCached(true);
        }
        else
        {
            WindowManager.Open(WindowId.FULL_LOADING, 10f);
            AsyncGameDataUtil.AsyncCacheVitrualPackDetail(VirtualPackId.EDITOR_PACK
                , OnVirtualEditorCached);
        }
    }

    private void                        OnVirtualEditorCached(bool cached)
    {
        WindowManager.Close(WindowId.FULL_LOADING, false);

        if(_frmPictureWall == null) return;

        if(_myWallType == MINE_THEME_ITEM.EDITOR && cached)
        {
            //获取静态数据
            var packInfo = GameModel.inst.FetchPackageInfo(VirtualPackId.EDITOR_PACK);
            //修改数据
            var res = packInfo.arrPictureId;

            //获取动态缓存数据
            GameDataUtil.SortPictures(res);
            _lstPictures = res;

            OnDataReady();
        }
    }

    private void                        ShowMyCltPictures()
    {
        // With no collected pictures, a full-screen tips panel that ignores touches is added over
        // the wall in place of the grid.
        if(GameDataUtil.calleeCltCnt() > 0)
        {
            _lstPictures = MyCareerModel.inst.FetchMyCltPicture();
            OnDataReady();
        }
        else
        {
            var comTips = UICollectEmptyTipsFrame.CreateInstance();
            comTips.touchable = false;
            comTips.SetSize(GRoot.inst.width, GRoot.inst.height);
            _frmPictureWall.AddChild(comTips);

            // The text's [br][/br] markers become <br/> tags and its {0} slot becomes an inline
            // image before it is shown.
            var strTips = GameText.TIPS_53.Replace("[br][/br]", "<br/>");
            strTips = string.Format(strTips, "<img src='ui://Lobby/clt_1'/>");
            comTips.lblTips.text = strTips;
        }
    }

    private void                        InitView()
    {
        // The list is virtual, so OnPictureRender runs only for visible rows and recycles their
        // wrappers.
        _frmPictureWall.comPackList.lstPack.SetVirtual();
        _frmPictureWall.comPackList.lstPack.itemRenderer = OnPictureRender;
        InitTitle();
        ShowPictures();
    }

    private void                        OnDataReady()
    {
        if(_frmPictureWall == null) return;   

        // Entry animation stays on only for the first two seconds after data arrives, so items
        // rendered later by scrolling appear at once.
        UIAnmCfg.pictureItemAnm = true;
        _frmPictureWall.comPackList.lstPack.numItems = _lstPictures.Count;

        Timers.inst.Add(2f, 1, OnDelayStopAnm);
    }

    private void                        InitControl()
    {
        _frmPictureWall.comTitleBar.adaptTitle.btnBack.onClick.Add(OnBackClick);
        _frmPictureWall.comPackList.lstPack.onClickItem.Add(OnItemClick);

        _finger = new VListFinger();
        _finger.InitGesture(_frmPictureWall.comPackList.lstPack);
    }

    private void                        ReleaseControl()
    {
        Timers.inst.Remove(OnDelayStopAnm);
        _finger.Dispose();
        _finger = null;
    }

    private void                        OnItemClick(EventContext context)
    {
        SoundCache.Play(SoundCache.click);
        var wrapper = context.data as UIItemWrapper;
        if(wrapper == null) return;
        var idx = wrapper.index;
        // The picker gets the whole list, the tapped id as its default and this wall's title,
        // matching its list-and-default constructor.
        WindowManager.Open(WindowId.PICTURE_OP, _lstPictures, _lstPictures[idx], _title);
    }

    private void                        OnBackClick()
    {
        // Removing the handler first keeps repeated taps from starting the close sequence again.
        _frmPictureWall.comTitleBar.adaptTitle.btnBack.onClick.Remove(OnBackClick);
        OnCloseTrigger();
    }

    private void                        OnDelayStopAnm(object param)
    {
        UIAnmCfg.pictureItemAnm = false;
    }

    private void                        OnCloseTrigger()
    {
        var lstChild = _frmPictureWall.comPackList.lstPack.GetChildren();
        float dur = 0.4f;
        float stride = 0.4f;
        float totalDur = dur + stride;
        UIPictureItemAnm item;
        int totalCnt = lstChild.Length;
        float dl = 0;
        // Children are walked from last to first; child i gets stride times the SineIn curve at
        // step totalCnt - i of totalCnt, so the last child uses the first step and child 0 the
        // final one.
        for (int i = lstChild.Length - 1; i >= 0; --i)
        {
            item = (lstChild[i] as UIItemWrapper).GetItem<UIPictureItemAnm>();
            if(item != null)
            {
                dl = stride * FairyEaseManager.Evaluate(EaseType.SineIn, totalCnt - i, totalCnt);
                item.DelayFlyOut(dl);
            }
        }
        
        // The window closes after 0.8 s (dur 0.4 plus stride 0.4), while the frame fade-out plays.
        Timers.inst.Add(totalDur, 1, OnDelayClose);
        _frmPictureWall.tlFadeOut.Play();
    }

    private void                        OnDelayClose(object param)
    {
        Close();
    }

    private void                        OnPictureRender(int index, GObject item)
    {
        var wrapper = item as UIItemWrapper;
        // Each wrapper is sized to the standard item size before its content exists, so the list
        // can lay out at once.
        wrapper.SetSize(UIPictureItemAnm.STAND_SIZE.x, UIPictureItemAnm.STAND_SIZE.y);

        wrapper.index = index;
        var picItem = wrapper.GetItem<UIPictureItemAnm>();
        float dur = 0;
        if(picItem == null)
        {
            // A wrapper with no item builds one after a delay eased over the first nine indices;
            // index 9 and higher build at once. Recycled wrappers with an item are just updated.
            if(index < 9)
            {
                dur = FairyEaseManager.Evaluate(EaseType.SineIn, index, 9f);
            }
            else
            {
                dur = 0;
            }
            wrapper.DelayWrap(dur, FetchThemeItem);
        }
        else
        {
            UpdatePackItem(index, picItem);
        }
    }

    private IWrapperItem                FetchThemeItem(UIItemWrapper wrapper)
    {
        var item = UIPictureItemAnm.CreateInstance();
        UpdatePackItem(wrapper.index, item);
        return item;
    }

    private void                        UpdatePackItem(int idx, UIPictureItemAnm item)
    {
        // Marks are set per wall kind: the first flag is for the new wall, the second for the
        // custom wall.
        item.comPicture.comPictureMark.InitUIIgnore(_myWallType == MINE_THEME_ITEM.NEW, _myWallType == MINE_THEME_ITEM.EDITOR);

        item.Init(_lstPictures[idx]);
        // The list index is passed for both index arguments of the probe.
        item.comProbe.ResetPicture(GameModel.inst.FetchPictureInfo(_lstPictures[idx])
            , GameSltInfo.CurSltPackId
            , GameSltInfo.CurSltThemeId
            , idx
            , idx);
    }

    private void                        InitTitle()
    {
        switch(_myWallType)
        {
            case MINE_THEME_ITEM.GOING:
                _title = GameText.TIPS_25;
                break;
            case MINE_THEME_ITEM.FREE:
                _title = GameText.TIPS_26;
                break;
            case MINE_THEME_ITEM.NEW:
                _title = GameText.TIPS_27;
                break;
            case MINE_THEME_ITEM.EDITOR:
                _title = GameText.TIPS_28;
                break;
            case MINE_THEME_ITEM.FINISHED:
                _title = GameText.TIPS_29;
                break;
            case MINE_THEME_ITEM.CLT:
                _title = GameText.TIPS_52;
                break;
            default:
                _title = string.Empty;
                break;
        }
        // The title is also passed to the picker in OnItemClick.
        _frmPictureWall.comTitleBar.adaptTitle.lblSltTitle.text = _title;
    }

    private IList<int>                  _lstPictures;
    private MINE_THEME_ITEM             _myWallType;
    private string                      _title = string.Empty;
    private int                         _cntOneline = 3;

    UIPictureFrame                      _frmPictureWall;
    VListFinger                         _finger;
}
