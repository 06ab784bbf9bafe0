/*
 * A block whose sprite is swapped by colour index, keeping a static count of enabled instances.
 * Reset restores the defaultIndex sprite; the renderer is cached in OnEnable, so ChangeColor
 * relies on the object having been enabled once.
 */
using UnityEngine;
using DG.Tweening;

public class Chameleon : Block
{
    static public int TotalCount
    { get; private set; }

    public int defaultIndex;
    public Sprite[] sprites;
    public int NextIndex
    { get; set; }

    SpriteRenderer spriteRenderer;

    #region Unity

    void OnEnable()
    {
        TotalCount++;
        if (spriteRenderer == null)
            spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void OnDisable()
    {
        TotalCount--;
    }

    public override void Reset()
    {
        base.Reset();
        ChangeColor(defaultIndex);
    }

    #endregion

    public void ChangeColor(int index)
    {
        spriteRenderer.sprite = sprites[index];
    }
}
