/*
 * Plays a looping squash-and-stretch idle animation on a penguin sprite and keeps its own static
 * count of enabled instances. The DOTween sequence is built once on the first enable, paused on
 * disable and resumed on later enables.
 */
using UnityEngine;
using DG.Tweening;

public class PenguinAni : MonoBehaviour
{
    Sequence idleSeq;

    public static int TotalCount { get; private set; }

    void OnEnable()
    {
        TotalCount++;

        AnimationIdle();
    }

    void OnDisable()
    {
        TotalCount--;

        // Pausing instead of killing keeps the sequence so the next OnEnable can resume it.
        if (idleSeq != null)
        {
            idleSeq.Pause();
        }
    }

    public void AnimationIdle()
    {
        if (idleSeq == null)
        {
            JMFUtils.autoScale(gameObject);
            // The scale captured after autoScale is the base for every keyframe; positioning and
            // keyframes are set up only on the first call.
            Vector3 origin_scale = transform.localScale;

            // 펭귄 발바닥이 바닥에 붙도록 조정함.
            Vector3 pos = transform.localPosition;
            // Lowers the sprite by half its rendered height, measured from the renderer bounds
            // after autoScale.
            pos.y = -renderer.bounds.size.y * 0.5f;
            transform.localPosition = pos;

            idleSeq = DOTween.Sequence();
            // A count of -1 loops forever. Each 1.2 second cycle goes wider and shorter, back to
            // base, taller and narrower, then back to base, 0.3 seconds per step.
            idleSeq.SetLoops(-1);

			idleSeq.Insert(0.0f, transform.DOScale(new Vector3(origin_scale.x * 1.05f, origin_scale.y * 0.95f, origin_scale.z * 1), 0.3f).SetEase(Ease.Linear));
            idleSeq.Insert(0.3f, transform.DOScale(new Vector3(origin_scale.x * 1.0f , origin_scale.y * 1.00f , origin_scale.z * 1), 0.3f).SetEase(Ease.Linear));
            idleSeq.Insert(0.6f, transform.DOScale(new Vector3(origin_scale.x * 0.95f, origin_scale.y * 1.05f, origin_scale.z * 1), 0.3f).SetEase(Ease.Linear));
            idleSeq.Insert(0.9f, transform.DOScale(origin_scale                     						      , 0.3f).SetEase(Ease.Linear));

			idleSeq.Play();
        }
        else
        {
            idleSeq.Play();
        }
	}
}
