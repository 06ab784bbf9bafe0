/*
 * Tells the player how many more stars an episode needs, and closes with false from the close
 * button or escape.
 */
using UnityEngine;
using PriveLio.Diagnostics;
using Data;

public class EpisodePurchasePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd {
    public tk2dTextMesh requireStarCountText;

    private Episode episode;

    void Awake() {
        Director.InspectPublicField(this);
    }

    #region IHandlerBase implementation
    public void DoDataExchange() {
    }
    #endregion

    #region IPopupWnd implementation
    public void OnEnterPopup(System.Object param) {
        Debugger.Assert(param is Episode, "EpisodePurchasePopupHandler.OnEnterPopup : Param is wrong.");

        episode = (Episode)param;
        SetRequireStarCount();
    }

    public void OnLeavePopup() {
        
    }
    #endregion

    void SetRequireStarCount() {
        Debugger.Assert(episode != null, "EpisodePurchasePopupHandler.SetRequireStarCount : Param is wrong.");

        // Stars still missing, e.g. 50 required with 38 earned shows "12"; nothing clamps the
        // value at zero.
        int starCount = episode.requireStarCount - DataContainer<Root>.Data.TotalStarCount;
        requireStarCountText.text = starCount.ToString();
        requireStarCountText.Commit();
    }

    #region UI Event
    /// <summary>
    /// Escape is ignored while the scene is blocked; the close button has no such check.
    /// </summary>
    void OnEscape() {
        if (Scene.IsBlocked) {
            return;
        }

        Scene.ClosePopup(false);
    }
    
    void OnClickClose(tk2dUIItem item) {
        BMSoundHelper.Play("button_click");
        Scene.ClosePopup(false);
    }
    #endregion
}
