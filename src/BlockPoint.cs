/*
 * Shows a floating score number from the pool. ShowPoint tints and fills a tk2d text mesh, lifts
 * it and fades it out, then abandons the object to BMPool. Reset returns the text to its local
 * origin, undoing the rise.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class BlockPoint : BMRecycler
{
    public tk2dTextMesh text;

    /// <summary>
    /// Seven palette entries, so colorIndex runs from 0 to 6, with 6 giving white.
    /// </summary>
    Color[] colors = new Color[]
    {
        new Color (255.0f/255.0f, 63.0f/255.0f,63.0f/255.0f, 1),
        new Color (255.0f/255.0f, 240.0f/255.0f,0.0f/255.0f, 1),
        new Color (76.0f/255.0f, 253.0f/255.0f,54.0f/255.0f, 1),
        new Color (0.0f/255.0f, 204.0f/255.0f,255.0f/255.0f, 1),
        new Color (254.0f/255.0f, 71.0f/255.0f,255.0f/255.0f, 1),
        new Color (255.0f/255.0f, 140.0f/255.0f,27.0f/255.0f, 1),
        Color.white,
    };



    #region Unity

    public override void Reset()
    {
        base.Reset();
        this.text.transform.localPosition = Vector3.zero;
    }

    #endregion

    #region Functions

    public void ShowPoint(int colorIndex, int point)
    {
        text.color = colors[colorIndex];
        text.text = point.ToString();
        // Commit applies the new colour and text to the mesh before the tweens start.
        text.Commit();

        var col = text.color;
        col.a = 0.0f;

        Sequence seq = DOTween.Sequence();
        // Rises 1 unit in 0.4 s; the fade starts at 0.7 s and lasts 0.3 s, so the object is
        // abandoned at about 1.0 s.
        seq.Append(text.transform.DOLocalMoveY(1, 0.4f).SetEase(Ease.Linear));
        seq.Insert(0.7f, DOTween.To(() => text.color, x => text.color = x, col, 0.3f));
        seq.OnComplete(() => 
            {
                BMPool.Abandon(this.gameObject);
            });
    }

    #endregion
}
