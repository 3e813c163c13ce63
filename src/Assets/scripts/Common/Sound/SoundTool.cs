/*
 * A singleton that plays UI sounds through FairyGUI and keeps a mute flag in PlayerPrefs. Toggling
 * mute notifies SoundEvent listeners with the new value.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 音效播放与静音开关(静音状态存在 PlayerPrefs)
/// </summary>
public class SoundTool
{
	private const string PREFS_KEY_MUTE = "sys_sound_mute";

	private static readonly SoundTool _inst = new SoundTool();
	public static SoundTool inst { get { return _inst; } }

	private UISoundCache _cache = new UISoundCache();
	private Dictionary<SoundEvent, Action<object>> _list = new Dictionary<SoundEvent, Action<object>>();

	private SoundTool()
	{
	}

	public bool IsMute()
	{
		// Stored as 1 or 0. A missing key counts as 0, so sound is on by default.
		return PlayerPrefs.GetInt(PREFS_KEY_MUTE, 0) == 1;
	}

	public void SwitchMute()
	{
		bool mute = !IsMute();
		PlayerPrefs.SetInt(PREFS_KEY_MUTE, mute ? 1 : 0);
		// Listeners receive the new mute value as a bool.
		SendEvent(SoundEvent.MUTE_UPDATE, mute);
	}

	/// <summary>
	/// 播放 Resources 下的音效
	/// </summary>
	public void PlaySoundEffect(string path)
	{
		PlaySound(_cache.FetchSound(path));
	}

	internal void PlaySound(NAudioClip clip)
	{
		// Muted playback and null clips return silently.
		if (IsMute() || clip == null)
			return;
		GRoot.inst.PlayOneShotSound(clip);
	}

	public void AddListener(SoundEvent eventType, Action<object> listener)
	{
		if (_list.ContainsKey(eventType))
		{
			// Removing before adding prevents duplicate registration of the same listener.
			_list[eventType] -= listener;
			_list[eventType] += listener;
		}
		else
			_list[eventType] = listener;
	}

	public void RemoveListener(SoundEvent eventType, Action<object> listener)
	{
		if (!_list.ContainsKey(eventType))
			return;
		_list[eventType] -= listener;
		if (_list[eventType] == null)
		{
			// The empty entry is removed so SendEvent finds nothing for this type.
			_list.Remove(eventType);
		}
	}

	private void SendEvent(SoundEvent eventType, object param)
	{
		Action<object> handler;
		if (_list.TryGetValue(eventType, out handler))
		{
			handler(param);
		}
	}
}
