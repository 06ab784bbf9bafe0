/*
 * Rotates a plate a quarter turn about z over half a second: clockwise (-90 degrees) for
 * PLATE_CLOCKWISE and counterclockwise otherwise. The true flag makes each rotation relative to
 * the current one.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class Plate : BMRecycler
{
    public void RotatePanel(ConveyorPanel.Info info)
    {
        float angle = 90f;
        if (info.ImageType == ConveyorPanel.IMAGE_TYPE.PLATE_CLOCKWISE)
        {
            angle = -90f;
        }
        // Completing the running tween first makes rapid calls finish the previous quarter turn
        // before the next one is added.
        HOTween.Complete(transform);
        var param = new TweenParms()
            .Prop("localRotation", new PlugQuaternion(new Vector3(0f, 0f, angle), EaseType.Linear, true));
        HOTween.To(transform, 0.5f, param);
    }   
}
