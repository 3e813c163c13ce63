/*
 * Sizes a 210 by 200 UI slot and animates its width with DOTween. FadeIn grows the width from 0,
 * and FadeOut shrinks it to 0 and then destroys the object. FlyIn slides the first child in from x
 * = 20, with timing staggered by index.
 */
using DG.Tweening;
using UnityEngine;

public class PieceItemHolder : MonoBehaviour
{
    public const float STAND_W = 210;
    public const float STAND_H = 200;
    private Vector2 _size = new Vector2(STAND_W, STAND_H);
    private RectTransform _rt;
    private Tween _twFade;

    private void Awake()
    {
        _rt = GetComponent<RectTransform>();
        _rt.sizeDelta = _size;
    }

    private void OnDestroy()
    {
        // Stops the most recent fade tween so its setter no longer writes to the destroyed
        // RectTransform.
        if (_twFade != null)
            _twFade.Kill();
        _rt = null;
    }

    public void FadeIn()
    {
        _size.x = 0;
        _rt.sizeDelta = _size;
        _twFade = DOTween.To(() => { return _size.x; }, (float value) =>
        {
            _size.x = value;
            _rt.sizeDelta = _size;
        }, STAND_W, 0.2f).SetEase(Ease.Linear);
    }

    public void FadeOut()
    {
        _size.x = STAND_W;
        _rt.sizeDelta = _size;
        _twFade = DOTween.To(() => { return _size.x; }, (float value) =>
        {
            _size.x = value;
            _rt.sizeDelta = _size;
        }, 0, 0.2f).SetEase(Ease.Linear).OnComplete(OnFadeOutDestory);
    }

    public void FlyIn(int idx)
    {
        Transform trans = transform.GetChild(0);
        trans.localPosition = new Vector3(20, 0, -1);
        // Higher indices start later and move faster: idx 2 waits 0.2 s and then moves for 0.5 s.
        trans.DOLocalMoveX(0, 0.6f - idx * 0.05f, false).SetEase(Ease.Linear).SetDelay(idx * 0.1f);
    }

    private void OnFadeOutDestory()
    {
        GameObject.Destroy(this.gameObject);
    }
}
