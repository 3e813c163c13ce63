/*
 * Tracks a seven-day sign-in cycle in PlayerPrefs, where each sign-in advances the day and 7 wraps
 * to 1.
 */
using UnityEngine;
using LitJson;

public partial class GameModel {
	private void InitSignInfo() {
		signDay = PlayerPrefs.GetInt("sign_day", 1);
	}

	internal void OnSignIn() {
		signDay ++;
		if (signDay > 7) {
			signDay = 1;
		}
		PlayerPrefs.SetInt("sign_day", signDay);
		Message.Send(MsgType.LOBBY_SIGN_CHANGE);
	}


}
