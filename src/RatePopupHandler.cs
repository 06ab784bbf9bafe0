using UnityEngine;

public class RatePopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    bool isClickClose = false;
    bool isClickRate = false;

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
        isClickClose = false; 
        isClickRate = false;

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
		Scene.ClosePopup(null);
	}
	#endregion

    void ShowThankyouPopup()
    {
        PopupQueue.Show("ThankyouPopup");
    }

	#region | OnClick(tk2dUIItem item) |
	void OnClickRate(tk2dUIItem item)
	{
        if (isClickRate) { return; }
        isClickRate = true;

        DataContainer<Data.Root>.Data.gameData.record.Rated = true;
        DataContainer<Data.Root>.Data.gameData.SaveContext();

#if UNITY_EDITOR
#else
        PriveLio.Store.UncleBill.OpenStore(null, true);
#endif
        Invoke("ShowThankyouPopup", 1.0f);

        BMSoundHelper.Play("button_click");
        Scene.ClosePopup(null);
    }

	void OnClickNO(tk2dUIItem item)
	{
        if (isClickClose) { return; }
        isClickClose = true;

        BMSoundHelper.Play("button_click");
        Scene.ClosePopup(null);
    }
	#endregion
}
