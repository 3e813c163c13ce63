using UnityEngine.UI;

/// <summary>
/// 横向滚动列表(拼图块列表 PieceScrollRect 的基类)
/// </summary>
public class HScrollRect : ScrollRect
{
}
