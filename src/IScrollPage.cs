using UnityEngine;

/// <summary>
/// The owner of a tk2dUIScrollPage, told when the shown page changes.
/// </summary>
public interface IScrollPage
{
    void OnChangedPage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex);
    void OnUpdatePage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex);
}
