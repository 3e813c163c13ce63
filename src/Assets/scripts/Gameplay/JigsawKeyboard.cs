/*
 * Wraps one static touch-screen keyboard and delivers its text to a single pending callback. Awake
 * registers the instance and creates the keyboard. OpenKeyboard stores the callback, and
 * LateUpdate polls every frame. When the keyboard reports done, the text goes to the callback
 * once, and CloseKeyboard then clears it.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;

public class JigsawKeyboard : MonoBehaviour {
    public static JigsawKeyboard Inst { get; private set; }

    /// <summary>
    /// Static, so every instance shares one keyboard; Inst refers to the instance that ran Awake
    /// most recently.
    /// </summary>
    private static IKeyboard _keyboard;
    private DelegateDef.calleeStr2Void _calleeInputDone = null;

    private void Awake() {
        Inst = this;
        InitKeyboard();
    }

    private void LateUpdate() {
        CheckDone();
    }

    private void InitKeyboard() {
        _keyboard = new TouchScreenKeyboard();
    }

    /// <summary>
    /// Without a keyboard, the callback runs immediately with an empty string.
    /// </summary>
    public void OpenKeyboard(string text, DelegateDef.calleeStr2Void calleeDone) {
        if (_keyboard != null) {
            _keyboard.Open(text, false, false, false, false, null, 0, false);
            _calleeInputDone = calleeDone;

            AdLabor.MayCauseGameBack();//in case, though Ad can't play
        } else {
            calleeDone(string.Empty);
        }
    }

    public void CloseKeyboard() {
        // The callback is cleared before closing, so a later done state delivers nothing.
        _calleeInputDone = null;
        if (_keyboard != null) {
            _keyboard.Close();
        }
    }

    private void CheckDone() {
        if (_keyboard == null) {
            return;
        }
        if (_keyboard.done && _calleeInputDone != null) {
            string content = _keyboard.GetInput();
            _calleeInputDone(content);
            CloseKeyboard();
        }
    }
}
