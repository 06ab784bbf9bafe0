/// <summary>
/// The handler at the root of a popup; Scene calls it when the popup opens and closes.
/// </summary>
public interface IPopupWnd
{
    void OnEnterPopup(object param);
    void OnLeavePopup();
}
