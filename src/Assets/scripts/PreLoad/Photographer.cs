/*
 * Camera component that supplies texFilm, the stage picture texture. In animated mode it renders
 * into its own RenderTexture sized to the stage and fits the view to the picture. Otherwise it
 * disables the camera and reuses the pooled illustration texture. Only one instance is kept, and
 * later duplicates destroy their GameObject.
 */
using UnityEngine;
using System;

public class Photographer : MonoBehaviour {

    public static Photographer Inst;

    public Texture texFilm { get; private set; }

    private Camera _camera;
    private RenderTexture _rt;

    // Use this for initialization
    private void Awake() {
        if (Inst == null) {
            Inst = this;
        } else if (Inst != this) {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }
        // Init runs only for the surviving instance, after the camera reference is set.
        _camera = GetComponent<Camera>();
        Init();
    }

    private void OnDestroy() {
        if (_rt != null) {
            UnityEngine.Object.Destroy(_rt);
        }
        texFilm = null;
        _camera = null;
        if (Inst == this) {
            Inst = null;
        }
    }

    public void Init() {
        if (JigsawModel.inst.isAnm) {
            InitRenderTex();
            // The target is assigned before FitterBackImage so the aspect reset there follows the
            // render texture.
            _camera.targetTexture = _rt;
            FitterBackImage();
        } else {
            _camera.enabled = false;
            RinsePhotos();
        }
    }

    private void InitRenderTex() {
        if (_rt == null) {
            _rt = new RenderTexture(GlobalDef.stageTexSize.x, GlobalDef.stageTexSize.y, 0, RenderTextureFormat.ARGB32);
            _rt.useMipMap = false;
        }
        texFilm = _rt;
    }

    private void FitterBackImage() {
        float unit2M = 0.005f;
        _camera.ResetAspect();
        // At 0.005 units per pixel, half the stage height in pixels becomes the orthographic
        // half-height, matching the 100 pixels per unit used for pieces.
        _camera.orthographicSize = (GlobalDef.stageTexSize.y * unit2M);
        FitPos(GlobalDef.illuW * -1f * unit2M, GlobalDef.illuH * -1f * unit2M);
    }

    private void FitPos(float x, float y) {
        float unit2M = 0.005f;
        // Offsets the corner by half the stage size to get the camera centre; z -10 keeps it in
        // front of the stage.
        Vector3 posCamera = new Vector3(x + GlobalDef.stageTexSize.x * unit2M, y + GlobalDef.stageTexSize.y * unit2M, -10f);
        _camera.transform.position = posCamera;
    }

    private void RinsePhotos() {
        texFilm = TexPool.inst.texIllumate;
    }

}
