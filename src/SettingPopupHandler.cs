/*
 * Settings popup whose toggles mirror the daily alarm, sound effect and music settings.
 * OnEnterPopup copies the stored values onto the toggles, and each toggle handler writes its new
 * state back.
 */
using UnityEngine;

using PriveLio;

public class SettingPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{

	public tk2dUIToggleButton dailyToggle;
	public tk2dUIToggleButton sfx;
	public tk2dUIToggleButton bgm;

	void Awake()
	{
		Director.InspectPublicField( this );
	}

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup( object param )
	{
		dailyToggle.IsOn = JPMAlarm.ReceiveDaily;
		
		sfx.IsOn = BMSoundHelper.EnableSFX;
		bgm.IsOn = BMSoundHelper.EnableBGM;
				
		BMSoundHelper.Play( "popup" );	
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play( "popup" );	
	}

	//----------------------------------------------
	void OnEscape()
	{
		Scene.ClosePopup();
	}
		
	void OnClickClose( tk2dUIItem item )
	{
		BMSoundHelper.Play( "button_click" );
		Scene.ClosePopup();
	}

	void OnToggleDaily(tk2dUIToggleButton toggleButton)
	{		
		// The setting is stored first, then the daily alarm is registered or unregistered to
		// match.
		JPMAlarm.ReceiveDaily = toggleButton.IsOn;
		if( toggleButton.IsOn == true )
			JPMAlarm.RegisterDaily();
		else
			JPMAlarm.UnregisterDaily();
		
		BMSoundHelper.Play( "button_click" );
	}

	void OnToggleSFX( tk2dUIToggleButton toggleButton )
	{	
		BMSoundHelper.EnableSFX = toggleButton.IsOn;
		
		BMSoundHelper.Play( "button_click" );
	}

	void OnToggleBGM(tk2dUIToggleButton toggleButton)
	{
		// The click sound plays before the music setting changes. Turning music on restarts the
		// background track; turning it off does nothing else here.
		BMSoundHelper.Play( "button_click" );
		BMSoundHelper.EnableBGM = toggleButton.IsOn;
        if( BMSoundHelper.EnableBGM )
		{
			BMSoundHelper.PlayBGM( "play_bgm", 0, true, true );
		}
	}
	
	void OnClickHowToPlay(tk2dUIItem item)
	{
		BMSoundHelper.Play( "button_click" );
		Scene.ShowPopup( "HowToPlayPopup" );
	}
	
	void OnClickSuppoert(tk2dUIItem item)
	{
		BMSoundHelper.Play( "button_click" );
		NativeInterface.SendFeedback( "contact@studio.example" );
	}
}
