/*
 * Level-failed popup: shows "Level N" from the FailInfo it receives and returns a FAIL_RESULT to
 * the scene when it closes.
 */
using UnityEngine;
using Holoville.HOTween;

public class FailPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd {
    public Camera cam;
    public tk2dTextMesh title;

    private Sequence seq;
    private FailInfo info;

    void Awake() {
        Director.InspectPublicField(this);
    }

    #region IHandlerBase implementation
    public void DoDataExchange() {

    }
    #endregion

    #region IPopupWnd implementation
    public void OnEnterPopup(System.Object param) {
        // The param must be a FailInfo; any other type makes the cast throw.
        info = (FailInfo)param;
        title.text = string.Format("Level {0}", info.level.GlobalIndex);
        title.Commit();

        BMSoundHelper.Play("gameover");
        BMSoundHelper.Play("popup");
    }

    public void OnLeavePopup() {
    }
    #endregion

    #region UI Event
    void OnEscape() {
        Scene.ClosePopup(FAIL_RESULT.CLOSE);
    }

    /// <summary>
    /// The level button and escape both return CLOSE; only Replay returns REPLAY.
    /// </summary>
    void OnClickLevel(tk2dUIItem item) {
        BMSoundHelper.Play("button_click");
        Scene.ClosePopup(FAIL_RESULT.CLOSE);
    }

    void OnClickReplay(tk2dUIItem item) {
        BMSoundHelper.Play("button_click");
        Scene.ClosePopup(FAIL_RESULT.REPLAY);
    }
    #endregion
}
