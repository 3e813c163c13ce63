/*
 * Adds a [br] tag to FairyGUI's UBB parser. An opening tag becomes <br/> and a closing tag emits
 * nothing, so [br][/br] gives one line break.
 */
using FairyGUI.Utils;

/// <summary>
/// 增加 [br][/br] 换行
/// </summary>
public class MyUBBParser : UBBParser
{
	public MyUBBParser()
	{
		handlers["br"] = OnTag_BR;
	}

	private string OnTag_BR(string tagName, bool end, string attr)
	{
		return end ? string.Empty : "<br/>";
	}
}
