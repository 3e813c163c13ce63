using FairyGUI;
using UnityEngine;

/// <summary>
/// UIItemWrapper 延迟包裹的子项
/// </summary>
public interface IWrapperItem {
    /// <summary>
    /// The object the wrapper actually adds. The implementers shown return themselves.
    /// </summary>
    GObject obj { get; }
    void OnAdd2Wrapper();
    /// <summary>
    /// What this does differs by implementer: UIBuyCoinBtn disposes itself, UIBillboardsCom does
    /// nothing.
    /// </summary>
    void OnRemovedWrapper();
}

/// <summary>
/// 大厅滚动列表中可被选中主题的项
/// </summary>
public interface ILobbyScrollItem {
    Rect rectViewPort { get; }
    /// <summary>
    /// Negative for a billboard; UIBillboardsCom returns -1.
    /// </summary>
    int themeId { get; }
}

/// <summary>
/// 商店按钮, 数值即 UIBuyCoinBtn.ctrlState 页(第 7 页为恢复购买)
/// </summary>
public enum BuyCoinType {
    FREE = 0,
    COIN_500 = 1,
    COIN_1000 = 2,
    COIN_5000 = 3,
    COIN_10000 = 4,
    COIN_20000 = 5,
    /// <summary>
    /// Page 7 (restore) has no member, so it is only reachable as the raw index.
    /// </summary>
    COIN_100000 = 6,
}

/// <summary>
/// 滤镜, 数值即 LUtFilter.LUtNames 下标和滤镜列表序号
/// </summary>
public enum LUT_TYPE {
    None = 0,   // Normal
    CONTRAIL = 1,
    CUBICLE = 2,
    PALADIN = 3,
    TEIGEN = 4,
    VIREO = 5,
    ZEKE = 6,
    ANDROID = 7,    // 不受强度调节
}

namespace UI.Lobby {
    // 以下数值即对应控制器的页

    /// <summary>
    /// UIPictureItem.ctrlPickture
    /// </summary>
    public enum PICTURE_STATE {
        MINE = 0,
        LOCK = 1,
        PASSED = 2,
        MORE = 3,
        FINISH = 4,
        ERROR = 5,
    }

    /// <summary>
    /// UIPictureItemMark.ctrlState
    /// </summary>
    public enum MARK_UI {
        NONE = 0,
        CONTINUE = 1,
        PASSED = 2,
        NEW = 3,
        FREE = 4,
    }

    /// <summary>
    /// UIMainFrame.ctrlState, MAX 表示未进入任何状态
    /// </summary>
    public enum LOBBY_STATE {
        LOBBY = 0,
        MORE = 1,
        DAILY = 2,
        SETTING = 3,
        ACHIEVE = 4,
        /// <summary>
        /// One past the last page; it is never a valid controller page.
        /// </summary>
        MAX,
    }

    /// <summary>
    /// UILobbyFrame.ctrlState
    /// </summary>
    public enum HomeState {
        MAIN = 0,
        MORE = 1,
    }

    /// <summary>
    /// UIBriefItem.ctrlType
    /// </summary>
    public enum BRIEF_TYPE {
        THEME = 0,
        PACK = 1,
        MINE = 2,
        MORE = 3,
        SUB = 4,
    }

    /// <summary>
    /// UIDailyPackItem.ctrlState
    /// </summary>
    public enum DailyPackState {
        ACHIEVE = 0,
        LOCK = 1,
        UNLOCK = 2,
    }

    /// <summary>
    /// No controller is tied to these; values follow declaration order from 0.
    /// </summary>
    public enum PICTURE_LIST_STATE {
        MINE,
        PASSED,
        LOCK,
        RCMD,
        HOT,
    }

    public enum MIX_WALL_TYPE {
        MINE_TOP,
        MINE_BOTTOM,
        HOT_TOP,
        HOT_BOTTOM,
        EDITOR,
    }
}
