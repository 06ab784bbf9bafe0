/*
 * Makes a board block own a PieceTracker and a BoxCollider, adding either one in Awake if the
 * prefab lacks it. Reset switches both back on and Release switches them off around the base pool
 * calls, and both stop any DOTween tweens still targeting the transform.
 */
using UnityEngine;

public class Block : BMRecycler
{
    public bool isShinable;

    public GamePiece Owner
    { get; set; }
    public PieceTracker PT
    { get; private set; }
    public BoxCollider BC
    { get; private set; }

    #region Unity
    // Use this for initialization
    void Awake()
    {
        PT = GetComponent<PieceTracker>();
        if (PT == null)
        {
            PT = gameObject.AddComponent<PieceTracker>();
        }

        BC = GetComponent<BoxCollider>();
        if (BC == null)
        {
            BC = gameObject.AddComponent<BoxCollider>();
        }
    }

    public override void Reset()
    {
        base.Reset();
        if (PT != null)
            PT.enabled = true;
        if (BC != null)
            BC.enabled = true;

        var sprite = GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            // A shinable block is tinted to half brightness; any other block gets plain white,
            // which clears a tint left from an earlier use.
            sprite.color = isShinable ? new Color(0.5f,0.5f,0.5f,1) : Color.white;
        }
        DG.Tweening.DOTween.Kill(this.transform);
    }

    public override void Release()
    {
        base.Release();
        if (PT != null)
            PT.enabled = false;
        if (BC != null)
            BC.enabled = false;

        DG.Tweening.DOTween.Kill(this.transform);
    }

    #endregion
}
