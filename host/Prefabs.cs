// The host's part (stands in for the engine loading scenes and the phone): the scenes, popups and pooled effects
// that the engine would load by name, built with PrefabBuilder and registered with Resources.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    static readonly Type[] popups =
    {
        typeof(QuitPopupHandler), typeof(RatePopupHandler), typeof(SendFeedbackPopupHandler),
        typeof(ThankyouPopupHandler), typeof(ContinuePopupHandler), typeof(FailPopupHandler), typeof(PausePopupHandler),
        typeof(PlayReadyPopupHandler), typeof(RibbonPopupHandler), typeof(RewardPopupHandler), typeof(GiftPopupHandler),
        typeof(HavingFunPopupHandler), typeof(EpisodeClearPopupHandler), typeof(EpisodePurchasePopupHandler),
        typeof(SettingPopupHandler),
    };

    public static void RegisterAll()
    {
        PrefabBuilder.Register("MainScene", typeof(MainSceneHandler));
        PrefabBuilder.Register("MenuScene", typeof(MenuSceneHandler));
        PrefabBuilder.Register("LevelEditorScene", typeof(LevelEditorSceneHandler));
        foreach (var type in popups)
        {
            PrefabBuilder.Register(type.Name.Replace("Handler", ""), type);
        }
        PrefabBuilder.Register("HowToPlayPopup", new Dictionary<string, int> { { "pages", 5 } }, typeof(HowToPlayPopupHandler));

        // One store entry for each store item, named after it, with its buy button inside.
        var values = (STOREITEM[])Enum.GetValues(typeof(STOREITEM));
        var store = PrefabBuilder.Register("StorePopup", new Dictionary<string, int> { { "storeItems", values.Length } }, typeof(StorePopupHandler));
        var entries = store.GetComponent<StorePopupHandler>().storeItems;
        for (int i = 0; i < values.Length; ++i)
        {
            entries[i].storeItem = values[i];
            entries[i].name = values[i].ToString();
            PrefabBuilder.AddButton(PrefabBuilder.AddChild(entries[i].gameObject, "Buy"), store, "OnClickStoreItem");
        }

        // Nine cells, each its own button.
        var daily = PrefabBuilder.Register("DailyPopup", new Dictionary<string, int> { { "dailyCells", 9 } }, typeof(DailyPopupHandler));
        foreach (var cell in daily.GetComponent<DailyPopupHandler>().dailyCells)
        {
            PrefabBuilder.AddButton(cell.gameObject, daily, "OnClickCell");
        }

        // Pooled effects, by the names the code asks BMPool for.
        var crash = PrefabBuilder.Register("BlockCrash", typeof(BlockCrash)).GetComponent<BlockCrash>();
        crash.colors = new Color[6];
        crash.colorMaterials = Materials(6);
        crash.circleMaterials = Materials(2);
        crash.pieceMaterials = Materials(24);
        crash.icingColorMaterials = Materials(6);
        PrefabBuilder.Register("BlockPoint", typeof(BlockPoint));
        PrefabBuilder.Register("PopCoin", typeof(PopCoin));
        PrefabBuilder.Register("WordEffect", typeof(WordEffect));
        PrefabBuilder.Register("ConvertToSpecial", typeof(ParticlePlayer));

        RegisterWorld();
        RegisterPlay();
        RegisterBoard();
    }

    static Material[] Materials(int count)
    {
        var materials = new Material[count];
        for (int i = 0; i < count; ++i)
        {
            materials[i] = new Material();
        }
        return materials;
    }

    /// <summary>
    /// The world map, play scene and board engine register their prefabs in their own host files.
    /// </summary>
    static partial void RegisterWorld();
    static partial void RegisterPlay();
    static partial void RegisterBoard();
}
