/*
 * Manages the scrolling list of piece holders at the bottom of the screen. It sizes the canvas to
 * the camera's width, fills the list with one holder per pooled piece in shuffled order, and flies
 * the first five in. Each frame it freezes scrolling while a piece is held and watches whether
 * that piece crosses the list's world rect. A piece that leaves is moved to the stage, and one
 * that enters gets a new holder at the matching slot.
 */
using System.Collections.Generic;
using UI.GamePlay;
using UnityEngine;

public class JigsawPieceList : MonoBehaviour
{
    public GameObject PieceList;
    public Canvas CvsRoot;
    
    private PieceScrollRect _scroller;

    private GameObject _pieceHolder;
    private List<GameObject> _lstPieceHolders;
    private Rect _curRect;

    void Start()
    {
        Init();
    }

    private bool _scrollable = true;
    /// <summary>
    /// Scrolling changes only on a transition; it is off whenever JigsawFinger holds a piece, so a
    /// drag does not scroll the list.
    /// </summary>
    void Update()
    {
        if (JigsawFinger.piece != null) {
            if (_scrollable) {
                _scrollable = false;
                _scroller.enabled = _scrollable;
            }
        }
        else {
            if (!_scrollable) {
                _scrollable = true;
                _scroller.enabled = _scrollable;
            }
        }
        DetectPieceState();
    }

    private void Init()
    {
        InitPos();
        _pieceHolder = Resources.Load<GameObject>("Prefabs/UIPieceItemHolder");
        _lstPieceHolders = new List<GameObject>();
        var pool = JigsawPool.inst;
        for (int i = 0; i < pool.arrPiece.Length; i++) {
            _lstPieceHolders.Add(Instantiate(_pieceHolder));
            _lstPieceHolders[i].transform.SetParent(PieceList.transform);
            // Random.Range on ints excludes the upper bound, so each new holder goes before one of
            // the earlier ones (the first stays at 0), shuffling the order.
            _lstPieceHolders[i].transform.SetSiblingIndex(Random.Range(0, i));
        }
        
        FadeIn();
    }

    private void FadeIn()
    {
        for (int i = 0; i < 5; i++) {
            PieceList.transform.GetChild(i).GetComponent<PieceItemHolder>().FlyIn(i);
        }
    }
    
    /// <summary>
    /// Origin is the bottom-left world corner and size is 1% of the rect size; e.g., a rect 200
    /// units high gives a world rect 2 units high.
    /// </summary>
    private Rect GetWorldRect(RectTransform rt)
    {
        Vector2 padding = new Vector2(0.01f, 0.01f);
        Vector3[] corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        var ltPos = corners[0];
        var size = new Vector2(padding.x * rt.rect.size.x, padding.y * rt.rect.size.y);

        return new Rect((Vector2)ltPos, size);
    }

    private void DetectPieceState()
    {
        if(JigsawFinger.piece == null){return;}
        if (JigsawFinger.piece.InList) {
            if(!_curRect.Contains(JigsawFinger.piece.transform.position)){
                OnPieceOut(JigsawFinger.piece);
            }
        }
        else {
            if (_curRect.Contains(JigsawFinger.piece.transform.position)) {
                OnPieceIn(JigsawFinger.piece);
            }
        }
    }

    private void OnPieceOut(JigsawPiece piece)
    {
        CLog.Log("Yea! OnPieceOut");
        piece.GetComponentInParent<PieceItemHolder>().FadeOut();
        _lstPieceHolders.Remove(piece.transform.parent.gameObject);
        piece.Add2Stage();
    }

    private void OnPieceIn(JigsawPiece piece)
    {
        CLog.Log("OHo! OnPieceIn");
        var idx = PiecePos2Idx(piece.transform.position);                
        var holder = Instantiate(_pieceHolder).GetComponent<PieceItemHolder>();
        _lstPieceHolders.Add(holder.gameObject);
        holder.transform.SetParent(PieceList.transform);
        holder.transform.SetSiblingIndex(idx);
        holder.FadeIn();
    }

    private int PiecePos2Idx(Vector2 pos)
    {
        return -1;
    }

    /// <summary>
    /// Slot from x in the scroll content's local space; e.g., x = 250 with STAND_W 100 gives
    /// Math.Round(2.5) = 2, since halves round to even.
    /// </summary>
    private int PiecePos2Idx(Vector3 worldPos)
    {
        Vector2 localPos = _scroller.content.transform.InverseTransformPoint(worldPos);
        return (int)System.Math.Round(localPos.x / PieceItemHolder.STAND_W);
    }

    private void InitPos()
    {
        var tsSelf = CvsRoot.GetComponentInParent<RectTransform>();
        // Visible world width of the orthographic camera; e.g., size 5 and aspect 0.5625 give
        // 5.625, a 562.5-wide sizeDelta, and the canvas sits at y = -orthographicSize.
        var sizewAdapt = Camera.main.orthographicSize * Camera.main.aspect * 2;
        tsSelf.sizeDelta = new Vector2(sizewAdapt * 100, 200);
        tsSelf.position = new Vector3(0, -Camera.main.orthographicSize);
        _curRect = GetWorldRect(GetComponent<RectTransform>());
        _scroller = GetComponent<PieceScrollRect>();
    }
}
