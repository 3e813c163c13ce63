/*
 * Records a pack id together with the UTC second at which it was generated.
 */
using System;
using UnityEngine;

[Serializable]
public class PackImpdInfo
{
	public int packId;
	public uint utc;

	public static PackImpdInfo GenInfo( int packId )
	{
		PackImpdInfo inst = new PackImpdInfo();
		inst.packId = packId;
		inst.utc = TimeUtils.UtcSecond;

		return inst;
	}
}
