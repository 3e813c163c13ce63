/*
 * Binds a like button to one picture and stores like state in PlayerPrefs as lists of
 * comma-terminated ids, such as "12,40,". The "picture_liked" list holds the current liked state
 * and changes on each click. "picture_liked_clt" records pictures whose like was already reported,
 * so analytics and the local count rise only on a picture's first like, not after unliking and
 * liking again. Counts under 10 show state 0 with no number; from 10 up, the number is shown.
 * Clean detaches the click handler.
 */
using FairyGUI;
using UI.Lobby;
using UnityEngine;

public class LikePictureProxy
{
    private UIBtnLike _btnLike;
    private PictureInfo _info;
    private int _pictureId;

    public LikePictureProxy() {  }

    public void InitLikeBtn(UIBtnLike btnLike, PictureInfo info)
    {
        _btnLike = btnLike;
        _pictureId = info.id;
        _info = info;

        _btnLike.selected = hasMarked("picture_liked");
        _btnLike.onClick.Add(onLikeClick);

        // For example, 9 likes show state 0 with no text, while 10 likes show state 1 with "10".
        if (_info.likes < 10)
        {
            _btnLike.ctrlState.SetSelectedIndex(0);
        }
        else
        {
            _btnLike.ctrlState.SetSelectedIndex(1);
            _btnLike.text = _info.likes.ToString();
        }
    }

    private void onLikeClick(EventContext context)
    {
        if (hasMarked("picture_liked"))
        {
            Unlike();
            _btnLike.selected = false;
        }
        else
        {
            _btnLike.selected = true;
            MarkLike("picture_liked");

            if (!hasMarked("picture_liked_clt"))
            {
                AnalysticsUtil.PostLikeInfo(GameSltInfo.CurSltPictureId);
                AnalysticsUtil.OnPictureLike(GameSltInfo.CurSltPictureId, GameSltInfo.CurSltThemeId, GameSltInfo.CurSltPackId, GameSltInfo.pictureIdx, GameDataUtil.IsFreePicture(GameSltInfo.CurSltPictureId));
                MarkLike("picture_liked_clt");

                // Only the in-memory PictureInfo count rises; at the tenth like the button
                // switches to showing the number.
                _info.likes++;
                if (_info.likes < 10)
                {
                    _btnLike.ctrlState.SetSelectedIndex(0);
                }
                else
                {
                    _btnLike.ctrlState.SetSelectedIndex(1);
                    _btnLike.text = _info.likes.ToString();
                }
            }
        }
    }

    public void Clean()
    {
        _btnLike.onClick.Remove(onLikeClick);
        _btnLike = null;
    }

    #region Prefs
    private bool hasMarked(string prefs)
    {
        string strPrefs = PlayerPrefs.GetString(prefs, string.Empty);

        string strTag = _pictureId.ToString() + ",";

        // Adding a leading comma to both sides makes the match whole-id only: in ",112,5," the
        // search ",12," fails, while ",5," is found.
        return ("," + strPrefs).IndexOf("," + strTag) == -1 ? false : true;
    }

    private void MarkLike(string prefs)
    {
        string strPrefs = PlayerPrefs.GetString(prefs, string.Empty);

        string strTag = _pictureId.ToString() + ",";

        // Appends without checking, so callers check hasMarked first to avoid duplicate ids.
        strPrefs += strTag;

        PlayerPrefs.SetString(prefs, strPrefs);
    }

    private void Unlike()
    {
        _btnLike.selected = false;

        string strPrefs = PlayerPrefs.GetString("picture_liked", string.Empty);

        string strTag = _pictureId.ToString() + ",";

        // The same comma trick removes only the whole id, then Substring(1) drops the added comma:
        // "12,40," with tag "12," becomes ",40," and then "40,".
        strPrefs = ("," + strPrefs).Replace("," + strTag, ",").Substring(1);

        PlayerPrefs.SetString("picture_liked", strPrefs);
    }
    #endregion
}
