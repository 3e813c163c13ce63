/*
 * Edits a user-supplied picture and saves it as a custom puzzle picture; a coroutine helper that
 * rotates a texture's pixels over several frames sits alongside it. The window keeps the raw
 * texture in a static property and loads LUT filter resources asynchronously. Only after those
 * load does it switch state, upload the texture to the tailor component and offer filters.
 * Generating crops the edited image, encodes it as JPG, saves it under an MD5-based name in two
 * local folders and registers it with the game model. Dispose clears the static texture, then
 * either triggers the shared-picture callback or updates occlusion.
 */
using FairyGUI;
using System.Collections;
using System.Collections.Generic;
using UI.Lobby;
using UI.Common;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Business.Lobby
{
    public class PictureEditorWindow : WindowExtend, IOcclusionFullWin
    {
        /// <summary>
        /// Static flag: each constructor resets it, only GenPictureFiles sets it, and Dispose
        /// consumes it once.
        /// </summary>
        private static bool _sharedGenClose = false;

        LUT_TYPE _curFilterType;
        /// <summary>
        /// Set by the constructor and cleared in Dispose, so it is only non-null while an editor
        /// window is alive.
        /// </summary>
        public static Texture2D _texRaw { get; private set; }
        int _fromId = 0;
        UIPictureEditorFrame _frmTailor;

        public PictureEditorWindow(Texture2D texPicture, int from) : base()
        {
            this.useModal = true;
            _fromId = from;
            fitType = FitScreen.FullScreen;
            closeWhenClickModal = false;
            _texRaw = texPicture;
            _sharedGenClose = false;
        }

        public override void Dispose()
        {
            _texRaw = null;
            Input.multiTouchEnabled = false;
            base.Dispose();
            if (_sharedGenClose)
            {
                _sharedGenClose = false;
                GameUtil.OnSharePictureMaked();
            }
            else
            {
                UIStacker.OcclusionFullWinUpdate(false);
            }
        }

        protected override void OnInit()
        {
            UIStacker.OcclusionFullWinUpdate(false);
            base.OnInit();

            _frmTailor = contentPane as UIPictureEditorFrame;
            InitView();
            InitControl();
            // The editor stays in state 0 until OnFilterInit reports success. On failure only a
            // confirm tip is shown and the frame never leaves state 0.
            LUtFilter.AsyncInitResource(OnFilterInit);
        }

        void OnFilterInit(bool successed)
        {
            if (successed)
            {
                _frmTailor.ctrlState.selectedIndex = 1;
                ResetEditor();
                _frmTailor.comSltFilter.InitFilter(OnFilterSlt);
                _frmTailor.tlFadeIn.Play();
            }
            else
            {
                WinTool.ShowConfirm(GameText.TIPS_4);
            }
        }

        void OnFilterSlt(int idx)
        {
            // The selector index is cast straight to LUT_TYPE, so the selector order must match
            // the enum order.
            _curFilterType = (LUT_TYPE)idx;
            _frmTailor.comTailor.UpdateLUt(_curFilterType);
        }

        /// <summary>
        /// Unlike the lobby windows, visibility is set every time, with no early return and no
        /// UI-state refresh.
        /// </summary>
        public void OnOcclusUpdate(bool show)
        {
            this.visible = show;
        }

        protected override void OnShown()
        {
            base.OnShown();
        }

        void InitView()
        {
            _frmTailor.ctrlState.selectedIndex = 0;
        }

        void InitControl()
        {
            _frmTailor.btnDelete.onClick.Add(OnDeleteClick);
            _frmTailor.btnGenMyPicture.onClick.Add(OnGenPictureClick);
            _frmTailor.btnRotate.onClick.Add(OnRotateClick);
        }

        void OnIntensityChange(EventContext context)
        {
            
        }

        void ResetEditor()
        {
            OnRawPictureSlt(_texRaw);
        }

        void UpdateIntensity(float value)
        {
            _frmTailor.comTailor.UpdateIntensity(value);
        }

        void OnDeleteClick()
        {
            AnalysticsUtil.OnCustomPictureEditorOp(_fromId, string.Empty, ORIENT.UP);
            this.Close();
        }

        /// <summary>
        /// The process tip is shown first and generation waits on a 0.2 s one-shot timer, so the
        /// tip can be drawn before GenPictureFiles runs.
        /// </summary>
        void OnGenPictureClick(EventContext context)
        {
            _frmTailor.lblProcessTips.visible = true;
            AnalysticsUtil.OnCustomPictureEditorOp(_fromId, LUtFilter.FetchFilterName(_curFilterType), _frmTailor.comTailor.comPicture.orient);
            FairyGUI.Timers.inst.Add(0.2f, 1, OnDelayGen);
        }

        void OnDelayGen(object param)
        {
            GenPictureFiles();
        }

        void OnRotateClick(EventContext context)
        {
            if (null == _texRaw)
            {
                return;
            }
            _frmTailor.comTailor.RotNext();
        }

        void OnRawPictureSlt(Texture2D tex)
        {
            // isDisposed covers the filter load finishing after the window has already closed.
            if (isDisposed || null == tex)
            {
                return;
            }
            
            _frmTailor.comTailor.UploadRawTex(tex);
        }

        void GenPictureFiles()
        {
            var texEdited = _frmTailor.comTailor.CropPicture();
            var bytes = texEdited.EncodeToJPG();
            // The file name is the MD5 of the JPG bytes, so identical output always gets the same
            // name. The same bytes are saved as both the illustration and the brief.
            var md5 = JigsawAssetUtil.FetchMd5(bytes);
            var file = md5 + ".jpg";
            JigsawAssetUtil.Save2Local("Illustrate/" + file, bytes, false);
            var brief = file;
            JigsawAssetUtil.Save2Local("Brief/" + brief, bytes, false);

            var info = GameDataUtil.GenCustomPicture(file, brief, string.Empty);
            GameModel.inst.CachePictureInfo(info);
            GameModel.inst.AddPicture2Mine(info, ACHIEVE_TYPE.CUSTOM, VirtualPackId.CUSTOM_PACK);

            // Only when the editor was opened from VirtualPictureId.PICTURE_URI does Dispose run
            // the shared-picture callback instead of the occlusion update.
            _sharedGenClose = (_fromId == VirtualPictureId.PICTURE_URI);
            this.Close();
        }

        /// <summary>
        /// Returns a normalised (0..1) rect for the largest centred region with the given aspect
        /// ratio. For 200x100 at ratio 1, fitWid is 100 and the rect is (0.25, 0, 0.5, 1). For
        /// 100x200, fitHei is 100, y = 1 - 0.5*300/200 = 0.25 and the height is 0.5.
        /// </summary>
        private Rect FetchBestFitCutRect(Vector2 size, float ratio)
        {
            var rtCrop = Rect.zero;
            if (size.x / size.y > ratio)
            {
                var fitWid = size.y * ratio;
                rtCrop.Set((size.x - fitWid) * 0.5f / size.x, 0, fitWid / size.x, 1);
            }
            else
            {
                var fitHei = size.x / ratio;
                rtCrop.Set(0, 1 - 0.5f * (size.y + fitHei) / size.y, 1, fitHei / size.y);
            }
            return rtCrop;
        }
    }

    /// <summary>
    /// Copies a texture's pixels into a rotated buffer inside a coroutine on Core.inst. Call Init,
    /// then StartProcess; GenTex is meant for after the end callbacks have fired.
    /// </summary>
    public class AsyncRotBigTexProcesser : IAsyncProcesser
    {
        Color32[] _colorRaw;
        Color32[] _colorTmp;
        Vector2Int _texSize;
        DelegateDef.calleeBool2Void _calleeEnd;
        TextureFormat _format;
        Coroutine _curCor;

        public AsyncRotBigTexProcesser()
        {
            
        }

        public  void Dispose()
        {
            _calleeEnd = null;
            _colorTmp = null;
            _colorRaw = null;
            if(null != _curCor)
            {
                // Stopping the coroutine keeps it from indexing the arrays just set to null.
                Core.inst.StopCoroutine(_curCor);
            }
        }

        public  void Init(Texture2D texRaw, DelegateDef.calleeBool2Void calleeEnd)
        {
            // Callbacks are combined with +=, so the Init and StartProcess callbacks are each
            // invoked once with true when rotation ends.
            _calleeEnd += calleeEnd;
            _colorRaw = texRaw.GetPixels32();
            _colorTmp = new Color32[_colorRaw.Length];
            _texSize = new Vector2Int(texRaw.width, texRaw.height);
            _format = texRaw.format;
        }

        public void StartProcess(DelegateDef.calleeBool2Void calleeComplete)
        {
            _calleeEnd += calleeComplete;
            _curCor = Core.inst.StartCoroutine(ProcessRot());
        }

        public Texture2D GenTex()
        {
            // Width and height are swapped for the rotated image, and _colorTmp is fully filled
            // only after ProcessRot completes.
            var texRot = new Texture2D(_texSize.y, _texSize.x, _format, false);
            texRot.SetPixels32(_colorTmp);
            texRot.Apply();

            return texRot;
        }

        IEnumerator ProcessRot()
        {
            float dur = 0f;
            float begin = 0;
            int idx = 0, idxTmp = 0;
            for (int x = 0; x < _texSize.x; x++)
            {
                for (int y = 0; y < _texSize.y; y++)
                {
                    begin = Time.realtimeSinceStartup;
                    // idx is the row-major source index for (x, y); idxTmp places that pixel in
                    // column y, row W-1-x of an output that is H pixels wide. With W=3 and H=2,
                    // source (0,0) goes to 0 + 2*2 = 4, which is row 2, column 0.
                    idx = x + _texSize.x * y;
                    idxTmp = y + (_texSize.x - x - 1) * _texSize.y;
                    _colorTmp[idxTmp] = _colorRaw[idx];
                    // Only time spent inside the copy is summed, not time between frames, so the
                    // coroutine yields after about 16 ms of accumulated work.
                    dur += Time.realtimeSinceStartup - begin;
                    if (dur > 0.016f)
                    {
                        dur = 0f;
                        yield return null;
                    }
                }
            }

            // The delegate is cleared after its single call so it cannot fire twice.
            if (null != _calleeEnd)
            {
                _calleeEnd(true);
                _calleeEnd = null;
            }
        }
    }
}
