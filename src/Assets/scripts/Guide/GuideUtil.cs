/*
 * Decides whether each first-time tutorial hint should be shown, and records when it has been
 * seen. Lobby click hints (pack, picture, start) are tracked by PlayerPrefs keys, and in-game drag
 * and rotate hints by PlayerPrefs counters. Static flags cache a finished state so later checks
 * skip PlayerPrefs. The Need getters are read before showing a hint, the Finish and OnFinish
 * methods mark progress, and each Finish call that does anything broadcasts LOBBY_CLOSE_GUIDE with
 * the guide type.
 */
using FairyGUI;
using UnityEngine;

public class GuideUtil
{
	private const int MAX_OP_GUIDE_CNT = 1;

	private static bool _finishDragGuide;

	private static bool guideDragOnce;

	private static bool _finishRotateGuide;

	public static bool guideRotateOnce
	{
		get;
		private set;
	}

	/// <summary>
	/// Only the three lobby click guides have tip text; any other type, such as DRAG or ROTATE,
	/// gets an empty string.
	/// </summary>
	public static string Type2Tips(GUIDE_TYPE type)
	{
		switch (type)
		{
		case GUIDE_TYPE.FREE_PACK_CLICK:
			return GameText.TIPS_45;
		case GUIDE_TYPE.PICTURE_CLICK:
			return GameText.TIPS_46;
		case GUIDE_TYPE.START_JIGSAW_CLICK:
			return GameText.TIPS_47;
		default:
			return string.Empty;
		}
	}

	private static bool _finishPackGuide
	{
		get;
		set;
	}

	public static void FinishPackGuide()
	{
		// The cached flag is set only when the key already exists, so this call does not write the
		// key itself.
		if (!_finishPackGuide)
		{
			if (PlayerPrefs.HasKey("guide_pack_click"))
			{
				_finishPackGuide = true;
			}
			Message.Send(MsgType.LOBBY_CLOSE_GUIDE, GUIDE_TYPE.FREE_PACK_CLICK);
		}
	}

	public static bool NeedGuidePack
	{
		get
		{
			if (_finishPackGuide || PlayerPrefs.HasKey("guide_pack_click"))
			{
				return false;
			}
			// A player who already owns pictures gets the key written here, which stops this hint
			// for good without it ever being shown.
			if (GameDataUtil.HasPicturesInMine)
			{
				PlayerPrefs.SetInt("guide_pack_click", 1);
				return false;
			}
			return true;
		}
	}

	private static bool _finishPictureGuide
	{
		get;
		set;
	}

	public static void FinishPictureGuide()
	{
		if (!_finishPictureGuide)
		{
			if (PlayerPrefs.HasKey("guide_picture_click"))
			{
				_finishPictureGuide = true;
			}
			Message.Send(MsgType.LOBBY_CLOSE_GUIDE, GUIDE_TYPE.PICTURE_CLICK);
		}
	}

	public static bool NeedGuidePicture
	{
		get
		{
			if (_finishPictureGuide || PlayerPrefs.HasKey("guide_picture_click"))
			{
				return false;
			}
			if (GameDataUtil.HasPicturesInMine)
			{
				PlayerPrefs.SetInt("guide_picture_click", 1);
				return false;
			}
			return true;
		}
	}

	private static bool _finishStartGuide
	{
		get;
		set;
	}

	public static void FinishStartGuide()
	{
		if (!_finishStartGuide)
		{
			if (PlayerPrefs.HasKey("guide_start_click"))
			{
				_finishStartGuide = true;
			}
			Message.Send(MsgType.LOBBY_CLOSE_GUIDE, GUIDE_TYPE.START_JIGSAW_CLICK);
		}
	}

	public static bool NeedGuideStart
	{
		get
		{
			if (_finishStartGuide || PlayerPrefs.HasKey("guide_start_click"))
			{
				return false;
			}
			// Saved progress to continue counts as having started before, so this hint is retired
			// the same way.
			if (RecordModel.inst.HasContinueInfo)
			{
				PlayerPrefs.SetInt("guide_start_click", 1);
				return false;
			}
			return true;
		}
	}

	public static void OnFinishDragGuideOnce()
	{
		// Counts at most once per round until InGameGuideReset clears guideDragOnce.
		if (!guideDragOnce)
		{
			guideDragOnce = true;
			if (!_finishDragGuide)
			{
				int num = PlayerPrefs.GetInt("guide_drag", 0);
				// With MAX_OP_GUIDE_CNT at 1, a stored 0 becomes 1, after which NeedGuideDrag
				// returns false and caches that.
				if (num < MAX_OP_GUIDE_CNT)
				{
					num++;
					PlayerPrefs.SetInt("guide_drag", num);
				}
				else
				{
					_finishDragGuide = true;
				}
				Message.Send(MsgType.LOBBY_CLOSE_GUIDE, GUIDE_TYPE.DRAG);
			}
		}
	}

	public static bool NeedGuideDrag
	{
		get
		{
			if (_finishDragGuide)
			{
				return false;
			}
			// Caching a false result here lets later reads return without touching PlayerPrefs.
			int num = PlayerPrefs.GetInt("guide_drag", 0);
			if (num < MAX_OP_GUIDE_CNT)
			{
				return true;
			}
			_finishDragGuide = true;
			return false;
		}
	}

	public static void OnFinishRotateGuideOnce()
	{
		if (!guideRotateOnce)
		{
			guideRotateOnce = true;
			if (!_finishRotateGuide)
			{
				int num = PlayerPrefs.GetInt("guide_rotate", 0);
				if (num < MAX_OP_GUIDE_CNT)
				{
					num++;
					PlayerPrefs.SetInt("guide_rotate", num);
				}
				else
				{
					_finishRotateGuide = true;
				}
				Message.Send(MsgType.LOBBY_CLOSE_GUIDE, GUIDE_TYPE.ROTATE);
			}
		}
	}

	public static bool NeedGuideRotate
	{
		get
		{
			if (_finishRotateGuide)
			{
				return false;
			}
			int num = PlayerPrefs.GetInt("guide_rotate", 0);
			if (num < MAX_OP_GUIDE_CNT)
			{
				return true;
			}
			_finishRotateGuide = true;
			return false;
		}
	}

	/// <summary>
	/// Only the per-round guards are cleared; stored counters and cached flags stay as they are.
	/// </summary>
	public static void InGameGuideReset()
	{
		guideDragOnce = false;
		guideRotateOnce = false;
	}

	public static bool AllGuidePassed
	{
		get
		{
			// Reading these getters can write PlayerPrefs keys as a side effect.
			return !NeedGuidePack && !NeedGuidePicture && !NeedGuideStart && !NeedGuideDrag && !NeedGuideRotate;
		}
	}

	public static void CleanGuideRecord()
	{
	}

	public static void TryGuideDrag(GObject objGuidePos)
	{
		if (guideDragOnce)
		{
			return;
		}
		if (!NeedGuideDrag)
		{
			return;
		}
		// Both states are checked so that a second FULL_GUIDE window is not requested while one is
		// loading or shown.
		if (WindowManager.IsOpening(WindowId.FULL_GUIDE))
		{
			return;
		}
		if (WindowManager.IsOpened(WindowId.FULL_GUIDE))
		{
			return;
		}
		WindowManager.Open(WindowId.FULL_GUIDE, GUIDE_TYPE.DRAG, objGuidePos);
	}

	public static void TryGuideRotate(GObject objGuidePos)
	{
		if (guideRotateOnce)
		{
			return;
		}
		if (!NeedGuideRotate)
		{
			return;
		}
		if (WindowManager.IsOpening(WindowId.FULL_GUIDE))
		{
			return;
		}
		if (WindowManager.IsOpened(WindowId.FULL_GUIDE))
		{
			return;
		}
		WindowManager.Open(WindowId.FULL_GUIDE, GUIDE_TYPE.ROTATE, objGuidePos);
	}

	public static void CloseAllGuide()
	{
		// NONE is sent so that listeners can close whatever guide is showing rather than one type.
		Message.Send(MsgType.LOBBY_CLOSE_GUIDE, GUIDE_TYPE.NONE);
	}
}
