/*
 * Shows a live back-camera preview and takes snapshots from it. ConstructFromResource sizes the
 * camera request to the screen. Open looks for the first non-front-facing device, wraps it in a
 * preview texture and starts it. Close stops it, and TakePicture copies the current frame into a
 * new texture only while the camera is running. Dispose also stops the camera.
 */
using FairyGUI;
using UI.Common;
using UnityEngine;

namespace UI.Lobby
{
    public class UIPictureHunter : GComponent
    {
        public GLoader imgPicture;
        public const string URL = "ui://37b09f24lnqjwn4";

        /// <summary>
        /// Once true it is never reset, so the device search stops after the first success; while
        /// it is false, every Open searches again.
        /// </summary>
        private bool _camAvaiable;
        private WebCamTexture _backCam;
        private Vector2Int _sizeFit;
        private NTexture _texPreview;
        public UIPictureHunter()
        {
        }

        public static UIPictureHunter CreateInstance()
        {
            return (UIPictureHunter)UIPackage.CreateObject("Lobby", "PictureHunter");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            imgPicture = (GLoader)GetChild("imgPicture");
        }
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            InitTexFitSize();
        }

        public override void Dispose()
        {
            if (_backCam != null)
                _backCam.Stop();
            _backCam = null;
            base.Dispose();
        }

        public void Open()
        {
            InitPhoneCamera();
            if (_texPreview == null)
                _texPreview = new NTexture(_backCam);
            if (_camAvaiable)
                _backCam.Play();
            imgPicture.texture = _texPreview;
        }
        public void Close()
        {
            if (_backCam != null)
                _backCam.Stop();
        }
        public Texture2D TakePicture()
        {
            if (!_camAvaiable || !_backCam.isPlaying)
                return null;
            Texture2D t = new Texture2D(_backCam.width, _backCam.height, JigsawAssetUtil.FORMAT_NO_ALPHA, false);
            t.SetPixels32(_backCam.GetPixels32());
            return t;
        }
        private void InitPhoneCamera()
        {
            if (_camAvaiable)
                return;
            WebCamDevice[] devices = WebCamTexture.devices;
            if (devices.Length == 0)
            {
                _camAvaiable = false;
                return;
            }
            for (int i = 0; i < devices.Length; i++)
            {
                if (!devices[i].isFrontFacing)
                {
                    _backCam = new WebCamTexture(devices[i].name, _sizeFit.x, _sizeFit.y);

                    break;
                }
            }

            // If every device is front-facing, _backCam stays null and the flag stays false.
            _camAvaiable = _backCam != null;
        }
        private void InitTexFitSize()
        {
            // Fits the stage's aspect ratio inside the screen using float ratios. For example, a
            // 2000x1000 screen (ratio 2.0) with a square stage gives (1000, 1000), and a 1000x2000
            // screen (ratio 0.5) with a 0.8 stage takes the else branch and gives (1000, 1250).
            float aSceen = (float)Screen.width / Screen.height;
            float aStage = width / height;
            if (aSceen > aStage)
                _sizeFit = new Vector2Int(Mathf.CeilToInt(Screen.height * aStage), Screen.height);
            else
                _sizeFit = new Vector2Int(Screen.width, Mathf.CeilToInt(Screen.width / aStage));
            // Only the width is checked; when it is over the standard width, the whole standard
            // size replaces the fitted one.
            if (_sizeFit.x > GlobalDef.SIZE_STAND_TEX.x)
                _sizeFit = GlobalDef.SIZE_STAND_TEX;

        }
    }
}
