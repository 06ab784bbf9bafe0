/*
 * Tracks which colours have been gathered into a pie panel and shows one object per gathered slot.
 * Enabling resets the flags for the panel's Type and refreshes the images; SetColor marks a slot,
 * and IsCollectColor reports when every slot is marked.
 */
using UnityEngine;

public class ColorPie : Panel
{
    public COLORPIE_TYPE Type;

    private bool[] _getColors;
    public GameObject[] colorObjs;

    private int[] colorIndexs;


    #region Unity

    void OnEnable()
    {
        Reset();
    }

    #endregion

    #region Functions

    private void Reset()
    {
        switch (Type)
        {
            case COLORPIE_TYPE.FIVE:
                _getColors = new bool[5];
				// The five-slot pie skips colour 4, so colour 5 maps to slot 4.
				colorIndexs = new int[]{0, 1, 2, 3, 5};
                break;
            case COLORPIE_TYPE.SIX:
                _getColors = new bool[6];
				colorIndexs = new int[]{0, 1, 2, 3, 4, 5};
                break;
        }

        SetImage();
    }

    public void SetColor(int colorIndex)
    {
        // Maps a colour index to its slot; in a FIVE pie, colour 4 gives -1 and is ignored.
        int index = System.Array.IndexOf(colorIndexs, colorIndex);
        Debug.Log("index : " + index + " colorIndex : " + colorIndex); 
        if (index == -1)
            return;

        _getColors[index] = true;
        colorObjs[index].SetActive(true);
    }

    public bool IsCollectColor()
    {
        // Loops over colorObjs, so it must have no more entries than the flag array, which holds 5
        // or 6.
        for (int i = 0, imax = colorObjs.Length; i < imax; i++)
        {
            if (_getColors[i] == false)
                return false;
        }

        return true;
    }

    private void SetImage()
    {
        for (int i = 0, imax = colorObjs.Length; i < imax; i++)
        {
            colorObjs[i].SetActive(_getColors[i]);
        }
    }

    #endregion
}
