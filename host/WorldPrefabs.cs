// The host's part (stands in for the engine loading scenes and the phone): the world map's scene and its pooled
// level buttons.
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    static partial void RegisterWorld()
    {
        var world = PrefabBuilder.Register("WorldScene", new Dictionary<string, int> { { "themeAreas", 3 } }, typeof(WorldSceneHandler), typeof(Camera));
        var areas = world.GetComponent<WorldSceneHandler>().themeAreas;
        for (int i = 0; i < areas.Length; i++)
        {
            areas[i].area = (THEME_AREA)i;
            areas[i].name = "Area" + (i + 1);
            areas[i].gameObject.AddComponent<BoxCollider>();
            areas[i].gameObject.AddComponent<tk2dSprite>();
        }

        // A level button takes its own taps; its episode sign passes taps on to it.
        var level = PrefabBuilder.Register("LevelItem", new Dictionary<string, int> { { "stars", 3 } }, typeof(LevelItem));
        var item = level.GetComponent<LevelItem>();
        PrefabBuilder.AddButton(item.sign.gameObject, level, "OnClick");

        // The gift popup's button sends "Get", which is no OnClick method.
        var gift = Resources.Load<GameObject>("GiftPopup");
        PrefabBuilder.AddButton(PrefabBuilder.AddChild(gift, "Get"), gift, "Get");
    }
}
