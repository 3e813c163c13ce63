/*
 * Lets the user position a raw photo behind a frame, preview a lookup-table material on it and
 * crop the area between the gpLB and gpTR markers into a new texture. UploadRawTex wraps the
 * texture, gives it to comPicture and fits it to this component, and RotNext turns the picture a
 * quarter step and fits it again. UpdateLUt takes a material from the LUtFilter pool, and
 * UpdateIntensity, RotNext and CropPicture all read that material, so UpdateLUt is expected to run
 * first. CropPicture turns the marker corners into a rectangle in picture space and scales it to
 * an output size with a cap.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;

namespace UI.Lobby
{
    public class UIPictureShears : GComponent
    {
        public GGraph gpMask;
        public UIPictureShearsImg comPicture;
        public GGraph gpLB;
        public GGraph gpTR;
        public GGraph gpMid;
		private NTexture _texRaw;
		private float _scaleLimit;
        /// <summary>
        /// Crop area in 0 to 1 units of the picture's local size, measured from its bottom-left
        /// corner; UpdateTailorRect rebuilds it.
        /// </summary>
        private Rect _rectTailor = Rect.zero;
        /// <summary>
        /// Pixel size of the cropped output: the turned original size, shrunk to
        /// GlobalDef.SIZE_STAND_TEX when both sides are larger.
        /// </summary>
        private Vector2 _sizeBestFit = Vector2.one;
        private int[] _touches = new int[2];
        private PinchGesture _pinchFinger;
		private Material _matLUt;
        private LUT_TYPE _typeLUt;
		/// <summary>
		/// Kept apart from the material so that a material taken later by UpdateLUt gets the same
		/// strength.
		/// </summary>
		private float _intensity = 1.0f;
        private MixLUtProcesser _mixProcesser;

        public const string URL = "ui://37b09f24lnqjwn0";

        public static UIPictureShears CreateInstance()
        {
            return (UIPictureShears)UIPackage.CreateObject("Lobby", "PictureShears");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            gpMask = (GGraph)GetChild("gpMask");
            comPicture = (UIPictureShearsImg)GetChild("comPicture");
            gpLB = (GGraph)GetChild("gpLB");
            gpTR = (GGraph)GetChild("gpTR");
            gpMid = (GGraph)GetChild("gpMid");
        }


        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            
            comPicture.draggable = true;
			_pinchFinger = new PinchGesture(comPicture);
            InitControl();
        }

        public override void Dispose()
        {
            if (_mixProcesser != null)
            {
                _mixProcesser.Dispose();
                _mixProcesser = null;
            }

            if (null != _texRaw)
            {
                _texRaw.Dispose();
            }
            
			if (null != _pinchFinger)
                _pinchFinger.Dispose();

            // Gives the borrowed material back to the pool that UpdateLUt takes it from.
            LUtFilter.PushMat(_matLUt);
            base.Dispose();
        }

        public void UploadRawTex(Texture2D texRaw)
        {
            if (null != _texRaw)
            {
                _texRaw.Dispose();
            }

            _texRaw = new FairyGUI.NTexture(texRaw);
            comPicture.InitPicture(_texRaw);
            Reset2BestFit();
        }

        public void UpdateLUt(LUT_TYPE type)
        {
            _typeLUt = type;

            // The old material goes back to the pool before a new one is taken, so this component
            // holds no more than one pooled material at a time.
            LUtFilter.PushMat(_matLUt);
            _matLUt = LUtFilter.PopMat(type);
            // Sets the flip index from the current orientation, so a material taken after a
            // rotation draws the picture the same way.
            _matLUt.SetFloat("_FlipIdx", (float)comPicture.orient);
            UpdateIntensity(_intensity);

            comPicture.imgPicture.material = _matLUt;
        }

        public void UpdateIntensity(float value)
        {
            _intensity = value;
            // For ANDROID the shader gets 0 whatever value is passed. _intensity still keeps the
            // value, so switching to another type brings it back.
            if (_typeLUt != LUT_TYPE.ANDROID)
            {
                _matLUt.SetFloat("_Intensity", value);
            }
            else
            {
                _matLUt.SetFloat("_Intensity", 0);
            }
        }

        public Texture2D CropPicture()
        {
            // Rebuilds the crop rectangle from where the markers are now, because the picture may
            // have been dragged since the last crop.
            UpdateTailorRect();
            Texture2D texRaw = _texRaw.nativeTexture as Texture2D;
            // Scales the normalized rectangle to output pixels and floors only width and height.
            // With _sizeBestFit (1000, 800) and _rectTailor (0.1, 0.25, 0.5, 0.5) the result is
            // (100, 200, 500, 400).
            Rect rectCrop = new Rect(
                _sizeBestFit.x * _rectTailor.x,
                _sizeBestFit.y * _rectTailor.y,
                Mathf.FloorToInt(_sizeBestFit.x * _rectTailor.width),
                Mathf.FloorToInt(_sizeBestFit.y * _rectTailor.height)
            );
            return PhotoUtil.Blit2Tex(texRaw, _matLUt, _sizeBestFit, rectCrop);
        }

        public void RotNext()
        {
            // Does nothing until a texture has been uploaded.
            if (_texRaw==null) return;

            comPicture.RotNextOrient();
            _matLUt.SetFloat("_FlipIdx", (float)comPicture.orient);
            Reset2BestFit();
        }

        private void InitControl()
        {
            _pinchFinger.onAction.Add(OnPinch);
            _pinchFinger.onBegin.Add(OnPinchBegin);
            _pinchFinger.onEnd.Add(OnPinchEnd);
            onClick.Add(OnTestClick);
        }

		private void Reset2BestFit()
		{
            if (null == _texRaw) return;

			// Fits the turned original size to this component's size, so after a rotation the
			// width and height are swapped before fitting.
			Vector2 sizeTex = CalBestFitSize(comPicture.originalSize, size);

            // Ratio of source pixels to fitted width. A 2000-wide source fitted to 500 gives 4.
            _scaleLimit = comPicture.originalSize.x / sizeTex.x;
            // Scale goes back to 1 before sizing, so that actualWidth and actualHeight in
            // UpdateDragBounds equal the fitted size.
            comPicture.SetScale(1, 1);
            comPicture.SetSize(sizeTex.x, sizeTex.y);
            // Centres the picture. When it is larger than the frame the offset is negative: a
            // frame 720 wide and a picture 1000 wide give x = -140.
            comPicture.x = 0.5f * (width - comPicture.width);
            comPicture.y = 0.5f * (height - comPicture.height);
			UpdateDragBounds ();
		}

        /// <summary>
        /// Scales to cover the target: a source that is relatively wider matches heights, any other
        /// matches widths. A 2000x1000 source on a 720x1280 target has ratio 2 &gt; 0.5625, so the
        /// scale is 1280/1000 and the result is 2560x1280.
        /// </summary>
        private Vector2 CalBestFitSize(Vector2 sizeRawTex, Vector2 sizeTgt)
        {
            float ratioTgt = sizeTgt.x / sizeTgt.y;
            float ratioTex = sizeRawTex.x / sizeRawTex.y;

            float scale = 1;
            if (ratioTex > ratioTgt)
                scale = sizeTgt.y / sizeRawTex.y;
            else
                scale = sizeTgt.x / sizeRawTex.x;
            
            return sizeRawTex * scale;
        }

        private void UpdateTailorRect()
        {
            // Takes the gpLB point through global space into the picture's local space, so the
            // drag offset and scale are counted in.
            Vector2 tLT = LocalToGlobal(gpLB.xy);
            tLT = comPicture.GlobalToLocal(tLT);

            Vector2 tRB = LocalToGlobal(gpTR.xy);
            tRB = comPicture.GlobalToLocal(tRB);

			// Local y grows downward, so y is flipped to count from the bottom. With a picture
			// 1000x800, gpLB at (100, 600) and gpTR at (600, 200) the result is (0.1, 0.25, 0.5,
			// 0.5).
			_rectTailor = new Rect (tLT.x / comPicture.width, 
				                (comPicture.height - tLT.y) / comPicture.height, 
				                (tRB.x - tLT.x) / comPicture.width, 
				                (tLT.y - tRB.y) / comPicture.height
				            );

            _sizeBestFit = comPicture.originalSize;
            // Shrinks only when both sides are larger than the standard size, and keeps the aspect
            // ratio. A 4000x3000 source with a 1000x1000 standard has ratio 1.33 > 1, so it gives
            // 1333x1000.
            if (_sizeBestFit.x > GlobalDef.SIZE_STAND_TEX.x
                && _sizeBestFit.y > GlobalDef.SIZE_STAND_TEX.y)
            {
                float sourceRatio = _sizeBestFit.x / _sizeBestFit.y;
                float targetRatio = GlobalDef.SIZE_STAND_TEX.x / GlobalDef.SIZE_STAND_TEX.y;
                if (sourceRatio > targetRatio)
                {
                    _sizeBestFit.y = GlobalDef.SIZE_STAND_TEX.y;
                    _sizeBestFit.x = GlobalDef.SIZE_STAND_TEX.y * sourceRatio;
                }
                else
                {
                    _sizeBestFit.x = GlobalDef.SIZE_STAND_TEX.x;
                    _sizeBestFit.y = GlobalDef.SIZE_STAND_TEX.x / sourceRatio;
                }
            }
        }

		private void UpdateDragBounds()
		{
            // In this component's space the bounds run from width - actualWidth to actualWidth.
            // With FairyGUI's clamping, the picture's left edge then stays between width -
            // actualWidth and 0, so the frame stays covered. Example: width 720 and actualWidth
            // 1000 give x -280, width 1280.
            comPicture.dragBounds = TransformRect(new Rect(width - comPicture.actualWidth, 
				height - comPicture.actualHeight, 
				2 * comPicture.actualWidth - width, 
				2 * comPicture.actualHeight - height), GRoot.inst);
		}

        private void OnPinchBegin(EventContext context)
        {

        }

        private void OnPinch(EventContext context)
        {
            // Passes the gesture's scale change on each pinch update.
            ScalePicture(_pinchFinger.delta);
        }

        private void OnPinchEnd(EventContext context)
        {

        }

        private void OnTestClick(EventContext context)
        {
            
        }

		private void ScalePicture(float delta) 
		{
        }
    }
}
