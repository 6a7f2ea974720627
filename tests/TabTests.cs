/*
 * Checks which tab page is shown when preferences opens, and that a mouse down on a tab header
 * selects and shows that page. It also checks that a TabSelecting handler can refuse a change,
 * keeping the old tab and raising no TabChanged.
 */
using System.Windows.Forms;
using wsrss.controls;
using Xunit;

public class TabTests : UiTest
{
    [Fact]
    public void PreferencesOpensOnChannelsAndAHeaderClickShowsItsPage()
    {
        using (wsrss.forms.ConfigurationForm form = new wsrss.forms.ConfigurationForm())
        {
            form.Show();
            TabPanel panel = Get<TabPanel>(form, "exTabPanel1");
            ExTabItem options = Get<ExTabItem>(form, "tabItemOptions");
            ExTabItem channels = Get<ExTabItem>(form, "tabItemChannels");
            Assert.True(channels.Visible);
            Assert.False(options.Visible);

            // In this layout the point (10, 10) lands on the options header, as the assertions
            // below show.
            Call(panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            Assert.True(options.Visible && options.Selected);
            Assert.False(channels.Visible || channels.Selected);
        }
    }

    [Fact]
    public void AVetoKeepsTheSelection()
    {
        TabPanel panel = new TabPanel();
        ExTabItem first = new ExTabItem();
        ExTabItem second = new ExTabItem();
        panel.Items.AddRange(new ExTabItem[] { first, second });
        // Adding items to the panel makes the panel their parent.
        Assert.Same(panel, second.Parent);
        panel.setSelectedTab(first);
        int changes = 0;
        // The handler refuses only index 1, the second tab, so the switch below is vetoed.
        panel.TabSelecting += (sender, e) => e.SetSelected(e.GetIndex() != 1);
        panel.TabChanged += (sender, e) => changes++;

        panel.setSelectedTab(second);

        Assert.True(first.Selected && first.Visible);
        Assert.False(second.Selected);
        Assert.Equal(0, changes);
    }
}
