/*
 * Turns touch input into picking up, dragging, rotating and dropping pieces, with all drag state
 * held in static fields so UI code can start a pick through PickUpItemOnUI. While touchable is
 * true, Update runs MobileDevice each frame. A touch that begins picks the piece under the finger,
 * a touch that moves drags it, and a touch that ends calls RotateItem. On a later frame with no
 * touches, the held piece is dropped and the glue tips close. EditorMode gives a mouse version of
 * the same flow, with right-click rotation.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;

public class JigsawFinger : MonoBehaviour {
    /// <summary>
    /// Becomes true only after the touch has moved past the sensitivity threshold, and DropItem
    /// resets it. A tap therefore leaves it false, which allows rotation.
    /// </summary>
    public static bool Dragging { get; private set; }
    public static JigsawPiece piece { get; private set; }
    /// <summary>
    /// Not cleared on drop, so it keeps the last picked piece's Idx.
    /// </summary>
    public static int lastTouchPieceIdx = 0;

    private static GameObject draggedObject;

    /// <summary>
    /// Set in PickUpPiece and cleared in DropItem; while it is true, any second pick is refused.
    /// </summary>
    private static bool picked = false;

    /// <summary>
    /// Piece position minus touch position at pickup, so the piece keeps its grab point instead of
    /// snapping to the finger.
    /// </summary>
    private static Vector3 touchOffset;
    private static Vector3 posPickUp;

    private static Vector3 CurrentTouchPosition {
        get {
            return Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    /// <summary>
    /// When false, Update returns early, so a held piece is not dropped until input resumes.
    /// </summary>
    public static bool touchable = true;

    private void OnDestroy() {
        piece = null;
        draggedObject = null;
    }

    private void Update() {
        if (!touchable) {
            return;
        }
        MobileDevice();
    }

    private void EditorMode() {
        if (HasInput) {
            DragOrPickUp();
        } else {
            if (picked) {
                DropItem();
            }
            JigsawBlock.CloseGlueTips();
        }

        if (Input.GetMouseButtonDown(1)) {
            EditorRotate();
        }
    }
    /// <summary>
    /// Only touch 0 is read, and the Stationary and Canceled phases do nothing. The Ended frame
    /// runs RotateItem; the drop comes on the next frame, when touchCount is 0.
    /// </summary>
    private void MobileDevice() {
        if (Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
                PickUpItemOnStage();
            } else if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                DragItem();
            } else if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                RotateItem();
            }
        } else {
            if (picked) {
                DropItem();
            }
            JigsawBlock.CloseGlueTips();
        }

    }

    #region Pick/Drag/Rotate/Drop
    private void DragOrPickUp() {
        if (picked) {
            DragItem();
        } else {
            PickUpItemOnStage();
        }
    }

    private void DragItem() {
        if (piece == null) {
            return;
        }
        Vector3 pos = CurrentTouchPosition;
        // Before the first real drag, movement smaller than FingerMoveSensitivity on both axes
        // from the pickup point is ignored, so small jitter still counts as a tap.
        if (!Dragging) {
            Vector2 subVec = (Vector2)(pos - posPickUp);
            if (Mathf.Abs(subVec.x) < GlobalDef.FingerMoveSensitivity && Mathf.Abs(subVec.y) < GlobalDef.FingerMoveSensitivity) {
                return;
            }
        }

        piece.DragToPos(pos + touchOffset);

        Dragging = true;
        Message.Send(MsgType.GAME_PIECE_DRAGING, piece);
        // Pieces in a UI list trade holders with list pieces they are dragged over.
        if (piece.InList) {
            DetectUISwap();
        }
    }

    /// <summary>
    /// Lets UI code start a pick. It is ignored while a piece is already held or when the piece is
    /// null.
    /// </summary>
    public static void PickUpItemOnUI(JigsawPiece pieceOnUI) {
        if (picked || pieceOnUI == null) {
            return;
        }
        PickUpPiece(pieceOnUI);
    }
    private void PickUpItemOnStage() {
        if (picked) {
            return;
        }
        Vector3 posCurTouch = CurrentTouchPosition;
        // A zero direction makes the raycast a point test at the touch position.
        RaycastHit2D hit = Physics2D.Raycast(posCurTouch, Vector2.zero);

        if (hit.transform != null) {
            JigsawPiece pieceOnStage = hit.transform.GetComponent<JigsawPiece>();
            // Pieces on the UI are skipped here, and fixed pieces can't be picked; touching a
            // fixed piece shows the glue tips instead.
            if (pieceOnStage == null || pieceOnStage.isOnUI) {
                return;
            }
            if (pieceOnStage.isFixed) {
                JigsawBlock.PlayGlueTips();
            } else {
                PickUpPiece(pieceOnStage);
            }
        }
    }
    private static void PickUpPiece(JigsawPiece tgt) {
        piece = tgt;
        lastTouchPieceIdx = piece.Idx;

        // Raises the piece above others using an order value from JigsawUtil.Time2Order.
        piece.UpdateZOrder(JigsawUtil.Time2Order());
        piece.CastShadow(true);

        picked = true;
        draggedObject = piece.gameObject;
        posPickUp = CurrentTouchPosition;

        touchOffset = draggedObject.transform.position - posPickUp;

        SoundTool.inst.PlaySoundEffect("Sound/gameplay/pieces_pick");
    }

    private void RotateItem() {
        if (GlobalDef.LockOrent) {
            return;
        }
        // Rotates only after a tap: a piece is held and was never dragged.
        if (picked && !Dragging) {
            piece.RotatePieceOnClick();

            Message.Send(MsgType.GAME_PIECE_CLICK_ROTATE, piece);
        }
    }

    private bool HasInput {
        get {
            return Input.GetMouseButton(0);
        }
    }

    /// <summary>
    /// State is reset even when no piece is held. trigerCallee false suppresses only the message;
    /// the sound still plays.
    /// </summary>
    private static void DropItem(bool trigerCallee = true) {
        picked = false;
        draggedObject = null;
        if (piece != null) {
            piece.CastShadow(false);
            piece.Droped();

            if (trigerCallee) {
                Message.Send(MsgType.GAME_PIECE_DROPED, piece);
            }
            SoundTool.inst.PlaySoundEffect("Sound/gameplay/pieces_put");
        }

        Dragging = false;
        piece = null;
    }

    private void EditorRotate() {
        if (GlobalDef.LockOrent) {
            return;
        }
        Vector3 pos = CurrentTouchPosition;
        // Uses origin pos, direction pos and distance 0.5, and only the first hit is considered.
        // The piece is rotated without being picked up.
        RaycastHit2D[] result = Physics2D.RaycastAll(pos, pos, 0.5f);
        if (result.Length > 0) {
            RaycastHit2D hit = result[0];
            if (hit.transform != null) {
                JigsawPiece p = hit.transform.GetComponent<JigsawPiece>();
                if (p != null) {
                    p.RotatePieceOnClick();
                    Message.Send(MsgType.GAME_PIECE_CLICK_ROTATE, p);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Swaps with the first other list piece under the touch that is in the same list (main or
    /// not), then stops.
    /// </summary>
    private void DetectUISwap() {
        RaycastHit2D[] arrResult = Physics2D.RaycastAll(CurrentTouchPosition, Vector2.zero);
        for (int i = 0, tgtLen = arrResult.Length; i < tgtLen; ++i) {
            if (arrResult[i].transform == piece.transform) {
                continue;
            }
            JigsawPiece target = arrResult[i].transform.GetComponent<JigsawPiece>();
            if (target != null && target.InList && target.InMainList == piece.InMainList) {
                piece.SwapUIHolder(target);
                break;
            }
        }
    }
}
