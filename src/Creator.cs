/*
 * Turns a handle one full turn when Spin is called and puts it back upright on Reset.
 */
using UnityEngine;
using DG.Tweening;

public class Creator : Panel
{
    public GameObject handle;

    #region Functions

    /// <summary>
    /// 아이템을 꺼낸다.
    /// </summary>
    public void Spin()
    {
        if (handle == null)
            return;

        // The tween is tagged with this instance's id, so a Spin while the last turn is still
        // playing is ignored.
        if (DOTween.IsTweening(this.GetInstanceID()))
            return;

        BMSoundHelper.Play("dispenser_release");
        // FastBeyond360 lets the turn go all the way to 360 degrees rather than taking the
        // shortest path back to 0.
        handle.transform.DOLocalRotate(new Vector3(0, 0, 360), 0.5f, RotateMode.FastBeyond360).SetId(this.GetInstanceID()).SetEase(Ease.InCirc);
    }
    
    public override void Reset()
    {
        base.Reset();

        if(handle != null)
        {
            this.handle.transform.localRotation = Quaternion.identity;
        }
    }

    #endregion
}
