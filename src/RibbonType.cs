/// <summary>
/// Set in RibbonInfo.type to choose what RibbonPopup shows: goals or completion.
/// </summary>
public enum RibbonType
{
    GetMission,
    Complete,
}
