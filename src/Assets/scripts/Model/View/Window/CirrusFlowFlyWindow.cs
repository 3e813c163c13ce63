/*
 * Plays a one-shot, non-touchable full-screen fly animation from a given global point toward the
 * roulette entry. The final flag picks one of two transitions, and the final one also plays a
 * sound. OnInit sets the start and end positions before OnShown plays the transition. A fixed 1.75
 * s timer then closes the window and sends GAME_FLOWER_SHOW_SPIN. Dispose removes that timer so it
 * cannot fire after disposal.
 */
using FairyGUI;

using UI.GamePlay;

using UnityEngine;

public class CirrusFlowFlyWindow : WindowExtend
{
    private UICirrusFlowerFlyFrame _frmFly;

    private Vector2                       _posBegin;

    private bool                          _final;

    public CirrusFlowFlyWindow( Vector2 posBegin, bool final)
    {
        useModal = false;
        _posBegin = posBegin;
        modalAlpha = 0;
        _final = final;
        fitType = FitScreen.FullScreen;
        touchable = false;
    }

    public override void Dispose()
    {
        Timers.inst.Remove( OnFlyEnd );
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmFly = base.contentPane as UICirrusFlowerFlyFrame;

        AdaptPos();
    }

    protected override void OnShown()
    {
        base.OnShown();
        if( !_final )
        {
            _frmFly.tlFly2Show.Play();  
        }
        else
        {
            _frmFly.tlFly3Show.Play();
            SoundCache.Play(SoundCache.fly3);
        }

        // The 1.75 s delay is fixed and is not read from the transition's length.
        Timers.inst.Add(1.75f, 1, OnFlyEnd);
    }

    private void OnFlyEnd( object param)
    {
        Close();

        Message.Send( MsgType.GAME_FLOWER_SHOW_SPIN, null );
    }

    private void AdaptPos()
    {
            // Converts the point to window-local space and shifts it 45 on each axis. For example,
            // a local point of (300,500) becomes (255,455).
            _posBegin = GlobalToLocal(_posBegin);
            _posBegin.x -= 45f;
            _posBegin.y -= 45f;
            _frmFly.imgFlow.xy = _posBegin;

            Transition flyShow = !_final ? _frmFly.tlFly2Show : _frmFly.tlFly3Show;
            flyShow.SetValue("beginPos", _posBegin.x, _posBegin.y);
        
            // If no roulette entry exists, endPos keeps the value authored in the transition.
            if( UIRouletteEnterCom.inst != null)
            {
                Vector2 end = UIRouletteEnterCom.inst.posGlobal();
                end = GlobalToLocal(end);
                flyShow.SetValue("endPos", end.x, end.y);
            }
    }
}
