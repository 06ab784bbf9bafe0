/*
 * Drives a five-page how-to-play scroll view. Each time the popup opens, OnEnterPopup returns it
 * to the first page. The scroll page then reports page changes to OnChangedPage, which swaps the
 * Next button for OK on the last page and updates the page counter. Back, close and OK all close
 * the popup with no result.
 */
using UnityEngine;

public class HowToPlayPopupHandler : MonoBehaviour, IScrollPage, IHandlerBase, IPopupWnd
{
	[SerializeField]
	Camera cam;
	[SerializeField]
	GameObject curtain;

	public tk2dUIScrollPage _scrollPage;
	public tk2dTextMesh pageNum;
	public GameObject btnNext;
	public GameObject btnOk;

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
		// Resets to the first page with Next shown and OK hidden, so a reopened popup never starts
		// on the last page with the wrong button visible.
		_scrollPage.ChangePage(0, false, 0.5f);
		btnNext.SetActive(true);
		btnOk.SetActive(false);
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
    #region | IScrollPage |
    public void OnChangedPage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex)
  	{
		//인덱스는 0부터 시작. 화면 표시는 1부터
		btnNext.SetActive(pageIndex != 4);
		// The two buttons are exclusive and switch at index 4, the fifth page; index 2 gives the
		// label "3/5".
		btnOk.SetActive(pageIndex == 4);
		pageNum.text = string.Format("{0}/{1}", pageIndex + 1, 5);
		pageNum.Commit();
  	}

	public void OnUpdatePage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex)
    {
    }
	#endregion

	#region | OnClick(tk2dUIItem item) |
	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup(null);
	}

	void OnClickNext()
	{
		BMSoundHelper.Play("button_click");
		_scrollPage.GoToNextPage();
	}

	void OnClickOk()
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup(null);
	}
	#endregion
}
