/*
 * Registers the listed component classes with UIObjectFactory, pairing each class's URL constant
 * with its type. UIPackage then builds these subclasses, and their ConstructFromXML overrides run.
 */
using FairyGUI;
using UI.Common;

namespace UI.GamePlay
{
	/// <summary>
	/// Holds no state; its one method is static.
	/// </summary>
	public class GamePlayBinder
	{
		public GamePlayBinder()
		{
		}

		/// <summary>
		/// Must run before any listed component is created from its package. The CreateInstance
		/// methods cast the result to the subclass, and that cast throws if the type was not
		/// registered when the object was built. Objects built before this call keep their plain
		/// class.
		/// </summary>
		public static void BindAll()
		{
			// Each line is independent and keyed by URL, so order does not matter. A new component
			// class needs one more line pairing its URL and type.
			UIObjectFactory.SetPackageItemExtension(UIGameBgImg.URL, typeof(UIGameBgImg));
			UIObjectFactory.SetPackageItemExtension(UIRouletteSmall.URL, typeof(UIRouletteSmall));
			UIObjectFactory.SetPackageItemExtension(UICirrusFlowerFlyFrame.URL, typeof(UICirrusFlowerFlyFrame));
			UIObjectFactory.SetPackageItemExtension(UICirrusFlower.URL, typeof(UICirrusFlower));
			UIObjectFactory.SetPackageItemExtension(UISettleRwdCom.URL, typeof(UISettleRwdCom));
			UIObjectFactory.SetPackageItemExtension(UIExistCom.URL, typeof(UIExistCom));
			UIObjectFactory.SetPackageItemExtension(UIPieceListCom.URL, typeof(UIPieceListCom));
			UIObjectFactory.SetPackageItemExtension(UIGalleryFrame.URL, typeof(UIGalleryFrame));
			UIObjectFactory.SetPackageItemExtension(UIGalleryWall.URL, typeof(UIGalleryWall));
			// Registering UIAdaptiveAdFrame is what lets its ConstructFromXML find adCanvs and its
			// ConstructFromResource attach the stage handler.
			UIObjectFactory.SetPackageItemExtension(UIAdaptiveAdFrame.URL, typeof(UIAdaptiveAdFrame));
			UIObjectFactory.SetPackageItemExtension(UISettleFrame.URL, typeof(UISettleFrame));
			UIObjectFactory.SetPackageItemExtension(UIBtnNoThanks.URL, typeof(UIBtnNoThanks));
			UIObjectFactory.SetPackageItemExtension(UICirrus.URL, typeof(UICirrus));
			UIObjectFactory.SetPackageItemExtension(UIdi.URL, typeof(UIdi));
			UIObjectFactory.SetPackageItemExtension(UICirrusMove.URL, typeof(UICirrusMove));
			UIObjectFactory.SetPackageItemExtension(UIPlayFrame.URL, typeof(UIPlayFrame));
			UIObjectFactory.SetPackageItemExtension(UIPreviewCom.URL, typeof(UIPreviewCom));
			UIObjectFactory.SetPackageItemExtension(UINativeBanner.URL, typeof(UINativeBanner));
			UIObjectFactory.SetPackageItemExtension(UIShingEffect.URL, typeof(UIShingEffect));
			UIObjectFactory.SetPackageItemExtension(UISettleCurtainFrame.URL, typeof(UISettleCurtainFrame));
			UIObjectFactory.SetPackageItemExtension(UIInGameTitleCom.URL, typeof(UIInGameTitleCom));
			UIObjectFactory.SetPackageItemExtension(UIDownloadTipFrame.URL, typeof(UIDownloadTipFrame));
			UIObjectFactory.SetPackageItemExtension(UIPlayRectFrame.URL, typeof(UIPlayRectFrame));
			UIObjectFactory.SetPackageItemExtension(UIInGameMenuFrame.URL, typeof(UIInGameMenuFrame));
			UIObjectFactory.SetPackageItemExtension(UIRouletteFrame.URL, typeof(UIRouletteFrame));
			UIObjectFactory.SetPackageItemExtension(UIRouletteItems.URL, typeof(UIRouletteItems));
			UIObjectFactory.SetPackageItemExtension(UIRouletteItem.URL, typeof(UIRouletteItem));
			UIObjectFactory.SetPackageItemExtension(UIRouletteBtn.URL, typeof(UIRouletteBtn));
			// Extensions are not limited to GComponent: UIBtnClose extends GButton and is
			// registered the same way.
			UIObjectFactory.SetPackageItemExtension(UIBtnClose.URL, typeof(UIBtnClose));
			UIObjectFactory.SetPackageItemExtension(UIRouletteEnterCom.URL, typeof(UIRouletteEnterCom));
			UIObjectFactory.SetPackageItemExtension(UIPieceHolder.URL, typeof(UIPieceHolder));
			UIObjectFactory.SetPackageItemExtension(UIPlayOpBar.URL, typeof(UIPlayOpBar));
			UIObjectFactory.SetPackageItemExtension(UIRouletteSmallHolder.URL, typeof(UIRouletteSmallHolder));
			UIObjectFactory.SetPackageItemExtension(UIz1.URL, typeof(UIz1));
			UIObjectFactory.SetPackageItemExtension(UIz2.URL, typeof(UIz2));
			UIObjectFactory.SetPackageItemExtension(UIz3.URL, typeof(UIz3));
			UIObjectFactory.SetPackageItemExtension(UIz4.URL, typeof(UIz4));
			UIObjectFactory.SetPackageItemExtension(UIz5.URL, typeof(UIz5));
			UIObjectFactory.SetPackageItemExtension(UIsy1.URL, typeof(UIsy1));
			UIObjectFactory.SetPackageItemExtension(UIsy2.URL, typeof(UIsy2));
			UIObjectFactory.SetPackageItemExtension(UIsy1_1.URL, typeof(UIsy1_1));
			UIObjectFactory.SetPackageItemExtension(UIsy3.URL, typeof(UIsy3));
			UIObjectFactory.SetPackageItemExtension(UIsy4.URL, typeof(UIsy4));
			UIObjectFactory.SetPackageItemExtension(UIRouletteLight.URL, typeof(UIRouletteLight));
		}
	}
}
