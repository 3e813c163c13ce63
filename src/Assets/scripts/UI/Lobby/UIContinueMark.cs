/*
 * Marks a picture that can be continued with the piece count of its last play record.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
	public class UIContinueMark : GComponent
	{
		public GTextField lblPieceCnt;

		public const string URL = "ui://37b09f24zz0007";

		public UIContinueMark()
		{
		}

		public static UIContinueMark CreateInstance()
		{
			return (UIContinueMark)UIPackage.CreateObject("Lobby", "ContinueMark");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			lblPieceCnt = (GTextField)GetChild("lblPieceCnt");
		}

		/// <summary>
		/// 可继续的图: 显示上次玩的块数
		/// </summary>
		public void Init(int pictureId)
		{
			var info = RecordModel.inst.FetchLastRecordInfo(pictureId);
			// With no record, the label is left empty; otherwise PieceCntUtil formats the count.
			lblPieceCnt.text = info == null ? string.Empty : PieceCntUtil.Piece2String(info.cnt);
		}
	}
}
