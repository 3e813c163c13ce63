/*
 * Shapes one jigsaw piece quad. uv maps into the whole stage picture at the piece's offset, and
 * uv2 maps into the piece's sprite in the mask atlas. Vertex colours pick one of two mask tints
 * and carry the fade alpha. Init must follow Awake, since it writes into the mesh fetched there,
 * and the Alpha setter only changes the vertex colour alpha.
 */
using UnityEngine;

public class PieceTailor : MonoBehaviour {
    private int _idx;
    private Mesh _mesh;
    private static Color32 COL_MASK1 = new Color32(255, 0, 255, 255);
    private static Color32 COL_MASK2 = new Color32(0, 255, 255, 255);
    private static Color32[] ARR_COL_MASK1 = new Color32[] { COL_MASK1, COL_MASK1, COL_MASK1, COL_MASK1 };
    private static Color32[] ARR_COL_MASK2 = new Color32[] { COL_MASK2, COL_MASK2, COL_MASK2, COL_MASK2 };

    private Color32 _colAlpha;
    private Color32[] _arrAlpha;
    private float _alpha = 1;

    // Use this for initialization
    private void Awake() {
        // MeshFilter.mesh gives this object its own mesh copy, which OnDestroy must destroy.
        _mesh = GetComponent<MeshFilter>().mesh;
    }

    private void OnDestroy() {
        Destroy(_mesh);
        _mesh = null;
    }

    public void Init(int idx) {
        _idx = idx;
        TailPiece();
    }

    public float Alpha {
        get {
            return _alpha;
        }
        set {
            // Unchanged values skip rebuilding and uploading the colour array.
            if (_alpha == value) {
                return;
            }
            _alpha = value;
            UpdateAlpha();
        }
    }

    private void TailPiece() {
        TexPool texPool = TexPool.inst;
        Sprite spPiece = texPool.arrJigsawTex[_idx];
        Rect spriteRect = spPiece.textureRect;
        Vector2 podPos = JigsawUtil.CalPieceOffset(_idx);
        // Piece size as a fraction of the stage texture; with podPos it spans the piece's part of
        // the full picture.
        float w = 1f * spriteRect.width / GlobalDef.stageTexSize.x;
        float h = 1f * spriteRect.height / GlobalDef.stageTexSize.y;
        Vector2[] uv1 = new Vector2[4];
        // Corners are written in the quad's vertex order: index 0 lower-left, 2 lower-right, 3
        // upper-left, 1 upper-right.
        uv1[0] = new Vector2(podPos.x, podPos.y);
        uv1[2] = new Vector2(podPos.x + w, podPos.y);
        uv1[3] = new Vector2(podPos.x, podPos.y + h);
        uv1[1] = new Vector2(podPos.x + w, podPos.y + h);
        _mesh.uv = uv1;

        // Normalizes the sprite rect to atlas UVs. Example: x 256 and width 128 in a 1024 atlas
        // give spX 0.25 and spW 0.125.
        float spW = 1f * spriteRect.width / spPiece.texture.width;
        float spH = 1f * spriteRect.height / spPiece.texture.height;
        float spX = 1f * spriteRect.x / spPiece.texture.width;
        float spY = 1f * spriteRect.y / spPiece.texture.height;
        Vector2[] uv2 = new Vector2[4];
        uv2[0] = new Vector2(spX, spY);
        uv2[2] = new Vector2(spX + spW, spY);
        uv2[3] = new Vector2(spX, spY + spH);
        uv2[1] = new Vector2(spX + spW, spY + spH);
        _mesh.uv2 = uv2;

        // The tint is also kept in _colAlpha so later alpha changes keep the same mask colour.
        if (texPool.MaskInFirst(spPiece.name)) {
            _colAlpha = COL_MASK1;
            _mesh.colors32 = ARR_COL_MASK1;
        } else {
            _colAlpha = COL_MASK2;
            _mesh.colors32 = ARR_COL_MASK2;
        }
        // 0.01 converts sprite pixels to world units at 100 pixels per unit.
        transform.localScale = new Vector3(spriteRect.width * 0.01f, spriteRect.height * 0.01f);

        Vector3 podPos3 = JigsawModel.inst.curCfg.arrPivotOffset[_idx];
        transform.localPosition = podPos3;

        MeshRenderer mr = GetComponent<MeshRenderer>();
        mr.sharedMaterial = texPool.PieceMatTmp(_idx);
    }

    private void UpdateAlpha() {
        // The byte cast truncates: alpha 0.5 gives 127.
        _colAlpha.a = (byte)(255f * _alpha);
        if (_arrAlpha == null) {
            _arrAlpha = new Color32[] { _colAlpha, _colAlpha, _colAlpha, _colAlpha };
        } else {
            _arrAlpha[0] = _arrAlpha[1] = _arrAlpha[2] = _arrAlpha[3] = _colAlpha;
        }
        _mesh.colors32 = _arrAlpha;
    }

}
