/*
 * Thank-you popup that grants 50 coins under the "rate" source each time it opens, and closes on
 * OK or escape.
 */
using UnityEngine;

using PriveLio;

public class ThankyouPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{

	void Awake()
	{
		Director.InspectPublicField( this );
	}

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup( object param )
	{
		BMSoundHelper.Play( "popup" );
		
		Wallet.Gain( "coin", 50, "rate" );
	}

	public void OnLeavePopup()
	{
	}

	//----------------------------------------------
	void OnEscape()
	{
		Scene.ClosePopup();
	}

	void OnClickOK( tk2dUIItem item )
	{
		BMSoundHelper.Play( "button_click" );
		Scene.ClosePopup();
	}
}
