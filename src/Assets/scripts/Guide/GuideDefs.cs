/*
 * Guide step kinds, and what each guide target exposes: its step kind and anchor object.
 */
using FairyGUI;

public enum GUIDE_TYPE
{
    NONE,
    FREE_PACK_CLICK,
    PICTURE_CLICK,
    START_JIGSAW_CLICK,
    DRAG,
    ROTATE,
}

/// <summary>
/// 引导指向的目标
/// </summary>
public interface IGuideTgt
{
    GUIDE_TYPE guideType { get; }
    GObject objGuidePos { get; }
}
