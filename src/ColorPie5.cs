/*
 * Fixes this pie panel's Type to FIVE by overriding the base property.
 */
using UnityEngine;

public class ColorPie5 : ColorPiePanel
{
    public override COLORPIE_TYPE Type 
    {   get 
        {
            return COLORPIE_TYPE.FIVE; 
        }
    }
}
