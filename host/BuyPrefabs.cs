// The host's part (stands in for the engine loading scenes and the phone): the play scene's popups that the play
// scene issue adds or shapes.
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    static partial void RegisterPlay()
    {
        PrefabBuilder.Register("BuyPopup", typeof(BuyPopupHandler));

        // Three booster slots and three stars; the tutorial's message and hand sit in its root, the mask's button in the mask.
        var ready = PrefabBuilder.Register("PlayReadyPopup", new Dictionary<string, int> { { "items", 3 }, { "stars", 3 } }, typeof(PlayReadyPopupHandler)).GetComponent<PlayReadyPopupHandler>();
        ready.msg.transform.parent = ready.tutorial.transform;
        ready.tutorial.transform.parent = ready.tutorialRoot.transform;
        ready.hand.transform.parent = ready.tutorialRoot.transform;
        ready.transform.Find("Mask").parent = ready.itemMask.transform;

        // The goal slots sit inside the goal strip, so the fireworks ribbon hides them.
        var ribbon = Resources.Load<GameObject>("RibbonPopup").GetComponent<RibbonPopupHandler>();
        foreach (var slot in ribbon.missions)
        {
            slot.transform.parent = ribbon.mission.transform;
        }
    }
}
