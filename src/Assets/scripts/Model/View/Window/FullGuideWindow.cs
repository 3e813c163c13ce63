/*
 * A non-modal full-screen overlay that marks a target object for a tutorial step. On show, DRAG
 * and ROTATE get a piece-operation hint and every other type gets a tip bubble. Each is placed at
 * the target's position converted into this window's coordinates. A stage-wide touch listener,
 * added in OnInit and removed in Dispose, finishes the pack guide on any touch for
 * FREE_PACK_CLICK. For that type the window is also moved directly above the Main window in GRoot.
 */
using FairyGUI;
using UI.Lobby;
using UnityEngine;

public class FullGuideWindow : WindowExtend
{
    UIFullGuideFrame _frmGuide;
    UIGuidePopCom _comGuideBubble;
    UIGuidePieceOp _comGuidePiece;
    GUIDE_TYPE _type;
    GObject _objGuidePos;
    public FullGuideWindow(GUIDE_TYPE type,GObject objGuidePos)
    {
        useModal = false;
        fitType = FitScreen.FullScreen;
        _type = type;
        _objGuidePos = objGuidePos;
        closeWhenClickModal = false;
    }

    public override void Dispose()
    {
        GRoot.inst.root.onTouchBegin.Remove(OnStageTouched);
        base.Dispose();
    }

    public GUIDE_TYPE guideType { get { return _type; } }

    protected override void OnInit()
    {
        base.OnInit();
        _frmGuide = contentPane as UIFullGuideFrame;

        InitView();
        InitControl();
    }

    protected override void OnShown()
    {
        base.OnShown();
        if (_type == GUIDE_TYPE.DRAG || _type == GUIDE_TYPE.ROTATE)
        {
            ShowPieceOp();
        }
        else
        {
             ShowGuideBubble();
        }
        StayClose2TargetWindow();
    }

    void InitView()
    {
        // The second argument true also disposes gpPioneer rather than only detaching it.
        _frmGuide.RemoveChild(_frmGuide.gpPioneer,true);
    }

    void InitControl()
    {
        GRoot.inst.root.onTouchBegin.Add(OnStageTouched);
    }

    void OnStageTouched(EventContext context)
    {
        if (_type == GUIDE_TYPE.FREE_PACK_CLICK)
        {
            GuideUtil.FinishPackGuide();
        }
    }

    void ShowGuideBubble()
    {
        _comGuideBubble = UIGuidePopCom.CreateInstance();
        // The direction is 1 for START_JIGSAW_CLICK and 0 for every other bubble type.
        _comGuideBubble.SetDirection(_type == GUIDE_TYPE.START_JIGSAW_CLICK ? 1 : 0);
        this.AddChild(_comGuideBubble);       
        var pos = PosBubble2Local();
        _comGuideBubble.ShowTips(pos.x, pos.y, GuideUtil.Type2Tips(_type));
    }

    void ShowPieceOp()
    {
        _comGuidePiece = UIGuidePieceOp.CreateInstance();
        // Only DRAG and ROTATE reach this method, so true selects DRAG and false selects ROTATE.
        _comGuidePiece.SetType(_type == GUIDE_TYPE.DRAG);
        this.AddChild(_comGuidePiece);
        var pos = PosBubble2Local();
        _comGuidePiece.ShowTips(pos.x, pos.y);
    }

    Vector2 PosBubble2Local()
    {
        // With no target or no parent, the hint is placed at (0, 0) in this window.
        if (_objGuidePos == null || _objGuidePos.parent == null)
            return Vector2.zero;
        // xy is in the parent's coordinates, so it is converted to global through the parent and
        // then into this window's local space.
        var globalPos = _objGuidePos.parent.LocalToGlobal(_objGuidePos.xy);
        return GlobalToLocal(globalPos);
    }

    void StayClose2TargetWindow()
    {
        if (_type == GUIDE_TYPE.FREE_PACK_CLICK)
        {
            Window win = WindowManager.GetWindow(WindowId.Main);
            if (win == null)
                return;
            int targetIndex = GRoot.inst.GetChildIndex(win);
            // This places the guide at the child index just after Main, so it sits directly above
            // Main in GRoot's order.
            GRoot.inst.SetChildIndex(this, targetIndex + 1);
        }
    }
}
