/*
 * Shows one list of pictures as a paged picker, keeps the selected picture in GameSltInfo, and
 * routes each choice to a story, unlock, subscription or join window. Construction only stores the
 * list, default id and title; OnInit binds the frame, and OnShown fills the pager, waiting for the
 * pack's full details first when they are not cached. Unlock flows lock the pager, play effects,
 * and use one-shot Timers callbacks to restore touch and start the join step. The static
 * _opCachedId carries a picture id across windows, so its lit effect plays when this window is
 * next uncovered. Dispose removes every timer and message listener before it drops the frame.
 */
using System.Collections.Generic;
using FairyGUI;
using DG.Tweening;
using UI.Lobby;

/// <summary>
/// 图片选择
/// </summary>
public class PictureSltOpWindow : WindowExtend
	, IOcclusionFullWin
	, IGuideTgt
{
    public                              PictureSltOpWindow(int packId)
    {
        // The pack's picture list is used as it is now, and AsyncShowPictures may later swap it
        // for a list rebuilt from the full details.
        _curPackInfo = GameModel.inst.FetchPackageInfo(packId);
        // -1 as the default id makes FetchSuitDefPictureId skip the explicit choice and fall back
        // to the pack's last selection or its icon picture.
        Init(_curPackInfo.arrPictureId, -1, _curPackInfo.name);
    }
    public                              PictureSltOpWindow(IList<int> lstPictures, string title)
    {
        Init(lstPictures, -1, title);
    }
    public                              PictureSltOpWindow(IList<int> lstPictures, int defPicture, string title)
    {
        Init(lstPictures, defPicture, title);
    }

    public static void Cache4PlayNewrecordEffect(int pictureId)
    {
        // Only stores the id; ProcessNewrecordEffect uses it the next time this window is
        // uncovered, and only if the id is in the shown list.
        _opCachedId = pictureId;
    }

    public override void                Dispose()
    {
        // Effects, guide, pending id and the cover flag are reset before listeners and timers are
        // removed, and the frame is nulled only after ReleaseControl, which still reads nothing
        // from it but must run while callbacks could fire.
        UIUnlockEffectCom.CloseEffect();
        GuideUtil.FinishPictureGuide();
        _opCachedId = -1;
        UIStacker.OcclusionFullWinUpdate(false);

        ReleaseControl();
        ReleaseView();

        _frmPictureOp = null;
        _model = null;

        base.Dispose();
    }

    public GObject                      objGuidePos
    {
        // Null until OnInit binds the frame, so the guide gets no position before the window is
        // built.
        get { return _frmPictureOp == null ? null : _frmPictureOp.gpGuidePos; }
    }
    public GUIDE_TYPE                   guideType { get { return GUIDE_TYPE.PICTURE_CLICK; } }

    /// <summary>
    /// Called when a full-screen window above this one appears or goes away; each time it is
    /// uncovered, the UI state and screen name are set again and any pending lit effect is played.
    /// </summary>
    public void                         OnOcclusUpdate(bool show)
    {
        this.visible = show;
        if(show)
        {
            UIStacker.UpdateUIState(UI_STATE.FLIP);
            LobbyUtil.UpdateScreenName(GameSltInfo.CurSltThemeId, GameSltInfo.CurSltPackId, string.Empty);
            ProcessNewrecordEffect();
        }
    }

    /// <summary>
    /// -1 means no effect is pending; Dispose and ProcessNewrecordEffect both reset it to -1.
    /// </summary>
    private static int                  _opCachedId;

    private GameModel                   _model;
    private bool                        _hasAchieve;
    private IList<int>                  _lstPictures;
    private PackageInfo                 _curPackInfo; //根据图片选择的图片包信息
    private int                         _defSltPicture;
    private string                      _strTitle;

    /// <summary>
    /// Set by OnPictureSltChanged and passed to the name panel together with
    /// GameSltInfo.CurSltPictureInfo.
    /// </summary>
    private int                         _curSltPictureId; //缓存当前选中ID

    private UIPictureOpFrame            _frmPictureOp;
    private BlurFilter                  _filterShadow;

    private void                        Init(IList<int> lstPictures, int defPicture, string title)
    {
        // Only fields are set here, because the frame does not exist until OnInit.
        useModal = true;
        fitType = FitScreen.FullScreen;
        _model = GameModel.inst;
        _lstPictures = lstPictures;
        _defSltPicture = defPicture;
        _strTitle = title;
    }

    protected override void             OnInit()
    {
        // Clears the cover flag before base.OnInit builds contentPane; InitView and InitControl
        // then depend on the cast frame being non-null.
        UIStacker.OcclusionFullWinUpdate(false);
        base.OnInit();

        _frmPictureOp = contentPane as UIPictureOpFrame;

        InitView();
        InitControl();
    }

    protected override void             OnShown()
    {
        base.OnShown();

        AsyncShowPictures();
    }

    private void                        AsyncShowPictures()
    {
        // Lists given directly, with no pack, are shown at once; a pack list waits until
        // GameDataUtil reports full details.
        if(_curPackInfo != null)
        {
            if(GameDataUtil.HasFullPackDetails(_curPackInfo.id))
            {
                OnPictureDetailFetched();
            }
            else
            {
                AsyncGameDataUtil.AsyncFetchPictureSet(_curPackInfo.id, OnPackDetailCached);
            }
        }
        else
        {
            OnPictureDetailFetched();
        }
    }

    private void                        OnPackDetailCached(int id, bool cached)
    {
        // The callback can come after the window is disposed (_model null) or for another pack,
        // and in either case it is ignored.
        if(cached && _model != null && _curPackInfo != null && _curPackInfo.id == id)
        {
            //获取静态数据
            _curPackInfo = _model.FetchPackageInfo(id);
            // The list is taken again from the fetched pack info so it holds the full detail set,
            // not the list given at construction.
            _lstPictures = _curPackInfo.arrPictureId;

            OnPictureDetailFetched();
        }
    }

    private void                        InitView()
    {
        _filterShadow = new BlurFilter();
        _filterShadow.blurSize = 0.01002f;
        _frmPictureOp.imgLstShadow.filter = _filterShadow;

        _frmPictureOp.comTitleBar.adaptTitle.lblSltTitle.text = _strTitle;

        // The debug tag label is shown only in test builds, where UpdateSltInfo fills it with the
        // picture category.
        _frmPictureOp.lblDebugTags.visible = AnalysticsUtil.isTest;
    }

    private void                        ReleaseView()
    {
        _filterShadow = null;
    }

    private void                        InitControl()
    {
        _frmPictureOp.comTitleBar.adaptTitle.btnBack.onClick.Add(OnCloseClick);
        // The pager reports selection, shadow texture and click events through these delegates,
        // which drive the whole selection flow of this window.
        _frmPictureOp.comPicturePage.OnSltChanged = OnPictureSltChanged;
        _frmPictureOp.comPicturePage.OnShadowTexUpdate = OnShadowTexUpdate;
        _frmPictureOp.comPicturePage.OnPictureClick = OnSltPictureClick;

        Message.AddListener(MsgType.LOBBY_UNLOCK_COIN_FLY_IN, OnUnlockCoinFlyIn);
        Message.AddListener(MsgType.LOBBY_UNLOCK_USE_COIN, OnUnlockWithCoin);
        Message.AddListener(MsgType.LOBBY_START_JIGSAW_FROM_STORY, OnStartJigsawFromStory);
        Message.AddListener(MsgType.LOBBY_FULL_PACK_APPEND, OnFullPackAppend);
        Message.AddListener(MsgType.LOBBY_MY_PICTURE_RM, OnMyPictureDel);
        Message.AddListener(MsgType.LOBBY_MY_PICTURE_APPEND, OnPictureAppend);
    }

    private void                        ReleaseControl()
    {
        // Every timer this window can start is removed, so no delayed callback runs against a
        // frame that Dispose has nulled.
        Timers.inst.Remove(OnDelayAfterSettle);
        Timers.inst.Remove(OnUpdateFullPackCom);
        Timers.inst.Remove(OnDelayUnlockOthers);
        Timers.inst.Remove(OnDelayGuide);
        Timers.inst.Remove(OnDelayAutoJoin);

        Message.RemoveListener(MsgType.LOBBY_FULL_PACK_APPEND, OnFullPackAppend);
        Message.RemoveListener(MsgType.LOBBY_START_JIGSAW_FROM_STORY, OnStartJigsawFromStory);
        Message.RemoveListener(MsgType.LOBBY_UNLOCK_USE_COIN, OnUnlockWithCoin);
        Message.RemoveListener(MsgType.LOBBY_UNLOCK_COIN_FLY_IN, OnUnlockCoinFlyIn);
        Message.RemoveListener(MsgType.LOBBY_MY_PICTURE_RM, OnMyPictureDel);
        Message.RemoveListener(MsgType.LOBBY_MY_PICTURE_APPEND, OnPictureAppend);
    }

    private void                    OnMyPictureDel(object obj)
    {
        // The message carries a boxed int picture id.
        var pictureId = (int)obj;
        //删除的Idx
        var delIdx = _lstPictures.IndexOf(pictureId);
        if(delIdx == -1) return;

        //认为列表至少有2个元素
        _lstPictures.Remove(pictureId);
        // A new default keeps the selection near the deleted slot. Example: [A,B,C] with C (index
        // 2) removed leaves count 2 ≤ 2, so B is chosen; with A (index 0) removed, B moves to
        // index 0 and is chosen.
        if(_lstPictures.Count <= delIdx)
        {
            _defSltPicture = _lstPictures[_lstPictures.Count - 1];
        }
        else
        {
            _defSltPicture = _lstPictures[delIdx];
        }

        // false rebuilds the pager without the entry animation.
        OnPictureDetailFetched(false);
    }

    private void                        OnPictureAppend(object obj)
    {
        var pictureId = (int)obj;
        if(!GameDataUtil.IsCustomPicture(pictureId)) return;
        // Only lists whose first entry is a virtual id take the new custom picture, inserted at
        // index 2 behind the first two entries: [v, x, p1] becomes [v, x, new, p1]. The new
        // picture becomes the default selection.
        if(_lstPictures == null || _lstPictures.Count < 2
            || !VirtualPictureId.IsVirtual(_lstPictures[0])) return;
        _lstPictures.Insert(2, pictureId);
        _defSltPicture = pictureId;
        OnPictureDetailFetched(false);
    }

    private void                        OnFullPackAppend(object obj)
    {
        // Nothing happens with no current selection; otherwise the buy panel hides and the
        // full-pack unlock plays around the current picture.
        if(GameSltInfo.CurSltPictureInfo == null) return;
        _frmPictureOp.comBuyPack.HideAfterUnlock();
        PlayFullPackUnlockAndAutoJoin(GameSltInfo.CurSltPictureInfo.id);
    }

    private void                        OnUnlockCoinFlyIn(object obj)
    {
        // The join step starts when coins plus 25 reach the price. Example: 80 coins and price 100
        // gives 105 ≥ 100, so OnSltPictureOp runs; with 70 coins it does not.
        if(GameModel.inst.coin + 25 >= GameSltInfo.CurSltPictureInfo.coin)
        {
            OnSltPictureOp(GameSltInfo.CurSltPictureId);
        }
    }

    private void                        OnUnlockWithCoin(object obj)
    {
        OnComfirmBuy(false);
    }

    private void                        OnStartJigsawFromStory(object obj)
    {
        OnSltPictureOp(GameSltInfo.CurSltPictureId);
    }

    private void                        OnShadowTexUpdate()
    {
        // The pager's cached texture is shown in the shadow image, drawn with perspective.
        _frmPictureOp.imgLstShadow.texture = _frmPictureOp.comPicturePage.texCached;
        var displayObj = _frmPictureOp.imgLstShadow.displayObject;
        displayObj.perspective = true;
    }

    private void                        OnPictureSltChanged(int pictureId)
    {
        _curSltPictureId = pictureId;
        // GameSltInfo.CurSltPictureInfo is the shared selection that the unlock, buy and join
        // steps read later.
        GameSltInfo.CurSltPictureInfo = GameModel.inst.FetchPictureInfo(pictureId);

        _frmPictureOp.comProbe.ResetPicture(GameSltInfo.CurSltPictureInfo
            , GameSltInfo.CurSltPackId
            , GameSltInfo.CurSltThemeId
            , _lstPictures.IndexOf(pictureId), _lstPictures.IndexOf(pictureId));

        if (_curPackInfo != null)
        {
            // Only pack-based lists remember their last selection, which FetchSuitDefPictureId
            // restores on the next open of the same pack.
            PictureWallLastSlt.CacheLastSlt(_curPackInfo.id, pictureId);
        }

        UpdateSltInfo();
    }

    private void                        OnSltPictureClick(int pictureId)
    {
        // Virtual ids are the camera and gallery tiles, which start an editor import and never
        // reach the story or unlock steps.
        if(VirtualPictureId.IsVirtual(pictureId))
        {
            //相册与相机的操作
            if(pictureId == VirtualPictureId.PICTURE_CAMERA)
            {
                AnalysticsUtil.OnUIClick(UI_CLICK_NAME.CAMERA);
                GameUtil.TakePicture4EditorFromCamera();
            }
            else if(pictureId == VirtualPictureId.PICTURE_GALLERY)
            {
                AnalysticsUtil.OnUIClick(UI_CLICK_NAME.GALLERY);
                GameUtil.SltPicture4EditorFromGallery();
            }
            return;
        }

        // A tap can come before any selection event; selecting the tapped id first gives the
        // checks below a picture to work on.
        if(GameSltInfo.CurSltPictureInfo == null)
        {
            OnPictureSltChanged(pictureId);
        }

        if(GameSltInfo.CurSltPictureInfo == null)
        {
            AnalysticsUtil.OnCodeException("null inst while OnSltPictureClick with Id " + pictureId);
            return;
        }

        GuideUtil.FinishPictureGuide();

        //如果是无故事图片，那么取消弹故事
        if(GameSltInfo.CurSltPictureInfo.hasDesc)
        {
            //有故事
            if (GameDataUtil.HasAchievePicture(pictureId) || StoreModel.inst.subscribed)
            {
                //已解锁有故事的图片
                //弹出故事展示
                WindowManager.Open(WindowId.STORY);
            }
            else
            {
                //直接弹图片解锁操作
                OnSltPictureOp(pictureId);
            }
        }
        else
        {
            //直接弹图片解锁操作
            OnSltPictureOp(pictureId);
        }

        // The tapped picture's rect is stored globally after any window has been opened by the
        // branches above.
        GlobalDef.RectPictureInMiddle = _frmPictureOp.comPicturePage.CalPictureRect(pictureId);
    }
    /// <summary>
    /// 开始参加游戏
    /// </summary>
    private void                        OnSltPictureOp(int pictureId)
    { 
        SoundCache.Play(SoundCache.click);
        // Branch order sets priority: subscribers always go to join, so the subscription window is
        // reached only by non-subscribers tapping a custom picture outside test builds; then
        // directly playable, then pictures in the free set, which are all added to the player's
        // own, and the unlock window last.
        if(StoreModel.inst.subscribed)
        {
            WindowManager.Open(WindowId.JOIN_GAME_SLT, true);
        }
        else if(!AnalysticsUtil.isTest
            && GameDataUtil.IsCustomPicture(pictureId)
            && !StoreModel.inst.subscribed)
        {
            WindowManager.Open(WindowId.SUBSCRIPTION, SUB_OP_TYPE.CUSTOM);
        }
        else if(GameDataUtil.CanPlayDirectly(pictureId))
        {
            WindowManager.Open(WindowId.JOIN_GAME_SLT);
        }
        else if(_model.InFreeInit(pictureId))
        {
            _model.AddAllFree2Mine();
        }
        else
        {
            WindowManager.Open(WindowId.PICTURE_UNLOCK);
        }
    }

    private void                        OnPictureDetailFetched(bool anm = true)
    {
        // An empty or null list leaves the pager and the selection as they are.
        if (_lstPictures == null || _lstPictures.Count == 0) return;
        var suitDefId = FetchSuitDefPictureId();
        // Sets the shared selection before SetPictures, so selection callbacks raised by the pager
        // find it filled.
        GameSltInfo.CurSltPictureInfo = _model.FetchPictureInfo(suitDefId);

        _frmPictureOp.comPicturePage.SetPictures(_lstPictures, suitDefId, anm);

        InitGuide();

        // The buy-pack panel is refreshed one second later, once per fetch.
        Timers.inst.Add(1f, 1, OnUpdateFullPackCom);
    }

    private void                        LoadPicture()
    {
        WindowManager.Open(WindowId.FULL_LOADING, GameSltInfo.CurSltPictureInfo.id);
    }

    private void                        UpdateSltInfo()
    {
        // ctrlState 0 is the empty-list page and 1 is the picker page.
        if (_lstPictures == null || _lstPictures.Count < 1)
        {
            _frmPictureOp.ctrlState.SetSelectedIndex(0);
        }
        else
        {
            _frmPictureOp.ctrlState.SetSelectedIndex(1);
        }

        _frmPictureOp.comPictureName.UpdateInfo(GameSltInfo.CurSltPictureInfo, _curSltPictureId);
        if(AnalysticsUtil.isTest)
        {
            _frmPictureOp.lblDebugTags.text = GameSltInfo.CurSltPictureInfo != null
                ? GameSltInfo.CurSltPictureInfo.category
                : string.Empty;
        }
    }

    private void                        OnCloseClick(EventContext context)
    {
        Close();
    }

    private void                        OnComfirmBuy(bool fromAd)
    {
        //消耗金币
        var consumeCoin = GameSltInfo.CurFreeType == FREE_PICTURE_TYPE.NONE
            ? GameSltInfo.CurSltPictureInfo.coin
            : 0;
        _model.ConsumeCoin(consumeCoin);
        AnalysticsUtil.CollectCoinOut(consumeCoin, COIN_OUT.UNLOCK);

        if (GameSltInfo.CurFreeType == FREE_PICTURE_TYPE.NONE) DailyResetModel.inst.OnUnlockPicture();

        // The picture is added as a coin unlock with the free type passed along, before analytics
        // and the unlock animation run.
        _model.AddPicture2Mine(GameSltInfo.CurSltPictureInfo
            , ACHIEVE_TYPE.COIN
            , GameSltInfo.CurSltPackId
            , false
            , GameSltInfo.CurPictureScreenPos
            , GameSltInfo.pictureIdx
            , true
            , GameSltInfo.CurFreeType);

        AnalysticsUtil.OnPictureSelect(
            GameSltInfo.CurSltPictureId,
            GameSltInfo.CurSltThemeId,
            GameSltInfo.CurSltPackId,
            GameSltInfo.pictureIdx,
            GameDataUtil.IsFreePicture(GameSltInfo.CurSltPictureId),
            true,
            PICTURE_SLT_DES.UNLOCK,
            true);
        AnalysticsUtil.CollectBuyJigsaw(GameSltInfo.CurSltPictureInfo.id, consumeCoin, false);

        if (GameSltInfo.CurFreeType == FREE_PICTURE_TYPE.GUESS) _model.GetGuessFreeOnce();
        else if (GameSltInfo.CurFreeType == FREE_PICTURE_TYPE.SUB) DailyResetModel.inst.OnVipFreeUseOnce();

        PlayUnlockEffectAndAutoJoin(GameSltInfo.CurSltPictureId);
    }

    private void                        PlayUnlockEffectAndAutoJoin(int pictureId)
    {
        _frmPictureOp.comPicturePage.PlayUnlock(pictureId);
        // Touch stays off until OnDelayAutoJoin turns it back on after UIUnlockEffectCom.DURATION.
        _frmPictureOp.comPicturePage.touchable = false;
        Timers.inst.Add(UIUnlockEffectCom.DURATION, 1, OnDelayAutoJoin);
    }

    private void                        PlayFullPackUnlockAndAutoJoin(int pictureId)
    {
        _frmPictureOp.comPicturePage.touchable = false;
        _frmPictureOp.comPicturePage.PlayFullUnlock(pictureId);
        // Two one-shot timers run in parallel: the rest of the pack is lit after the clump
        // duration plus delay, and the join step starts after the effect duration.
        Timers.inst.Add(UIAnmCfg.fullPackUnlockClumpDur + UIAnmCfg.pictureUnlockDelay, 1, OnDelayUnlockOthers);  
        Timers.inst.Add(UIUnlockEffectCom.DURATION, 1, OnDelayAutoJoin);
    }

    private void                        OnDelayUnlockOthers(object param)
    {
        _frmPictureOp.comPicturePage.PlayUnlockOthers(GameSltInfo.CurSltPictureId);
        Timers.inst.Remove(OnDelayUnlockOthers);
    }

    private void                        OnDelayAutoJoin(object param)
    {
        // Closes the effect, restores touch, then starts the join flow for the picture that is
        // selected now.
        UIUnlockEffectCom.CloseEffect();
        _frmPictureOp.comPicturePage.touchable = true;
        OnSltPictureOp(GameSltInfo.CurSltPictureId);
        Timers.inst.Remove(OnDelayAutoJoin);
    }

    private void                        ProcessNewrecordEffect()
    {
        if(_opCachedId == -1) return;
        // The pending id is kept when it is not in this list, so another window that shows it can
        // still play the effect.
        var idx = _lstPictures.IndexOf(_opCachedId);
        if(idx == -1) return;

        _frmPictureOp.comPicturePage.Scroll2Picture(_opCachedId);
        _frmPictureOp.comPicturePage.PlayLit(_opCachedId);
        // Clearing the id makes the effect play only once, even if the window is uncovered again.
        _opCachedId = -1;
        _frmPictureOp.comPicturePage.touchable = false;
        // Touch is locked for five seconds while the lit effect plays; OnDelayAfterSettle unlocks
        // it.
        Timers.inst.Add(5f, 1, OnDelayAfterSettle);
        Message.Send(MsgType.LOBBY_UPDATE_PICTURE_STATE, _lstPictures[idx]);
    }

    private void                        OnDelayAfterSettle(object param)
    {
        _frmPictureOp.comPicturePage.touchable = true;
        // When the rating prompt opens, the pager stays on the current picture; otherwise it
        // scrolls to the next unfinished one.
        var popRate = GameUtil.Try2PopRate();
        if(!popRate) //最佳图片不弹窗，自动选择下一张
        {
            AutoSltNext();
        }
    }

    private void                        AutoSltNext()
    {
        // Searches right first, then left, for a picture not yet achieved. Example: [A,B,C,D] with
        // B selected, C achieved and D not, gives D; if all others are achieved, nothing scrolls.
        int idx = _lstPictures.IndexOf(GameSltInfo.CurSltPictureId);
        if(idx == -1) return;
        int tgt = -1;
        for(int i = idx + 1; i < _lstPictures.Count; ++i)
        {
            if(!GameDataUtil.HasAchievePicture(_lstPictures[i]))
            {
                tgt = _lstPictures[i];
                break;
            }
        }
        //后面没找到还没做的图，则从右往左找未做图
        if(tgt == -1)
        {
            for(int i = idx - 1; i >= 0; --i)
            {
                if(!GameDataUtil.HasAchievePicture(_lstPictures[i]))
                {
                    tgt = _lstPictures[i];
                    break;
                }
            }
        }

        if(tgt != -1)
        {
            _frmPictureOp.comPicturePage.Scroll2Picture(tgt);
        }
    }

    private int                         FetchSuitDefPictureId()
    {
        //指定默认图片
        if(_defSltPicture > 0)
            return _defSltPicture;

        if(_curPackInfo != null)
        {
            if(PictureWallLastSlt.HasLastSlt(_curPackInfo.id))
            {
                return PictureWallLastSlt.FetchLastSlt(_curPackInfo.id);
            }

            var packIcon = GameDataUtil.PackIconPicker(_curPackInfo);
            foreach(var pictureId in _lstPictures)
            {
                var pictureInfo = _model.FetchPictureInfo(pictureId);
                if(pictureInfo != null && pictureInfo.icon == packIcon)
                {
                    return pictureInfo.id;
                }
            }
        }

        if (_lstPictures != null && _lstPictures.Count > 0)
        {
            return _lstPictures[0];
        }
        return _defSltPicture;
    }

    private void                        InitGuide()
    {
        // Removing first keeps repeated fetches from stacking guide timers.
        Timers.inst.Remove(OnDelayGuide);
        if(GuideUtil.NeedGuidePicture)
        {
            Timers.inst.Add(1, 1, OnDelayGuide);
        }
    }

    private void                        OnDelayGuide(object param)
    {
        // Checked again because the guide may have finished during the one-second delay.
        if(!GuideUtil.NeedGuidePicture) return;
        Message.Send(MsgType.LOBBY_SHOW_GUIDE, this);
    }

    private void                        PlayStarFly2()
    {
    }

    private void                        OnUpdateFullPackCom(object param)
    {
        // Runs one second after each fetch; the discount label fades in only when the panel stays
        // visible after setPack.
        _frmPictureOp.comBuyPack.setPack(_curPackInfo);
        if(_frmPictureOp.comBuyPack.visible)
            _frmPictureOp.comBuyPack.lblOff.tlFadeIn.Play();
    }
}
