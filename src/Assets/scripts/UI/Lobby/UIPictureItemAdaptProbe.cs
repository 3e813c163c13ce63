/*
 * Measures the lobby list width and turns it into a shared picture-cell size. When adaptation is
 * on, each size change scales the base 418x278 cell by actualWidth / ProbeWidth. If the result
 * differs from the stored size, it is saved and a message is broadcast so the cells resize.
 */
using FairyGUI;
using UnityEngine;

namespace UI.Lobby
{
    public class UIPictureItemAdaptProbe : GComponent
    {
        public GGraph gpAdaptFlag;
        public const string URL = "ui://37b09f24uh8rwdb";
        /// <summary>
        /// Static, so every cell reads the same value.
        /// </summary>
        public static Vector2 AdaptItemSize = new Vector2(418, 278);
        public int ProbeWidth = 874;
        public const int BORDER_LEFT = 81;
        public const int STAND_LIST_WIDTH_INEDITOR = 874;

        public UIPictureItemAdaptProbe()
        {
        }

        public static UIPictureItemAdaptProbe CreateInstance()
        {
            return (UIPictureItemAdaptProbe)UIPackage.CreateObject("Lobby", "PictureItemAdaptProbe");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            gpAdaptFlag = (GGraph)GetChild("gpAdaptFlag");
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            x = BORDER_LEFT;
            // The runtime reference width replaces the field initializer before the first
            // measurement.
            ProbeWidth = 955;
            width = ProbeWidth;
            InitAdaptScreen();
            onSizeChanged.Add(InitAdaptScreen);
        }
        private void InitAdaptScreen()
        {
            if (!GlobalDef.PictureItemAdapt) return;
            // For example, an actual width of 1910 gives a ratio of 2 and an 836x556 cell.
            float aratio = actualWidth / ProbeWidth;
            Vector2 newsize = new Vector2(418 * aratio, 278 * aratio);
            // An unchanged size sends no message, so repeated resize events don't make every cell
            // resize again.
            if (newsize == AdaptItemSize)
                return;
            AdaptItemSize = newsize;
            Message.Send(MsgType.LOBBY_PICTURE_ITEM_ADAPT_SIZE, null);
        }

    }
}
