/*
 * Sets a portal's hole sprite and light color from one shared index. The two arrays run in
 * parallel with ten entries each, so index 3 loads "teleporter_yellow" and the matching yellow
 * tint.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
    public SpriteRenderer hole;
    public SpriteRenderer light;
    private string[] sprites = new string[] { "teleporter_red2", "teleporter_red", "teleporter_orange", "teleporter_yellow",
        "teleporter_green", "teleporter_blue2", "teleporter_blue", "teleporter_purple", "teleporter_purple2", "teleporter_gray" };
    /// <summary>
    /// Every tint has alpha 150/255, so the light stays partly see-through.
    /// </summary>
    private Color[] colors = new Color[] { new Color(243f / 255f, 83f / 255f, 104f / 255f, 150f / 255f), new Color(254f / 255f, 135f / 255f, 230f / 255f, 150f / 255f), new Color(252f / 255f, 147f / 255f, 62f / 255f, 150f / 255f), new Color(255f / 255f, 236f / 255f, 68f / 255f, 150f / 255f),
        new Color(70f / 255f, 247f / 255f, 155f / 255f, 150f / 255f), new Color(64f / 255f, 119f / 255f, 245f / 255f, 150f / 255f), new Color(39f / 255f, 249f / 255f, 254f / 255f, 150f / 255f), new Color(180f / 255f, 116f / 255f, 255f / 255f, 150f / 255f),
        new Color(142f / 255f, 64f / 255f, 134f / 255f, 150f / 255f), new Color(170f / 255f, 170f / 255f, 170f / 255f, 150f / 255f)  };

    public void SetSpriteRenderer(int index)
    {
        // Only indexes at or above the length fall back to 0. For example, 12 picks the first
        // sprite and color.
        if (index >= sprites.Length)
        {
            index = 0;
        }

        // The sprite is loaded from Resources by name on each call. If the load finds no Sprite,
        // "as" gives null.
        hole.sprite = Resources.Load(sprites[index], typeof(Sprite)) as Sprite;
        light.color = colors[index];
    }
}
