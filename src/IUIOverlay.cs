/// <summary>
/// A UI layer inside a scene; Scene calls it after the scene is entered and when it is left.
/// </summary>
public interface IUIOverlay
{
    void OnEnterUIOveray(object param);
    void OnLeaveUIOveray();
}
