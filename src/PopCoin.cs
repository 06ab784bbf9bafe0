/*
 * Shows a pooled score popup: a coin with a sign and a number that rises, falls back, fades and
 * returns itself to the pool. Reset puts the object back to its base look with zero scale and
 * starts a 1.5 s timer that also returns it. SetText and SetScale then fill in the number and make
 * it visible, and Animate plays the motion. Without SetScale the popup stays at zero scale and
 * can't be seen.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class PopCoin : BMRecycler
{
    public tk2dSprite coin;
    public tk2dTextMesh text;
    public tk2dTextMesh sign;
    private float ANIMATION_SEC = 0.5f;

    /// <summary>
    /// Returns the object at 1.5 s even if Animate's tweens never finish or Animate is never
    /// called.
    /// </summary>
    private IEnumerator Run()
    {
        yield return new WaitForSeconds(1.5f);
        BMPool.Abandon(gameObject);
    }

    public override void Reset()
    {
        base.Reset();

        // The last use's fade may still run past its return to the pool at 1.0 s; it stops here
        // so it can't fade this use.
        HOTween.Kill(text);
        HOTween.Kill(sign);

        // Zero scale hides the popup until SetScale gives it a size.
        transform.localScale = Vector3.zero;
        coin.transform.localScale = Vector3.one;
        coin.transform.localPosition = Vector3.zero;

        coin.color = new Color(1f, 1f, 1f, 1f);
        // Text and sign go back to full alpha here because Animate fades them to zero.
        text.color = new Color(1f, 220f / 255f, 31f / 255f, 1f);
        sign.color = new Color(1f, 220f / 255f, 31f / 255f, 1f);

        text.transform.localScale = Vector3.one;
        sign.transform.localScale = Vector3.one;

        StartCoroutine(Run());
    }

    public void SetText(int _score)
    {
        // Zero counts as positive and shows "+0".
        if (_score >= 0)
        {
            sign.text = "+";
        }
        else
        {
            sign.text = "-";
        }
        // The sign is shown apart, so the number is always written without its minus.
        text.text = Mathf.Abs(_score).ToString();
        text.Commit();
        sign.Commit();
    }

    /// <summary>
    /// Sizes the popup by the score's magnitude. For example, -75 gives n = 75 and a scale of 1.6,
    /// 40 gives 1.3, and 100 or more gives 2.0.
    /// </summary>
    public void SetScale(int _score)
    {
        float scale = 1.0f;
        int n = Mathf.Abs(_score);
        if (n <= 40)
        {
            scale = 1.3f;
        }
        else if (n <= 99)
        {
            scale = 1.6f;
        }
        else if (n >= 100)
        {
            scale = 2.0f;
        }

        transform.localScale = Vector3.one * scale;
    }

    public void Animate()
    {
        Sequence sequence = new Sequence();

        // Moves up 3 units relative to where it starts, then yoyos back: two 0.5 s loops, 1.0 s in
        // all, after which the object goes back to the pool.
        TweenParms parms = new TweenParms().Prop("localPosition", Vector3.up * 3f, true).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseOutQuad).
            OnComplete(() => { BMPool.Abandon(gameObject); });
        sequence.Insert(0f, HOTween.To(transform, ANIMATION_SEC, parms));

        // The fade target keeps the text's RGB and drops only alpha. The same parms drive the
        // sign, so the sign also fades toward the text's color.
        Color c = text.color;
        parms = new TweenParms().Prop("color", new Color(c[0], c[1], c[2], 0f)).Ease(EaseType.Linear);
        // Fades start at 0.4 s and last 0.8 s, so they end at 1.2 s, after the move has finished.
        sequence.Insert(0.4f, HOTween.To(text, (ANIMATION_SEC*2-0.2f), parms));
        sequence.Insert(0.4f, HOTween.To(sign, (ANIMATION_SEC * 2 - 0.2f), parms));

        sequence.Play();
    }
}
