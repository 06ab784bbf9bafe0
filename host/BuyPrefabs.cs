// The host's part (stands in for the engine loading scenes and the phone): the play scene's popups that the play
// scene issue adds.
public static partial class Prefabs
{
    static partial void RegisterPlay()
    {
        PrefabBuilder.Register("BuyPopup", typeof(BuyPopupHandler));
    }
}
