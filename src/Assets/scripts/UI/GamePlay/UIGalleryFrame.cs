/*
 * UI binding for the GamePlay "GalleryFrame" component. ConstructFromXML binds its state
 * controller, shine effect, gallery wall, scale loader and scale-in transition by name, typing the
 * effect and the wall as their own binding classes.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay
{
	public class UIGalleryFrame : GComponent
	{
		public Controller ctrlState;
		public UIShingEffect comEffect;
		public UIGalleryWall comGalleryWall;
		public GLoader imgScale;
		public Transition tlScaleIn;

		public const string URL = "ui://36y9pv8tzz0015";

		public UIGalleryFrame()
		{
		}

		public static UIGalleryFrame CreateInstance()
		{
			return (UIGalleryFrame)UIPackage.CreateObject("GamePlay", "GalleryFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlState = GetController("ctrlState");
			comEffect = (UIShingEffect)GetChild("comEffect");
			comGalleryWall = (UIGalleryWall)GetChild("comGalleryWall");
			imgScale = (GLoader)GetChild("imgScale");
			tlScaleIn = GetTransition("tlScaleIn");
		}
	}
}
