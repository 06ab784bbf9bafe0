/*
 * Asks whether to send feedback: Yes opens the native feedback sender and closes the popup, while
 * No just closes it.
 */
using UnityEngine;

using PriveLio;

public class SendFeedbackPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	bool isClickClose = false;
	bool isClickYes = false;
		
	void Awake()
	{
		Director.InspectPublicField( this );
	}
	
	public void DoDataExchange()
	{
	}
	
	public void OnEnterPopup( object param )
	{
		// Both flags are cleared on every open, so each button acts only once per showing and
		// ignores repeat clicks.
		isClickClose = false;
		isClickYes = false;
		BMSoundHelper.Play( "popup" );
	}
	
	public void OnLeavePopup()
	{	
	}
	
	//----------------------------------------------
	void OnEscape()
	{
		Scene.ClosePopup();
	}

	void OnClickYes(tk2dUIItem item)
	{
		if(isClickYes == true)
			return;
		isClickYes = true;
		
		NativeInterface.SendFeedback( "contact@studio.example" );
		BMSoundHelper.Play( "button_click" );
		Scene.ClosePopup();
	}
	void OnClickNO(tk2dUIItem item)
	{
		if(isClickClose == true)
			return;
		isClickClose = true;
		
		BMSoundHelper.Play( "button_click" );
		Scene.ClosePopup();
	}
}
