/*
 * Overlay on a pack tile that shows its progress and a new-pack marker. InitInfo stores the pack
 * id, and RefreshInfo updates the progress child and then picks the ctrlState page.
 */
using FairyGUI;

namespace UI.Lobby
{
    public partial class UIPackItemMark : GComponent
    {
        public Controller ctrlState;
        public Controller ctrlPg;

        public UIPackProg comPg;

        public const string URL = "ui://37b09f24g4lawgv";


        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            ctrlPg = GetController("ctrlPg");
            comPg = (UIPackProg)GetChild("comPg");
        }
    }

    // impl
    public partial class UIPackItemMark : GComponent
    {
        private int _packId;

        public UIPackItemMark() { }

        public static UIPackItemMark CreateInstance()
        {
            return (UIPackItemMark)UIPackage.CreateObject("Lobby", "PackItemMark");
        }

        public void InitInfo(int packId)
        {
            _packId = packId;
            RefreshInfo();
        }

        void RefreshInfo()
        {
            // Progress is refreshed for every id, virtual ones included. UIPackProg hides itself
            // when no info is found.
            comPg.InitPack(_packId);

            // Page 1 shows for the virtual new-pack id, or when NeedShowNewMark accepts the pack.
            // Every other case gets page 0: positive ids with no info, packs that fail that check,
            // and ids of 0 or below.
            if(_packId == VirtualPackId.NEW_PACK)
            {
                ctrlState.selectedIndex = 1;
            }
            else if (_packId > 0)
            {
                var info = GameModel.inst.FetchPackageInfo(_packId);
                if(info == null)
                {
                    ctrlState.selectedIndex = 0;
                    return;
                }

                if(GameDataUtil.NeedShowNewMark(info))
                {
                    ctrlState.selectedIndex = 1;
                }
                else
                {
                    ctrlState.selectedIndex = 0;
                }
            }
            else
            {
                ctrlState.selectedIndex = 0;
            }
        }
    }
}
