using UnityEngine;

/// <summary>
/// Pages shown one at a time. The IScrollPage on this object or a parent is told of each change.
/// </summary>
public class tk2dUIScrollPage : MonoBehaviour
{
    public GameObject[] pages;

    int pageIndex;

    /// <summary>
    /// Shows the page at index and hides the others. The page is shown at once; the slide is not
    /// drawn here.
    /// </summary>
    public void ChangePage(int index, bool animate, float seconds)
    {
        pageIndex = index;
        for (int i = 0; i < pages.Length; ++i)
        {
            pages[i].SetActive(i == index);
        }

        for (var t = transform; t != null; t = t.parent)
        {
            var owner = t.GetComponent<IScrollPage>();
            if (owner != null)
            {
                owner.OnChangedPage(this, pages[index], index);
                break;
            }
        }
    }

    /// <summary>
    /// Nothing happens on the last page.
    /// </summary>
    public void GoToNextPage()
    {
        if (pageIndex < pages.Length - 1)
        {
            ChangePage(pageIndex + 1, true, 0.5f);
        }
    }
}
