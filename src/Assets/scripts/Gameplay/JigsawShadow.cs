/*
 * Draws a piece's drop shadow as a textured quad. InitShadow maps the piece's sprite region from
 * TexPool onto the mesh UVs and tints the vertices by mask group. It then sizes the quad to the
 * sprite, places it at the piece's pivot offset and hides it. CastShadow shows it shifted down and
 * right, or restores it and hides it.
 */
using UnityEngine;

public class JigsawShadow : MonoBehaviour
{
    private Vector3 _localPivot;
    private bool _castShadow;
    private Mesh _mesh;
    private MeshRenderer _render;
    private float _zScale;

    private void Awake()
    {
        _render = GetComponent<MeshRenderer>();
        // MeshFilter.mesh gives this object its own mesh instance, which OnDestroy destroys.
        _mesh = GetComponent<MeshFilter>().mesh;
    }

    private void OnDestroy()
    {
        Destroy(_mesh);
        _mesh = null;
        _render = null;
    }

    private static Color32 COL_MASK1 = new Color32(255, 0, 0, 180);
    private static Color32 COL_MASK2 = new Color32(0, 255, 0, 180);
    private static Color32[] ARR_COL_MASK1 = {COL_MASK1,COL_MASK1,
        COL_MASK1,COL_MASK1};
    private static Color32[] ARR_COL_MASK2 = {COL_MASK2,COL_MASK2,
        COL_MASK2,COL_MASK2};
    
    public void InitShadow(int idx)
    {
        TexPool pool_tex = TexPool.inst;
        Sprite texCur = pool_tex.arrJigsawTex[idx];
        Rect texRect = texCur.textureRect;
        // Sprite region converted to 0–1 UVs in its texture; e.g., a 128-pixel-wide rect at x 256
        // in a 1024-wide texture gives x 0.25 and width 0.125.
        float widthGrid = 1f * texRect.width / texCur.texture.width;
        float heightGrid = 1f * texRect.height / texCur.texture.height;
        float x = 1f * texRect.x / texCur.texture.width;
        float y = 1f * texRect.y / texCur.texture.height;
        // UVs go in vertex order bottom-left, top-right, bottom-right, top-left, and the same set
        // fills uv2.
        Vector2[] uv = new Vector2[4];
        uv[0] = new Vector2(x, y);
        uv[2] = new Vector2(x + widthGrid, y);
        uv[3] = new Vector2(x, y + heightGrid);
        uv[1] = new Vector2(x + widthGrid, y + heightGrid);
        _mesh.uv = uv;
        _mesh.uv2 = uv;
        // One of two vertex colours is chosen by mask group, four entries for the four vertices.
        if (pool_tex.MaskInFirst(texCur.name)) {
            _mesh.colors32 = ARR_COL_MASK1;
        }
        else {
            _mesh.colors32 = ARR_COL_MASK2;
        }
        // 0.01 per pixel, so 100 pixels make one world unit.
        transform.localScale = new Vector3(texRect.width * 0.01f, texRect.height * 0.01f);
        _render.sharedMaterial = TexPool.inst.PieceMatTmp(idx);

        //设置位置
        Vector3 arrPivotOffset = JigsawModel.inst.curCfg.arrPivotOffset[idx];
        _localPivot = transform.localPosition;
        _localPivot.Set(arrPivotOffset.x, arrPivotOffset.y, 0.0000001f);
        transform.localPosition = _localPivot;
        gameObject.SetActive(false);
    }

    public void CastShadow(bool cast)
    {
        // Repeated calls with the same value do nothing, so the offset is never applied twice.
        if(cast == _castShadow){return;}
        _castShadow = cast;
        if (cast) {
            gameObject.SetActive(true);
            var pos = transform.position;
            pos.Set(pos.x + 0.1f, pos.y - 0.1f, pos.z);
            transform.position = pos;
        }
        else {
            // Hiding restores the stored pivot, undoing the offset.
            transform.localPosition = _localPivot;
            gameObject.SetActive(false);
        }
    }
}
