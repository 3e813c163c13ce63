/*
 * Drives the first-play tutorial overlays by reacting to messages. A lobby guide request opens the
 * full-screen guide window for the target that sent it. A close request shuts that window, and for
 * three lobby click steps it also stores completion in PlayerPrefs. In-game drop and rotate
 * messages report drag and rotate progress to GuideUtil. Nothing happens until Init registers the
 * listeners, and a repeated Init returns early so handlers are not added twice.
 */
using FairyGUI;
using UI.GamePlay;
using UnityEngine;

public class GuideManager
{
    /// <summary>
    /// The one shared instance, built eagerly by the static constructor; the private constructor
    /// stops other code from making more.
    /// </summary>
    private static readonly GuideManager _inst;

    static GuideManager() { _inst = new GuideManager(); }

    private GuideManager() { }

    public static GuideManager inst { get { return _inst; } }

    /// <summary>
    /// Set by the first Init so later calls skip listener registration.
    /// </summary>
    private bool hasInit;

    public void Init()
    {
        if (hasInit) { return; }
        hasInit = true;
        InitControl();
    }

    private void InitControl()
    {
        Message.AddListener(MsgType.LOBBY_SHOW_GUIDE, OnShowGuide);
        Message.AddListener(MsgType.LOBBY_CLOSE_GUIDE, OnCloseGuide);

        Message.AddListener(MsgType.GAME_PIECE_DROPED, OnGamePieceDroped);
        Message.AddListener(MsgType.GAME_PIECE_CLICK_ROTATE, OnGamePieceClickRotated);
    }

    private void OnGamePieceClickRotated(object obj)
    {
        // A rotation click counts toward the rotate guide only when orientation is not locked and
        // the rotate guide has not been finished yet.
        if (GlobalDef.LockOrent || GuideUtil.guideRotateOnce) { return; }

        FullGuideWindow win = WindowManager.GetWindow(WindowId.FULL_GUIDE) as FullGuideWindow;
        // The rotate guide completes only if the open guide window is showing the rotate step; a
        // rotation while another step or no guide is shown is ignored.
        if (win != null && win.guideType == GUIDE_TYPE.ROTATE) {
            GuideUtil.OnFinishRotateGuideOnce();
        }
    }

    private void OnGamePieceDroped(object obj)
    {
        JigsawPiece piece = obj as JigsawPiece;
        // A drop back into the piece list does not count; only a drop onto the board finishes the
        // drag guide.
        if (piece.InList) { return; }

        GuideUtil.OnFinishDragGuideOnce();

        // After the drag step, a rotate hint follows only if rotation is allowed, the rotate guide
        // is unfinished and the dropped piece is not facing UP; a piece left sideways calls
        // TryGuideRotate at the op bar's guide position.
        if (GlobalDef.LockOrent || GuideUtil.guideRotateOnce) { return; }

        if (piece._curOrient != ORIENT.UP) {
            GuideUtil.TryGuideRotate(UIPlayOpBar.objGuidePos);
        }
    }

    private void OnShowGuide(object obj)
    {
        // The sender must implement IGuideTgt, which gives both the guide step and the object to
        // point at; any other payload is dropped.
        IGuideTgt tgt = obj as IGuideTgt;
        if (tgt == null) { return; }

        WindowManager.Open(WindowId.FULL_GUIDE, tgt.guideType, tgt.objGuidePos);
    }

    private void OnCloseGuide(object obj)
    {
        // The payload is cast straight to GUIDE_TYPE, so senders must pass that enum; NONE closes
        // the window without checking the current step.
        GUIDE_TYPE gType = (GUIDE_TYPE)obj;
        switch (gType)
        {
            case GUIDE_TYPE.NONE:
                WindowManager.Close(WindowId.FULL_GUIDE, false);
                break;

            case GUIDE_TYPE.FREE_PACK_CLICK:
                // Each click step closes the window only when the open guide matches that step,
                // and it stores a done flag under its own PlayerPrefs key; a close request for a
                // different step leaves the current guide up.
                FullGuideWindow win = WindowManager.GetWindow(WindowId.FULL_GUIDE) as FullGuideWindow;
                if (win != null && win.guideType == gType) {
                    PlayerPrefs.SetInt("guide_pack_click", 1);
                    WindowManager.Close(WindowId.FULL_GUIDE, false);
                }
                break;
            case GUIDE_TYPE.PICTURE_CLICK:
                win = WindowManager.GetWindow(WindowId.FULL_GUIDE) as FullGuideWindow;
                if (win != null && win.guideType == gType) {
                    PlayerPrefs.SetInt("guide_picture_click", 1);
                    WindowManager.Close(WindowId.FULL_GUIDE, false);
                }
                break;
            case GUIDE_TYPE.START_JIGSAW_CLICK:
                win = WindowManager.GetWindow(WindowId.FULL_GUIDE) as FullGuideWindow;
                if (win != null && win.guideType == gType) {
                    PlayerPrefs.SetInt("guide_start_click", 1);
                    WindowManager.Close(WindowId.FULL_GUIDE, false);
                }
                break;
            // Drag and rotate close on a match but store no PlayerPrefs flag here.
            case GUIDE_TYPE.DRAG:
            case GUIDE_TYPE.ROTATE:
                win = WindowManager.GetWindow(WindowId.FULL_GUIDE) as FullGuideWindow;
                if (win != null && win.guideType == gType) {
                    WindowManager.Close(WindowId.FULL_GUIDE, false);
                }
                break;
        }
    }
}
