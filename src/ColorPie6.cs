/*
 * Fixes this pie panel's Type to SIX by overriding the base property.
 */
using UnityEngine;

public class ColorPie6 : ColorPiePanel {
    public override COLORPIE_TYPE Type {
        get {
            return COLORPIE_TYPE.SIX;
        }
    }
}
