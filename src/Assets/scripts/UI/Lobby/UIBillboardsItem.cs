/*
 * Binds a lobby billboard tile to one PictureInfo. UpdateInfo stores the info, sets the picture
 * icon through GameDataUtil.IconPicker and passes the same info, with pack, theme and index, to
 * the probe child; pictureId then reports the stored id. ConstructFromXML must run first so the
 * child fields exist before UpdateInfo uses them.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UIBillboardsItem : GComponent {
        public GComponent imgPicture;
        public GImage imgMask;
        public UIPictureScreenProbe comProbe;

        public const string URL = "ui://37b09f24h0vz2y";

        private PictureInfo _info;

        public static UIBillboardsItem CreateInstance()
        {
            return (UIBillboardsItem)UIPackage.CreateObject("Lobby", "BillboardsItem");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            imgPicture = (GComponent)GetChild("imgPicture");
            imgMask = (GImage)GetChild("imgMask");
            comProbe = (UIPictureScreenProbe)GetChild("comProbe");
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
        }

        public override void Dispose()
        {
            // Clearing the reference makes pictureId report 0 once the tile is disposed.
            _info = null;
            base.Dispose();
        }

        public void UpdateInfo(PictureInfo info, int themeId, int packId, int idx)
        {
            _info = info;
            imgPicture.icon = GameDataUtil.IconPicker(info, true);
            // idx is passed twice, filling both index arguments of ResetPicture.
            comProbe.ResetPicture(info, packId, themeId, idx, idx);
        }

        public int pictureId
        {
            get
            {
                // Returns 0 when UpdateInfo has not run yet or after Dispose cleared the info.
                return _info == null ? 0 : _info.id;
            }
        }

    }
}
