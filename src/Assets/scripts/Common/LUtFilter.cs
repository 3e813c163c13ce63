/*
 * Applies colour lookup-table filters, either through pooled materials or by a per-pixel CPU
 * lookup. The lookup textures come from one asset bundle that AsyncInitResource loads once into a
 * static field. PopMat reuses or clones a material, and AsymbleMat then binds the texture chosen
 * by LUT_TYPE; PushMat returns materials for reuse. Before the bundle has loaded, PopMat returns a
 * material that keeps its existing property values.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class LUtFilter
{
    static Material _matTmp = null;
    static AssetBundle _abLUt = null;
    
    /// <summary>
    /// Indexed by (int)LUT_TYPE, so enum values must fall in 0..6; each entry is also the asset
    /// name loaded from the bundle.
    /// </summary>
    static readonly string[] LUtNames = new string[]{"Normal", "Contrail 35", "Cubicle 99","Paladin 1875","Teigen 28","Vireo 37","Zeke 39"};

    static List<Material> _lstMatReuse = new List<Material>();

    static void InitMatTmp()
    {
        if(_matTmp == null)
        {
            _matTmp = Resources.Load<Material>("Material/LUtFilterMatTmp");
        }
    }

    //弹出mat
    public static Material PopMat(LUT_TYPE type)
    {
        Material mat = null;
        if(_lstMatReuse.Count < 1)
        {
            InitMatTmp();
            mat = new Material(_matTmp);
        }
        else
        {
            mat = _lstMatReuse[0];
            _lstMatReuse.Remove(mat);
        }
        AsymbleMat(mat, type);
        return mat;
    }

    //回收mat
    public static void PushMat(Material mat)
    {
        if(mat == null)
        {
            return;
        }
        // A material pushed twice would otherwise be handed to two callers.
        int idx = _lstMatReuse.IndexOf(mat);
        if(idx != -1)
        {
            return;
        }
        _lstMatReuse.Add(mat);
    }

    static void AsymbleMat(Material mat, LUT_TYPE type)
    {
        if(_abLUt == null)
        {
            return;
        }
        if(type != LUT_TYPE.None)
        {
            string name = LUtNames[(int)type];
            Texture tex = _abLUt.LoadAsset<Texture2D>(name);
            mat.SetTexture("_LUtTex", tex);
            mat.SetFloat("_Intensity", 1f);
        }
        else
        {
            mat.SetTexture("_LUtTex", null);
            mat.SetFloat("_Intensity", 0f);
        }
        mat.SetFloat("_FlipIdx", 0f);
    }

    public static void AsyncInitResource(DelegateDef.calleeBool2Void calleeComplete)
    {
        //全局资源,初始化一次就缓存在静态变量里
        if(_abLUt != null)
        {
            calleeComplete(true);
            return;
        }
        // On a null bundle _abLUt stays null, so the next call fetches again.
        JigsawAssetUtil.FetchABFromLocal("Bundle/lut",(AssetBundle abLUt)=>{
            if(abLUt == null)
            {
                calleeComplete(false);
                return;
            }
            _abLUt = abLUt;
            calleeComplete(true);
        },true);
    }

    public static string FetchFilterName(LUT_TYPE type)
    {
        string name = LUtNames[(int)type];
        // 'Paladin 1875' gives 'Paladin'; 'Normal' has no space and is returned whole.
        int idx = name.IndexOf(" ");
        if(idx == -1)
        {
            return name;
        }
        return name.Substring(0, idx);
    }

    public static Color LUtColorMix(Color col, Texture2D txLUt, float intensity = 1.0f)
    {
        // Blue picks one of 32 slices laid out 8 per row. For b = 0.5, tmpOne = 15.5; floor 15
        // gives tile x 7, y 1, and ceil 16 gives tile x 0, y 2.
        float tmpOne = col.b * 31f;
        Vector2Int idxOne = Vector2Int.zero;
        idxOne.y = Mathf.FloorToInt(Mathf.FloorToInt(tmpOne) / 8f);
        idxOne.x = Mathf.FloorToInt(tmpOne) - idxOne.y * 8;
        Vector2Int idxTwo = Vector2Int.zero;
        idxTwo.y = Mathf.FloorToInt(Mathf.CeilToInt(tmpOne) / 8f);
        idxTwo.x = Mathf.CeilToInt(tmpOne) - idxTwo.y * 8;
        Vector2 uvOne;
        uvOne.x = idxOne.x * 0.125f + 0.001953125f + 0.12109375f * col.r;
        // Flipped because Unity's texture v runs upward from the bottom.
        uvOne.y = 1f - (idxOne.y * 0.25f + 0.00390625f + 0.2421875f * col.g);
        Vector2 uvTwo;
        uvTwo.x = idxTwo.x * 0.125f + 0.001953125f + 0.12109375f * col.r;
        uvTwo.y = 1f - (idxTwo.y * 0.25f + 0.00390625f + 0.2421875f * col.g);
        Color now1 = txLUt.GetPixelBilinear(uvOne.x, uvOne.y);
        Color now2 = txLUt.GetPixelBilinear(uvTwo.x, uvTwo.y);
        // Blends the two slices by the fractional part, 0.5 in the example. Intensity 0 then
        // returns col unchanged, and 1 returns the table colour.
        Color now3 = Color.Lerp(now1, now2, tmpOne - Mathf.Floor(tmpOne));
        return Color.Lerp(col, now3, intensity);
    }

}
