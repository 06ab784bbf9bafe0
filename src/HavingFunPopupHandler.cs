/*
 * Asks whether the player is enjoying the game: Yes queues the rate popup, No queues the feedback
 * popup, and escape just closes.
 */
using UnityEngine;

public class HavingFunPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd {

    void Awake() {
        Director.InspectPublicField(this);
    }

    #region IHandlerBase implementation
    public void DoDataExchange() {

    }
    #endregion

    #region IPopupWnd implementation
    public void OnEnterPopup(System.Object param) {
        BMSoundHelper.Play("popup");
    }

    public void OnLeavePopup() {

    }
    #endregion

    #region UI
    void OnEscape() {
        Scene.ClosePopup();
    }

    /// <summary>
    /// Closes this popup before queuing the next one.
    /// </summary>
    void OnClickYes(tk2dUIItem item) {
        Scene.ClosePopup();

        PopupQueue.Show("RatePopup");
        BMSoundHelper.Play("button_click");
    }

    void OnClickNO(tk2dUIItem item) {
        Scene.ClosePopup();

        PopupQueue.Show("SendFeedbackPopup");
        BMSoundHelper.Play("button_click");
    }
    #endregion
}
