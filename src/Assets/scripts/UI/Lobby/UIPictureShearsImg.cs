/*
 * Shows the picture through the imgPicture loader and tracks its quarter-turn orientation.
 * InitPicture stores the texture's original size and the same size with width and height swapped,
 * and resets the orientation to UP. RotNextOrient steps through four orientations, and
 * originalSize gives the swapped size for the sideways ones. UIPictureShears uses this for
 * fitting, cropping and the shader flip index.
 */
using FairyGUI;

namespace UI.Lobby
{
    public class UIPictureShearsImg : GComponent
    {
        public GLoader imgPicture;

        private ORIENT _curOrent;
        private UnityEngine.Vector2 _originalSize;
        private UnityEngine.Vector2 _flip90Size;

        public const string URL = "ui://37b09f249d3ownp";

        public static UIPictureShearsImg CreateInstance()
        {
            return (UIPictureShearsImg)UIPackage.CreateObject("Lobby", "PictureShearsImg");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            imgPicture = (GLoader)GetChild("imgPicture");
        }

        public ORIENT orient
        {
            get { return _curOrent; }
        }

        public void InitPicture(NTexture texRaw)
        {
            imgPicture.texture = texRaw;
            _originalSize = texRaw.originalSize;
            _flip90Size = new UnityEngine.Vector2(_originalSize.y, _originalSize.x);
            _curOrent = ORIENT.UP;
        }

        public void RotNextOrient()
        {
            // The modulo keeps the value in 0 to 3, so four calls bring a starting value in that
            // range back to itself.
            _curOrent = (ORIENT)(((int)_curOrent + 1) % 4);
        }

		/// <summary>
		/// Hides the base originalSize, so callers get width and height swapped for the turned
		/// orientations.
		/// </summary>
		public new UnityEngine.Vector2 originalSize
		{
			get {return (_curOrent == ORIENT.UP || _curOrent == ORIENT.DOWN)? _originalSize : _flip90Size;}
		}
    }
}
