/*
 * Event data for a tab item with its index and a selected flag. Only the flag can change after
 * construction, through SetSelected.
 */
using System;

public sealed class TabEventArgs : EventArgs
{
    private wsrss.controls.ExTabItem tabItem;
    private int index;
    private bool selected;

    public TabEventArgs(wsrss.controls.ExTabItem tabItem, int index, bool selected)
    {
        this.tabItem = tabItem;
        this.index = index;
        this.selected = selected;
    }

    public int GetIndex()
    {
        return index;
    }

    public wsrss.controls.ExTabItem GetTabItem()
    {
        return tabItem;
    }

    public bool IsSelected()
    {
        return selected;
    }

    /// <summary>
    /// Lets a handler change the flag on the shared event data object.
    /// </summary>
    public void SetSelected(bool selected)
    {
        this.selected = selected;
    }
}
