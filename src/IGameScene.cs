/// <summary>
/// The handler at the root of a scene; Scene calls it when the scene is entered and left.
/// </summary>
public interface IGameScene
{
    void OnEnterScene(object param);
    void OnLeaveScene();
}
