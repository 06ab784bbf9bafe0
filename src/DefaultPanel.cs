/*
 * Tints board panels in a checkerboard of two greys by cell parity; Init caches the renderer that
 * UpdatePanel needs.
 */
using UnityEngine;

public class DefaultPanel : Panel
{
    SpriteRenderer spriteRenderer;

    static Color col1 = new Color32(92, 92, 92, 220);
    static Color col2 = new Color32(72, 72, 72, 220);
    #region Functions

    protected override void Init()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void UpdatePanel(Point pt)
    {
        // Cells whose x and y parity match get col1, the others col2: (0,0) and (1,1) get col1,
        // and (1,0) gets col2.
        if ((pt.y % 2) == 0)
        {
            if ((pt.x % 2) == 0)
            {
                spriteRenderer.color = col1;
            }
            else
            {
                spriteRenderer.color = col2;
            }
        }
        else
        {
            if ((pt.x % 2) == 0)
            {
                spriteRenderer.color = col2;
            }
            else
            {
                spriteRenderer.color = col1;
            }
        }
    }
    #endregion
}
