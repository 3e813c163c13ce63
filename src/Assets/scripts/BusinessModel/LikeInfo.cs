/*
 * Builds a locally cacheable copy of a remote like-info record, turning each of its four picture
 * lists into id arrays via GameDataUtil and stamping the current UTC second.
 */
using System;
using UnityEngine;

[Serializable]
public class LikeInfo
{
	public uint utcCache;
	public int[] like1;
	public int[] like2;
	public int[] like3;
	public int[] likeRdm;

	public static LikeInfo GenFromRmt( RmtLikeInfo info )
	{
		LikeInfo inst = new LikeInfo();
		inst.utcCache = TimeUtils.UtcSecond;
		inst.like1 = GameDataUtil.PictureInfo2Id( info.like1 );
		inst.like2 = GameDataUtil.PictureInfo2Id( info.like2 );
		inst.like3 = GameDataUtil.PictureInfo2Id( info.like3 );
		inst.likeRdm = GameDataUtil.PictureInfo2Id( info.likeRdm );

		return inst;
	}
}
