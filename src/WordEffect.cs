/*
 * Shows a pooled word popup. ShowWord hides both visuals, plays a sound chosen by word type, and
 * builds one HOTween sequence that grows, fades and lifts either the word sprite or the lollipop
 * pieces. When the sequence completes, the object returns itself through BMPool.Abandon. Reset
 * restores full opacity and the origin position for reuse, and OnDisable kills a running sequence.
 */
using UnityEngine;
using Holoville.HOTween;

public class WordEffect : BMRecycler
{
    /// <summary>
    /// The WORD_TYPE integer value indexes this array for both the sound name and the sprite name,
    /// so the enum order must match it; a value past the end throws.
    /// </summary>
    private static readonly string[] WORDS = {"good", "great", "fantastic", "perfect", "awesome", "crazy", "shuffling", "bonustime"};

    public tk2dSprite image;
    public GameObject lollipop;
    public GameObject[] lollipopObj;
    public tk2dSprite[] lollipopSprites;
    
    WORD_TYPE wordType;
    Sequence seq;

    public override void Reset()
    {
        base.Reset();

        // Undoes the rise to y 4.5 that both sequences end with.
        transform.localPosition = Vector3.zero;
        
        for (var i = 0; i < lollipopSprites.Length; i++)
        {
            lollipopSprites[i].color = Color.white;
        }

        image.color = Color.white;
    }

    void OnDisable()
    {
        if (seq != null)
        {
            seq.Kill();
            seq = null;
        }
    }

    public void ShowWord(WORD_TYPE _wordType)
    {
        lollipop.SetActive(false);
        image.gameObject.SetActive(false);
        // Both visuals are hidden first so a reused object shows only the branch picked below.
        wordType = _wordType;

        if (wordType == WORD_TYPE.SHUFFLE)
        {
            BMSoundHelper.Play("change_block");
            ShowEffect();
        }
        else if (wordType == WORD_TYPE.BONUS)
        {
            BMSoundHelper.Play("bonus_time");
            ShowEffectLollipop();
        }
        else
        {
            BMSoundHelper.Play("compose_" + WORDS[(int) wordType]);
            ShowEffect();
        }
    }

    void ShowEffect()
    {
        image.gameObject.SetActive(true);
        image.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        image.spriteName = WORDS[(int) wordType];
        // Runs after the last tween ends and hands this object back to the pool.
        seq = new Sequence(new SequenceParms().OnComplete(() => 
        {
            BMPool.Abandon(gameObject);
        }));
        
        // animate
        var parms = new TweenParms().Prop("localScale", Vector3.one * 1.1f).Ease (EaseType.EaseOutBack);
        // The word scales from 0.1 to 1.1 over 0.8 s with overshoot, holds, then fades and rises
        // for 0.1 s from 1.3 s, so the pool return comes at 1.4 s.
        seq.Insert(0, HOTween.To(image.transform, 0.8f, parms));
        
        parms = new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f));
        seq.Insert(1.3f, HOTween.To(image, 0.1f, parms));

        parms = new TweenParms().Prop("localPosition", new Vector3(0f, 4.5f, 0f));
        seq.Insert(1.3f, HOTween.To(transform, 0.1f, parms));

        seq.Play ();
    }

    void ShowEffectLollipop()
    {
        lollipop.SetActive(true);
        for (var i = 0; i < lollipopObj.Length; i++)
        {
            lollipopObj[i].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }
        
        seq = new Sequence(new SequenceParms().OnComplete(() => 
        {
            BMPool.Abandon(gameObject);
        }));

        // animate
        var parms = new TweenParms().Prop("localScale", Vector3.one).Ease (EaseType.EaseOutBack);
        // Each piece starts 0.1 s after the previous one; with four pieces the last starts at 0.3
        // s and settles at 1.1 s, before the shared fade at 1.6 s.
        for (var i = 0; i < lollipopObj.Length; i++)
        {
            seq.Insert(i * 0.1f, HOTween.To(lollipopObj[i].transform, 0.8f, parms));
        }
        
        parms = new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f));
        for (var i = 0; i < lollipopSprites.Length; i++)
        {
            seq.Insert(1.6f, HOTween.To(lollipopSprites[i], 0.1f, parms));
        }

        parms = new TweenParms().Prop("localPosition", new Vector3(0f, 4.5f, 0f));
        // Ends at 1.7 s, which completes the sequence.
        seq.Insert(1.6f, HOTween.To(transform, 0.1f, parms));

        seq.Play ();
    }
}
