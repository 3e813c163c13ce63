/*
 * Registers each custom component class of the UI.Common namespace with FairyGUI's UIObjectFactory
 * under that class's URL constant. When a package item with that URL is created, FairyGUI then
 * instantiates the custom class instead of a plain component, so that class's
 * ConstructFromResource override runs.
 */
using FairyGUI;
using UI.Common;

namespace UI.Common
{
    public class CommonBinder
    {
        /// <summary>
        /// Must run before any package object using these URLs is created, because objects built
        /// earlier keep their default type. Each call pairs a type's own URL with that type. A new
        /// custom component needs its own line here, or its partial-class logic such as state
        /// controllers and listeners is never attached.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(UIPictureLoadingCom.URL, typeof(UIPictureLoadingCom));
            UIObjectFactory.SetPackageItemExtension(UIAskFrame.URL, typeof(UIAskFrame));
            UIObjectFactory.SetPackageItemExtension(UIConfirmFrame.URL, typeof(UIConfirmFrame));
            UIObjectFactory.SetPackageItemExtension(UIBtnPage.URL, typeof(UIBtnPage));
            UIObjectFactory.SetPackageItemExtension(UIPriceLabel.URL, typeof(UIPriceLabel));
            UIObjectFactory.SetPackageItemExtension(UILoadingCom.URL, typeof(UILoadingCom));
            UIObjectFactory.SetPackageItemExtension(UIBtnStart.URL, typeof(UIBtnStart));
            UIObjectFactory.SetPackageItemExtension(UIBtnVideo25Coin.URL, typeof(UIBtnVideo25Coin));
            UIObjectFactory.SetPackageItemExtension(UIBtnVipSub.URL, typeof(UIBtnVipSub));
            UIObjectFactory.SetPackageItemExtension(UIFlashTipFrame.URL, typeof(UIFlashTipFrame));
            UIObjectFactory.SetPackageItemExtension(UIBtnMoreCoin.URL, typeof(UIBtnMoreCoin));
            UIObjectFactory.SetPackageItemExtension(UIAsyncIconCom.URL, typeof(UIAsyncIconCom));
            UIObjectFactory.SetPackageItemExtension(UICommonFullBgImg.URL, typeof(UICommonFullBgImg));
            UIObjectFactory.SetPackageItemExtension(UIBtnOneMoreTimeCoin.URL, typeof(UIBtnOneMoreTimeCoin));
            UIObjectFactory.SetPackageItemExtension(UIViewRectCom.URL, typeof(UIViewRectCom));
            UIObjectFactory.SetPackageItemExtension(UIAnmTmp.URL, typeof(UIAnmTmp));
            UIObjectFactory.SetPackageItemExtension(UIBtnVipStart.URL, typeof(UIBtnVipStart));
            UIObjectFactory.SetPackageItemExtension(UICommonWinBg.URL, typeof(UICommonWinBg));
            UIObjectFactory.SetPackageItemExtension(UICommonWinBgImg.URL, typeof(UICommonWinBgImg));
            UIObjectFactory.SetPackageItemExtension(UICoinCom.URL, typeof(UICoinCom));
            UIObjectFactory.SetPackageItemExtension(UIBtnJoinPuzzle.URL, typeof(UIBtnJoinPuzzle));
            UIObjectFactory.SetPackageItemExtension(UIBtnUnlock.URL, typeof(UIBtnUnlock));
            // The head, icon and lazy in-view icon components and the coin component are
            // registered here, and their loading and event code depends on being constructed
            // through this mapping.
            UIObjectFactory.SetPackageItemExtension(UIAsyncHeadCom.URL, typeof(UIAsyncHeadCom));
            UIObjectFactory.SetPackageItemExtension(UIBtnVideoContinue.URL, typeof(UIBtnVideoContinue));
            UIObjectFactory.SetPackageItemExtension(UIAsyncInViewIconCom.URL, typeof(UIAsyncInViewIconCom));
            UIObjectFactory.SetPackageItemExtension(UIInScreenProbe.URL, typeof(UIInScreenProbe));
        }
    }
}
