/*
 * Event data pairing a tab item with its page model; both are set once in the constructor and are
 * only read afterwards.
 */
using System;

public sealed class TabChangeEventArgs : EventArgs
{
    private wsrss.controls.ExTabItem tabItem;
    private TabPageModel tabPage;

    public TabChangeEventArgs(wsrss.controls.ExTabItem tabItem, TabPageModel tabPage)
    {
        this.tabPage = tabPage;
        this.tabItem = tabItem;
    }

    public TabPageModel GetTabPage()
    {
        return tabPage;
    }

    public wsrss.controls.ExTabItem GetTabItem()
    {
        return tabItem;
    }
}
