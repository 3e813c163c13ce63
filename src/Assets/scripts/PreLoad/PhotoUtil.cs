/*
 * Texture helpers for the jigsaw pictures. They clone a texture or a rectangle of it, crop by
 * normalized coordinates and brighten a border frame. MixPhoto2Jigsaw tints a photo through the
 * piece masks into a copy of the mask atlas. Blit2Tex renders through a material and reads back a
 * sub-rectangle. Pixel edits are written to the GPU only where Apply is called, which DrawBorder,
 * MixPhoto2Jigsaw and the cloning methods do themselves.
 */
using UnityEngine;

public class PhotoUtil {

    private const int STAND_BORDER_SIZE = 20;

    private static Texture2D CloneTex(Texture2D tgt) {
        Texture2D cloned = new Texture2D(tgt.width, tgt.height, TextureFormat.RGBA32, false);
        cloned.SetPixels(tgt.GetPixels());
        cloned.Apply();
        return cloned;
    }

    public static Texture2D CloneTex(Texture2D tgt, RectInt rect) {
        Texture2D cloned = new Texture2D(rect.width, rect.height, tgt.format, false);
        Color[] cols = tgt.GetPixels(rect.x, rect.y, rect.width, rect.height);
        cloned.SetPixels(cols);
        cloned.Apply();
        return cloned;
    }

    /// <summary>
    /// rectSub is in 0..1 units of the source size; position floors and size ceils. Example:
    /// 1000x500 with (0.1, 0.2, 0.5, 0.5) gives (100, 100, 500, 250).
    /// </summary>
    public static Texture2D GenSubTex(Texture2D texRaw, Rect rectSub) {
        RectInt rectClone = new RectInt(Mathf.FloorToInt(texRaw.width * rectSub.x),
                                        Mathf.FloorToInt(texRaw.height * rectSub.y),
                                        Mathf.CeilToInt(texRaw.width * rectSub.width),
                                        Mathf.CeilToInt(texRaw.height * rectSub.height));
        return CloneTex(texRaw, rectClone);
    }

    public static void DrawBorder(Texture2D tex, int line = STAND_BORDER_SIZE) {
        Color colorAdd = new Color(0.2f, 0.2f, 0.2f, 1);
        RectInt rect = new RectInt(0, 0, tex.width, line);
        AddColor(tex, rect, colorAdd);
        rect.y = tex.height - line;
        AddColor(tex, rect, colorAdd);

        rect.y = line;
        rect.width = line;
        rect.height = tex.height - 2 * line;
        AddColor(tex, rect, colorAdd);
        rect.x = tex.width - line;
        AddColor(tex, rect, colorAdd);

        tex.Apply();
    }

    /// <summary>
    /// Scales 20 pixels per 2000 of width with integer division: 1000 gives 10, 50 gives 0, which
    /// the clamp raises to 1.
    /// </summary>
    public static int CalBorderSize(int texW) {
        return Mathf.Max(1, STAND_BORDER_SIZE * texW / 2000);
    }

    /// <summary>
    /// All pieces are read from the atlas of pieces[0]; each sprite name must be "mask" followed by
    /// its index, or int.Parse throws.
    /// </summary>
    public static Texture2D MixPhoto2Jigsaw(Sprite[] pieces, Texture2D photo) {
        Texture2D result = CloneTex(pieces[0].texture);
        int idx;
        foreach (Sprite piece in pieces) {
            idx = int.Parse(piece.name.Replace("mask", string.Empty));
            MixPixes(piece.textureRect, JigsawUtil.CalPieceOffsetInPix(idx), photo, result);
        }
        result.Apply();
        return result;
    }

    /// <summary>
    /// For each non-transparent mask pixel, the mask's green minus blue is added as a grey shade to
    /// the photo pixel, and the mask alpha is kept. Example: g 0.6 and b 0.4 add +0.2; g below b
    /// darkens. Both arrays share the piece's width and height, so indices line up.
    /// </summary>
    private static void MixPixes(Rect rectPiece, Vector2Int offset, Texture2D photo, Texture2D pieces) {
        offset = FixOffset(offset, rectPiece);

        Color[] c1 = photo.GetPixels(offset.x, offset.y, (int)rectPiece.width, (int)rectPiece.height);
        Color[] c2 = pieces.GetPixels((int)rectPiece.x, (int)rectPiece.y, (int)rectPiece.width, (int)rectPiece.height);

        Color colorH = Color.clear;
        for (int i = 0; i < c1.Length; i++) {
            if (c2[i].a == 0) {
                continue;
            }
            colorH.r = colorH.g = colorH.b = c2[i].g - c2[i].b;
            colorH.a = c2[i].a;
            c2[i] = c1[i] + colorH;
            c2[i].a = colorH.a;
        }
        pieces.SetPixels((int)rectPiece.x, (int)rectPiece.y, (int)rectPiece.width, (int)rectPiece.height, c2);
    }

    /// <summary>
    /// Alpha gets the delta too; changes stay on the CPU copy until the caller applies them.
    /// </summary>
    private static void AddColor(Texture2D tex, RectInt rect, Color delta) {
        Color[] arrC = tex.GetPixels(rect.x, rect.y, rect.width, rect.height);
        for (int i = 0; i < arrC.Length; i++) {
            arrC[i] += delta;
        }
        tex.SetPixels(rect.x, rect.y, rect.width, rect.height, arrC);
    }

    /// <summary>
    /// Pulls the offset back so the read stays inside the illuW by illuH picture; an offset near
    /// the right edge is moved left by the overflow.
    /// </summary>
    private static Vector2Int FixOffset(Vector2Int offset, Rect rectPiece) {
        if (offset.x + rectPiece.width > GlobalDef.illuW) {
            offset.x = (int)(GlobalDef.illuW - rectPiece.width);
        }
        if (offset.y + rectPiece.height > GlobalDef.illuH) {
            offset.y = (int)(GlobalDef.illuH - rectPiece.height);
        }
        return offset;
    }

    /// <summary>
    /// ReadPixels copies from the active render texture, so rendT is made active only for the read
    /// and the previous target is restored before rendT is destroyed.
    /// </summary>
    public static Texture2D Blit2Tex(Texture2D texSource, Material mat, Vector2 sizeBuffer, Rect rectSub) {
        RenderTexture rendT = new RenderTexture((int)sizeBuffer.x, (int)sizeBuffer.y, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
        Graphics.Blit(texSource, rendT, mat);
        RenderTexture oldActive = RenderTexture.active;
        RenderTexture.active = rendT;
        Texture2D result = new Texture2D((int)rectSub.width, (int)rectSub.height, texSource.format, false);
        result.ReadPixels(rectSub, 0, 0, false);
        result.Apply();
        RenderTexture.active = oldActive;
        UnityEngine.Object.Destroy(rendT);
        return result;
    }
}
