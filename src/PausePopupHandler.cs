/*
 * Pause menu that reports the player's choice by closing with a PAUSE_RESULT value (resume,
 * restart or quit) for the caller to act on. It also edits the global sound and music switches
 * directly through toggle buttons, and can stack the how-to-play popup over itself.
 */
using UnityEngine;

public class PausePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	public tk2dUIToggleButton sfx;
	public tk2dUIToggleButton bgm;

	#region | IHanlderBase |
	void Awake()
	{
		Director.InspectPublicField(this);
	}

	public void DoDataExchange()
	{ }
	#endregion

            #region | IPopupWnd |
            public void OnEnterPopup(object param)
	{
		// Syncs the toggles to the current sound settings each time the popup opens, so they match
		// changes made elsewhere.
		sfx.IsOn = BMSoundHelper.EnableSFX;
		bgm.IsOn = BMSoundHelper.EnableBGM;

		BMSoundHelper.Play("popup");
	}


	public void OnLeavePopup()
	{
	}
	#endregion


    #region | Input Message Methods |
	// 네비게이션 'back' 버튼 입력
	void OnEscape()
	{
		// Back acts the same as Resume.
		Scene.ClosePopup(PAUSE_RESULT.RESUME);
	}
	#endregion


	#region | OnClick(tk2dUIItem item) |
	void OnClickResume(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup(PAUSE_RESULT.RESUME);
	}

	void OnClickRestart(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup(PAUSE_RESULT.RESTART);
	}

	void OnClickHelp(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		// Opens help on top without closing the pause popup or returning a result.
		Scene.ShowPopup("HowToPlayPopup", null, null);
	}

	void OnClickQuit(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup(PAUSE_RESULT.QUIT);
	}

	void OnToggleSFX(tk2dUIToggleButton toggleButton)
	{
		BMSoundHelper.EnableSFX = toggleButton.IsOn;
		BMSoundHelper.Play("button_click");
	}

	void OnToggleBGM(tk2dUIToggleButton toggleButton)
	{
		BMSoundHelper.Play("button_click");
		BMSoundHelper.EnableBGM = toggleButton.IsOn;

		// Only starts the music when it is switched on.
		if (BMSoundHelper.EnableBGM)
		{
			BMSoundHelper.PlayBGM("play_bgm");
		}
	}
	#endregion
}
