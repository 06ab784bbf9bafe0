/*
 * Asks whether to leave the app. Quit calls the native application quit, while close and back just
 * dismiss the popup with no result.
 */
using UnityEngine;
using PriveLio;

public class QuitPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	[SerializeField]
	Camera cam;
	[SerializeField]
	GameObject curtain;

	#region | IHanlderBase |

	public void DoDataExchange()
	{ }
	#endregion

    #region | IPopupWnd |
    public void OnEnterPopup(object param)
    {
    }

    public void OnLeavePopup()
    {
    }
    #endregion

	#region | OnClick(tk2dUIItem item) |
	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup(null);
	}

	void OnClickQuit()
	{
		BMSoundHelper.Play("button_click");
		NativeInterface.ApplicationQuit();
	}
	#endregion

	// 네비게이션 'back' 버튼 입력
	void OnEscape()
	{
		Scene.ClosePopup(null);
	}

}
