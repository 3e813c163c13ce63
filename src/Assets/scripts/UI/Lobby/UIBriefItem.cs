/*
 * A lobby list entry that shows one kind of target (theme, pack, Mine or More) and opens it on
 * click. Each Switch2 method goes through SwitchState, so _type and the ctrlType page always
 * change together. The theme and pack variants also keep their info and fill the icon, name and
 * new mark. On click, the handler branches on _type: with no network and no usable cache it shows
 * a confirm and stops, otherwise it opens the matching view and logs the click for analytics.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UIBriefItem : GButton {
        public Controller ctrlType;
        public GGraph gpFitSize;
        public GImage imgSelect;
        public GLoader imgVIP;
        public GImage imgMine;
        public GComponent imgIcon;
        public GTextField lblName;
        public GImage imgMore;
        public UINewMark imgMark;
        public GTextField lblMore;

        public const string URL = "ui://37b09f24be5562";

        /// <summary>
        /// Also drives ctrlType, whose page index is this enum's integer value, so the enum order
        /// has to match the controller pages.
        /// </summary>
        private BRIEF_TYPE _type;
        private ThemeInfo _infoTheme;
        private PackageInfo _infoPack;

        public static UIBriefItem CreateInstance()
        {
            return (UIBriefItem)UIPackage.CreateObject("Lobby", "BriefItem");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlType = GetController("ctrlType");
            gpFitSize = (GGraph)GetChild("gpFitSize");
            imgSelect = (GImage)GetChild("imgSelect");
            imgVIP = (GLoader)GetChild("imgVIP");
            imgMine = (GImage)GetChild("imgMine");
            imgIcon = (GComponent)GetChild("imgIcon");
            lblName = (GTextField)GetChild("lblName");
            imgMore = (GImage)GetChild("imgMore");
            imgMark = (UINewMark)GetChild("imgMark");
            lblMore = (GTextField)GetChild("lblMore");
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            onClick.Add(OnItemClick);
        }
            
        public override void Dispose()
        {
            onClick.Remove(OnItemClick);
            base.Dispose();
        }

        public void Switch2Theme(int themeId)
        {
            // Resolves the id through GameModel and delegates to the ThemeInfo overload, which
            // reads fields of the result directly.
            ThemeInfo info = GameModel.inst.FetchThemeInfo(themeId);
            Switch2Theme(info);
        }

        public void Switch2Theme(ThemeInfo info)
        {
            this.SwitchState(BRIEF_TYPE.THEME);

            _infoTheme = info;
            this.imgIcon.icon = info.icon;
            this.lblName.text = info.name;
            this.imgMark.isNew = info.isNew;
        }

        public void Switch2Pack(int packId)
        {
            PackageInfo info = GameModel.inst.FetchPackageInfo(packId);
            Switch2Pack(info);
        }

        public void Switch2Pack(PackageInfo info)
        {
            this.SwitchState(BRIEF_TYPE.PACK);

            _infoPack = info;
            this.imgIcon.icon = info.icon;
            this.lblName.text = info.name;
            this.imgMark.isNew = _infoPack.isNew;
        }

        public void Switch2Mine()
        {
            this.SwitchState(BRIEF_TYPE.MINE);
        }

        public void Switch2More()
        {
            this.SwitchState(BRIEF_TYPE.MORE);
        }

        private void OnItemClick(EventContext context)
        {
            //没有网络, 且类型不是Mine, 且不存在'有效'缓存, 则报错
            if(_type != BRIEF_TYPE.MINE && !NetworkUtil.IsNetworkAvaiable(false) && !HasCacheData())
            {
                // Mine never reaches this branch. For other types the check falls back to
                // HasCacheData, so a theme item whose theme is cached still opens offline.
                WinTool.ShowConfirm(GameText.TIPS_22, null);
                return;
            }

            // Propagation stops only once the item actually handles the click; the blocked path
            // above lets the event continue.
            context.StopPropagation();
            switch(_type)
            {
            case BRIEF_TYPE.THEME:
                LobbyUtil.ShowTheme(_infoTheme);
                AnalysticsUtil.OnUIClick(UI_CLICK_NAME.THEME, _infoTheme.id);
                    break;
            case BRIEF_TYPE.PACK:
                LobbyUtil.ShowPack(_infoPack);
                AnalysticsUtil.OnUIClick(UI_CLICK_NAME.PACK, _infoPack.id);
                break;
            case BRIEF_TYPE.MORE:
                LobbyUtil.ShowMore();
                break;
            case BRIEF_TYPE.MINE:
                // Mine opens with argument 0 and logs -1 in place of a theme or pack id.
                LobbyUtil.ShowMine(0);
                AnalysticsUtil.OnUIClick(UI_CLICK_NAME.MY, -1);
                break;
            case BRIEF_TYPE.SUB:
                WindowManager.Open(WindowId.SUBSCRIPTION, SUB_OP_TYPE.MINE);
                break;
            default:
                break;
            }
        }

        private void SwitchState(BRIEF_TYPE type)
        {
            _type = type;
            // The cast ties each BRIEF_TYPE value to the controller page with the same index.
            this.ctrlType.SetSelectedIndex((int)_type);
        }

        /// <summary>
        /// Reports whether the current type can open without network. Themes and packs check the
        /// cache by their id, More checks a shared flag, Mine is always true, and any other type
        /// returns false.
        /// </summary>
        private bool HasCacheData()
        {
            switch (_type)
            {
                case BRIEF_TYPE.THEME:
                    return AsyncGameDataUtil.HasCachedTheme(_infoTheme.id);
                case BRIEF_TYPE.PACK:
                    return AsyncGameDataUtil.HasCachedPack(_infoPack.id);
                case BRIEF_TYPE.MORE:
                    return AsyncGameDataUtil.HasCachedMore;
                case BRIEF_TYPE.MINE:
                    return true;
                default:
                    return false;
            }
        }
    }


}
