/*
 * Shows a picture taken from a local cache or from a download, while ctrlState switches between
 * loading, done and none looks. AsyncShow picks the path. A file already marked loaded is read
 * from the local Illustrate/ folder by DelayLoad, either at once or after a random
 * one-to-two-second delay. Any other file goes through Load, which downloads it and passes the
 * bytes to OnDownLoaded. Both paths replace the held texture and then run the AsyncShow callback.
 * The _disposed and _showAfterLoad flags stop late callbacks from changing a disposed component.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using System;
using UnityEngine;

namespace UI.Common
{
	public class UIPictureLoadingCom : GComponent
	{
		public Controller ctrlState;
		public UILoadingCom comLoading;
		public GLoader imgPicture;

		public const string URL = "ui://qkml7bqkchpm27";

		public UIPictureLoadingCom()
		{
		}

		public static UIPictureLoadingCom CreateInstance()
		{
			return (UIPictureLoadingCom)UIPackage.CreateObject("Common", "PictureLoadingCom");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlState = GetController("ctrlState");
			comLoading = (UILoadingCom)GetChild("comLoading");
			imgPicture = (GLoader)GetChild("imgPicture");
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			// MAX is not a real state, so the first ChangeState call is never skipped as a repeat,
			// whatever its target.
			_curState = ASYNC_ICON_STATE.MAX;
		}

		public override void Dispose()
		{
			// Drops any pending delayed load and sets the flags that make in-flight callbacks
			// change nothing.
			TimeManager.Remove(DelayLoad, true);
			_disposed = true;
			_showAfterLoad = false;
			if (null != _tex) _tex.Dispose();
			calleeLoaded = null;
			base.Dispose();
		}

		string _strPictureUrl;
		string _strFileName;
		float _startSec;
		int _pictureId;
		bool _showAfterLoad;
		bool _disposed;
		NTexture _tex;
		DelegateDef.calleeVoid calleeLoaded;

		#region 重载界面
		public void AsyncShow(string name, int id, bool delay, DelegateDef.calleeVoid calleeLoad)
		{
			_showAfterLoad = true;
			calleeLoaded = calleeLoad;
			if (GameModel.inst.HasFileLoaded(name))
			{
				_pictureId = id;
				_strFileName = name;
				// Clearing the URL makes OnDownLoaded ignore any download still in flight from an
				// earlier Load.
				_strPictureUrl = null;
				ChangeState(ASYNC_ICON_STATE.LOADING);
				// Keeps at most one DelayLoad pending; the newest request replaces it.
				TimeManager.Remove(DelayLoad, true);
				if (delay)
				{
					TimeManager.Add(1f + UnityEngine.Random.Range(0f, 1f), DelayLoad, false, null);
				}
				else
				{
					DelayLoad();
				}
			}
			else
			{
				Load(name, id);
			}
		}

		public void Load(string name, int id, bool force = false)
		{
			_pictureId = id;
			// A request for the current name is ignored unless force is set. DelayLoad sets force
			// when the local copy is missing, so the download still happens.
			if (!force && _strFileName == name) return;
			_strFileName = name;
			_strPictureUrl = System.IO.Path.Combine(GamePath.IMG_RES_ROOT_URL, name);
			ChangeState(ASYNC_ICON_STATE.LOADING);

			_startSec = UnityEngine.Time.realtimeSinceStartup;
			JigsawAssetUtil.DownloadFile(_strPictureUrl, OnDownLoaded, System.IO.Path.Combine("Illustrate/", name));
		}

		private void OnDownLoaded(string url, byte[] param)
		{
			// Replies for any URL other than the latest request are stale and are dropped.
			if (url != _strPictureUrl) return;
			var gap = UnityEngine.Time.realtimeSinceStartup - _startSec;
			if (null != param)
			{
				ChangeState(ASYNC_ICON_STATE.DONE);
				GameModel.inst.MarkFileLoaded(_strFileName, false, true);
				CheckShowUp(param);

				AnalysticsUtil.CollectDownloadInfo(_pictureId, _strFileName, param.Length, gap, true);
			}
			else
			{
				ChangeState(ASYNC_ICON_STATE.NONE);
				AnalysticsUtil.CollectDownloadInfo(_pictureId, _strFileName, 0, gap, false);
			}
		}

		ASYNC_ICON_STATE _curState;

		private void ChangeState(ASYNC_ICON_STATE state)
		{
			if (_curState == state || _disposed) return;
			_curState = state;

			// The enum value doubles as the controller page index.
			ctrlState.SetSelectedIndex((int)_curState);
			imgPicture.visible = _showAfterLoad;
			touchable = _curState == ASYNC_ICON_STATE.DONE;
		}

		private void CheckShowUp(byte[] raw)
		{
			if (!_showAfterLoad) return;
			// The previous texture is disposed before it is replaced, so repeated shows do not
			// hold old textures.
			if (null != _tex) _tex.Dispose();
			var newTex = JigsawAssetUtil.GenTex(raw);
			_tex = new NTexture(newTex);
			imgPicture.texture = _tex;
			if (null != calleeLoaded) calleeLoaded();
		}

		void DelayLoad()
		{
			JigsawAssetUtil.FetchTexFromLocal(System.IO.Path.Combine("Illustrate/", _strFileName),
				(tex) =>
				{
					ChangeState(ASYNC_ICON_STATE.DONE);
					if (!_showAfterLoad) return;
					if (null == tex)
					{
						Load(_strFileName, _pictureId, true);
						return;
					}

					if (null != _tex) _tex.Dispose();
					_tex = new NTexture(tex);
					imgPicture.texture = _tex;
					if (null != calleeLoaded) calleeLoaded();
				}
			);
		}
		#endregion
	}
}
