/// <summary>
/// Scene handlers implement it; PlaySceneHandler's DoDataExchange does nothing.
/// </summary>
public interface IHandlerBase
{
    void DoDataExchange();
}
