/*
 * A static stack of lobby states: pushing LOBBY clears it first, and popping an empty stack
 * returns LOBBY. Example: push LOBBY, then A; pops return A, then LOBBY, then LOBBY again.
 */
using System.Collections.Generic;

namespace UI.Lobby
{
	/// <summary>
	/// 统一参数传递到主界面
	/// </summary>
	public class LobbyUIStack
	{
		private static List<LOBBY_STATE> lstUIStackFromMain = new List<LOBBY_STATE>();

		public LobbyUIStack()
		{

		}

		public static void PushState(LOBBY_STATE state)
		{
			if(state == LOBBY_STATE.LOBBY)
			{
				lstUIStackFromMain.Clear();
			}
			lstUIStackFromMain.Add(state);
		}
		
		public static LOBBY_STATE PopState()
		{
			if(lstUIStackFromMain.Count == 0)
			{
				return LOBBY_STATE.LOBBY;
			}
			else
			{
				LOBBY_STATE ret = lstUIStackFromMain[lstUIStackFromMain.Count - 1];
				lstUIStackFromMain.RemoveAt(lstUIStackFromMain.Count - 1);
				return ret;
			}
		}
	}
}
