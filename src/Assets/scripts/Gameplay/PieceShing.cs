/*
 * Flashes a jigsaw piece sprite by tweening a _Brightness shader value through a
 * MaterialPropertyBlock on its renderer. InitShing must run first, because it sets the renderer,
 * sprite and position from the piece index. Shing rises to 3.6 and falls back over 1.4 s, then
 * hides this object. FinalShing shows the object, peaks at 4.6 over 0.3 s, then hides the parent.
 */
using DG.Tweening;
using UnityEngine;

public class PieceShing : MonoBehaviour
{
    /// <summary>
    /// True from the start of a Shing until ShingEnd, so a second call during a flash is ignored.
    /// </summary>
    private bool _isShing;

    private MaterialPropertyBlock _curBlock;

    private Vector2 _helper = Vector2.zero;
    
    private float _brightness;

    private SpriteRenderer _curRender = null;

     

    public void InitShing(int idx)
    {
        _curRender = GetComponent<SpriteRenderer>();
        _curRender.sprite = TexPool.inst.arrJigsawTex[idx];
        Vector3 pos = JigsawModel.inst.curCfg.arrPivotOffset[idx];
        Vector3 mPos = this.transform.localPosition;
        mPos.Set(pos.x, pos.y, -1);
        this.transform.localPosition = mPos;
    }

    public void Shing()
    {
        if (_isShing) {
            return;
        }
        if (_curBlock == null)
        {
            _curBlock = new MaterialPropertyBlock();
        }
        // Reading the current block first keeps the renderer's other per-renderer properties
        // through SetPropertyBlock, and writing a block avoids creating a material instance.
        _curRender.GetPropertyBlock(_curBlock);
        _brightness = 0.0f;
        DOTween.To(() => { return _brightness; },(float value) =>
        {
            _brightness = value;
            _curBlock.SetFloat("_Brightness", _brightness);
            _curRender.SetPropertyBlock(_curBlock);
        }, 3.6f, 0.3f).SetEase(Ease.OutQuad).OnComplete(()=> {
            DOTween.To(() => { return _brightness; }, (float value) =>
            {
                _brightness = value;
                _curBlock.SetFloat("_Brightness", _brightness);
                _curRender.SetPropertyBlock(_curBlock);
            }, 0.0f, 1.1f).SetEase(Ease.InQuad).OnComplete(ShingEnd);
        });
        _isShing = true;
    }

    private void ShingEnd()
    {
        _isShing = false;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs whatever the value of _isShing and leaves that flag unchanged.
    /// </summary>
    public void FinalShing()
    {
        if (_curBlock == null)
        {
            _curBlock = new MaterialPropertyBlock();
        }
        _curRender.GetPropertyBlock(_curBlock);
        this.gameObject.SetActive(true);
        _brightness = 0;
        DOTween.To(() => { return _brightness; }, (float value) =>
        {
            _brightness = value;
            _curBlock.SetFloat("_Brightness", _brightness);
            _curRender.SetPropertyBlock(_curBlock);
        }, 4.6f, 0.15f).SetEase(Ease.OutQuad).OnComplete(()=> {
            DOTween.To(() => { return _brightness; }, (float value) =>
            {
                _brightness = value;
                _curBlock.SetFloat("_Brightness", _brightness);
                _curRender.SetPropertyBlock(_curBlock);
            }, 0.0f, 0.15f).SetEase(Ease.InQuad).OnComplete(OnFinalShingEnd);
        });
    }

    private void OnFinalShingEnd()
    {
        this.transform.parent.gameObject.SetActive(false);
    }
}
