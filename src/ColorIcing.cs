/*
 * Loops a two-frame idle animation while enabled: sprite 0 shows for 1.5 s, then sprite 1 for 0.2
 * s, repeating. The coroutine is started and stopped by its string name, which lets OnDisable and
 * StopAnimationStardustIdle end it; re-enabling restarts it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ColorIcing : MonoBehaviour
{
    public Sprite[] sprites;

    SpriteRenderer spriteRenderer;

    #region Unity

    void OnEnable()
    {
        if (spriteRenderer == null)
            spriteRenderer = GetComponent<SpriteRenderer>();

        StartCoroutine("CoAnimationIdle");
    }

    void OnDisable()
    {
        StopCoroutine("CoAnimationIdle");
    }

    #endregion

    #region Functions

    public void StopAnimationStardustIdle()
    {
        StopCoroutine("CoAnimationIdle");
    }

    IEnumerator CoAnimationIdle()
    {
        while (true)
        {
            spriteRenderer.sprite = sprites[0];

            yield return new WaitForSeconds(1.5f);

            spriteRenderer.sprite = sprites[1];

            yield return new WaitForSeconds(0.2f);
        }
    }

    #endregion
}
