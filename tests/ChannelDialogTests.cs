/*
 * Runs ChannelDialog, PageEditorControl and ConfigurationForm end to end on pages written to disk.
 * The tests pick items and fields the way page script would, check the pattern, range and preview
 * grid they produce, and check what is saved. Each dialog is handled in a WhenOpen callback
 * registered before the click that opens it. Then the test checks the configuration the form
 * holds, or the one reloaded from disk.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using wsrss.forms;
using Xunit;

public class ChannelDialogTests : UiTest
{
    private static PageEditorControl Open(ChannelDialog dialog, string url)
    {
        // Loads a page in the dialog and waits, through Pump, until the root node of the parsed
        // page exists, so that picks made afterwards find the nodes.
        Get<TextBox>(dialog, "urlTextBox").Text = url;
        Click(dialog, "loadButton");
        Pump(() => dialog.GetRootNode() != null);
        return Get<PageEditorControl>(dialog, "editor");
    }

    /// <summary>
    /// Picks the first and the last item as page script would, the first one through a click inside
    /// the item.
    /// </summary>
    private static void PickItems(PageEditorControl editor, string first, string last)
    {
        editor.jsElementSelected(first);
        // Entering the last-item box moves the next pick into it; without this step the second
        // pick would replace the first item.
        Call(editor, "lastItemTextBox_Enter", null, EventArgs.Empty);
        editor.jsElementSelected(last);
    }

    private static DataTable Rows(PageEditorControl editor)
    {
        // The preview grid's rows come from the first table, one row per item in range, with field
        // values starting in column 1.
        return Get<DataSet>(editor, "itemsDataSet").Tables[0];
    }

    [Fact]
    public void PlusAddsTheChannelWithTheRulesPickedOnItsPage()
    {
        // Saves the configuration first so that the form starts from a known state; the channel
        // check at the end reloads the file.
        SaveConfig();
        string url = WritePage(Page);
        using (ConfigurationForm form = new ConfigurationForm())
        {
            form.Show();
            WhenOpen<ChannelDialog>(dialog =>
            {
                Get<TextBox>(dialog, "nameTextBox").Text = "Added";
                // The first pick falls inside the first item, yet the pattern still names the
                // item's parent, and a last pick on the fifth item gives an EndOffset of 0.
                PickItems(Open(dialog, url), P("1.0.0.0.0"), P("1.0.0.4"));
                Click(dialog, "okButton");
            });
            Click(form, "buttonAddChannel");
            Assert.Contains("Added", Get<ListBox>(form, "lbChannelName").Items.Cast<string>());
            Click(form, "btnSave");
        }
        // Reloads from disk, so the assertions check the saved file rather than the form's memory.
        AppConfig.load();
        wsrss.ConfigChannel added = AppConfig.getInstance().channels["Added"];
        Assert.Equal(url, added.Url);
        Assert.Equal("1" + Sep + "0" + Sep + "0" + Sep + Wild, added.Options.PageRules.GetPathPattern());
        Assert.Equal(0, added.Options.PageRules.EndOffset);
    }

    [Fact]
    public void ConfigureShowsTheChannelAndARenameReplacesItsEntry()
    {
        string url = WritePage(Page);
        SaveConfig(NewsChannel("News", url));
        using (ConfigurationForm form = new ConfigurationForm())
        {
            form.Show();
            ListBox list = Get<ListBox>(form, "lbChannelName");
            // Selects the channel before the click that opens the dialog for it.
            list.SelectedIndex = 0;
            WhenOpen<ChannelDialog>(dialog =>
            {
                Assert.Equal("News", Get<TextBox>(dialog, "nameTextBox").Text);
                PageEditorControl editor = Open(dialog, url);
                // The saved rules are applied once the page has loaded, so the test waits for the
                // last-item box to fill.
                Pump(() => Get<TextBox>(editor, "lastItemTextBox").Text.Length > 0);
                Assert.Equal("1" + Sep + "0" + Sep + "0" + Sep + "0", Get<TextBox>(editor, "firstItemTextBox").Text);
                // Five rows means the saved range covers all five children of the item parent.
                Assert.Equal(5, Rows(editor).Rows.Count);
                Get<TextBox>(dialog, "nameTextBox").Text = "Changed";
                Get<NumericUpDown>(editor, "startUpDown").Value = 2;
                // Edits made before a cancel must not reach the configuration, which the Start
                // check below confirms.
                Click(dialog, "cancelButton");
            });
            Click(form, "buttonConfigureChannel");
            Assert.Equal(0, Get<AppConfig>(form, "_config").channels["News"].Options.PageRules.Start);

            WhenOpen<ChannelDialog>(dialog =>
            {
                Get<TextBox>(dialog, "nameTextBox").Text = "Renamed";
                Click(dialog, "okButton");
            });
            Click(form, "buttonConfigureChannel");
            // The rename replaces the old key instead of adding a second entry, and the URL moves
            // with it.
            Assert.Equal(new[] { "Renamed" }, list.Items.Cast<string>());
            Assert.Equal(new[] { "Renamed" }, Get<AppConfig>(form, "_config").channels.Keys);
            Assert.Equal(url, Get<AppConfig>(form, "_config").channels["Renamed"].Url);

            // A name another channel has, added or given in a rename, gets a counter.
            WhenOpen<ChannelDialog>(dialog =>
            {
                Get<TextBox>(dialog, "nameTextBox").Text = "Renamed";
                Click(dialog, "okButton");
            });
            Click(form, "buttonAddChannel");
            list.SelectedIndex = 1;
            WhenOpen<ChannelDialog>(dialog =>
            {
                Get<TextBox>(dialog, "nameTextBox").Text = "Renamed";
                Click(dialog, "okButton");
            });
            Click(form, "buttonConfigureChannel");
            // The original "Renamed" entry keeps its URL, so the counter went to the other
            // channel.
            Assert.Equal(new[] { "Renamed", "Renamed0" }, list.Items.Cast<string>());
            Assert.Equal(url, Get<AppConfig>(form, "_config").channels["Renamed"].Url);
        }
    }

    [Fact]
    public void PicksAndRangeEditsDriveThePreviewAndOkSavesTheRules()
    {
        using (ChannelDialog dialog = new ChannelDialog(null))
        {
            dialog.Show();
            // The preview grid is empty before a page is loaded.
            Get<DataGrid>(Get<PageEditorControl>(dialog, "editor"), "itemsGrid").Focus();
            PageEditorControl editor = Open(dialog, WritePage(Page));
            // Picks on items 0 and 3 of five children give an EndOffset of 5 - 3 - 1 = 1 and four
            // preview rows.
            PickItems(editor, P("1.0.0.0"), P("1.0.0.3"));
            Assert.Equal("1" + Sep + "0" + Sep + "0" + Sep + Wild, Get<TextBox>(editor, "patternTextBox").Text);
            Assert.Equal(1, Get<NumericUpDown>(editor, "endUpDown").Value);
            Assert.Equal(4, Rows(editor).Rows.Count);
            editor.jsElementSelected(P("1.0.0.4"));
            // A further pick while the last-item box has focus moves the end to the fifth child,
            // giving 5 - 4 - 1 = 0.
            Assert.Equal(0, Get<NumericUpDown>(editor, "endUpDown").Value);

            ElementRuleList rules = Get<ElementRuleList>(editor, "ruleList");
            rules.Select(0);
            // With rule 0 selected, a pick inside the third item sets that rule. It stores the
            // picked path, but its values come from each item in turn.
            editor.jsElementSelected(P("1.0.0.2.0"));
            Assert.Equal(P("1.0.0.2.0"), rules.GetPath(0));
            Assert.Equal("One", Rows(editor).Rows[0][1]);

            Get<NumericUpDown>(editor, "startUpDown").Value = 1;
            Get<NumericUpDown>(editor, "stepUpDown").Value = 2;
            // With Start 1, Step 2 and EndOffset 0 over five items, indices 1 and 3 are taken,
            // giving the second and fourth titles.
            Assert.Equal(new object[] { "Two", "Four" }, new[] { Rows(editor).Rows[0][1], Rows(editor).Rows[1][1] });

            Click(dialog, "okButton");
            wsrss.ConfigChannel.PageRules saved = dialog.getResult().Options.PageRules;
            Assert.Equal(1, saved.Start);
            Assert.Equal(2, saved.Step);
            Assert.Equal(0, saved.EndOffset);
            // The saved title rule is the picked path relative to its item: "0".
            Assert.Equal("0", saved.TitleRule.GetPattern());
        }

        // A list longer than the up-downs' default maximum of 100.
        using (ChannelDialog dialog = new ChannelDialog(null))
        {
            dialog.Show();
            string items = string.Concat(Enumerable.Range(1, 150).Select(i => "<li><b>Item " + i + "</b></li>"));
            PageEditorControl editor = Open(dialog, WritePage("<html><body><ul>" + items + "</ul></body></html>"));
            PickItems(editor, P("0.0.0"), P("0.9.0"));
            Assert.Equal("0" + Sep + Wild, Get<TextBox>(editor, "patternTextBox").Text);
            // Items 0 to 9 of 150 give Start 0, EndOffset 150 - 9 - 1 = 140 and 10 rows, which
            // shows the up-downs accept values over 100.
            Assert.Equal(new decimal[] { 0, 140, 10 }, new[] { Get<NumericUpDown>(editor, "startUpDown").Value, Get<NumericUpDown>(editor, "endUpDown").Value, Rows(editor).Rows.Count });
            Call(editor, "firstItemTextBox_Enter", null, EventArgs.Empty);
            PickItems(editor, P("0.110.0"), P("0.120.0"));
            // Items 110 to 120 give an EndOffset of 150 - 120 - 1 = 29 and 11 rows.
            Assert.Equal(new decimal[] { 110, 29, 11 }, new[] { Get<NumericUpDown>(editor, "startUpDown").Value, Get<NumericUpDown>(editor, "endUpDown").Value, Rows(editor).Rows.Count });
            // A last pick inside the first item gives that one item.
            Call(editor, "firstItemTextBox_Enter", null, EventArgs.Empty);
            PickItems(editor, P("0.5.0"), P("0.5.0"));
            Assert.Equal("0" + Sep + Wild, Get<TextBox>(editor, "patternTextBox").Text);
            // With the same item picked as first and last, the range is one item: Start 5,
            // EndOffset 150 - 5 - 1 = 144.
            Assert.Equal(new decimal[] { 5, 144, 1 }, new[] { Get<NumericUpDown>(editor, "startUpDown").Value, Get<NumericUpDown>(editor, "endUpDown").Value, Rows(editor).Rows.Count });
        }
    }

    [Fact]
    public void TheLinkButtonEditsTheFirstRecordsPageAsTheLinkedChannel()
    {
        string linked = WritePage("<html><body><div><p>A</p><p>B</p></div></body></html>");
        // The page's first record links to the written linked page, which has one div with two
        // paragraphs.
        wsrss.ConfigChannel news = NewsChannel("News", WritePage(Page.Replace("file:///linked.html", linked)));
        using (ChannelDialog dialog = new ChannelDialog(news))
        {
            dialog.Show();
            PageEditorControl editor = Open(dialog, news.Url);
            ElementRuleList rules = Get<ElementRuleList>(editor, "ruleList");
            // Index 5 in the rule order is the link rule, whose action button edits the linked
            // channel.
            rules.Select(5);
            WhenOpen<PageEditDialog>(page =>
            {
                // The linked editor opens on the first record's linked page: its first node has
                // the two paragraphs.
                Assert.Equal(2, page.GetRootNode().Find("0").Children.Count);
                Assert.Equal(linked, page.GetChannel().Url);
                Click(page, "okButton");
            });
            Get<Button>(rules.FieldControl, "actionButton").PerformClick();
            Assert.Equal(linked, dialog.GetChannel().Options.PageRules.LinkedChannel.Url);

            // A cancel while the linked page loads opens no linked-page editor.
            PreviewDialog preview = Get<PreviewDialog>(editor, "previewDialog");
            // Cancels the preview as soon as it appears, so the linked page's load is stopped
            // partway.
            preview.VisibleChanged += delegate { ((Button)preview.CancelButton).PerformClick(); };
            bool opened = false;
            // The callback is registered only inside this using block; it must not run, because
            // the cancel stops the editor from opening.
            using (WhenOpen<PageEditDialog>(page => { opened = true; page.Close(); }))
            {
                Get<Button>(rules.FieldControl, "actionButton").PerformClick();
            }
            Assert.False(opened);

            // With the item pattern cleared there is no first record to follow, so the action sets
            // an error on the field control instead.
            Get<TextBox>(editor, "patternTextBox").Text = string.Empty;
            Get<Button>(rules.FieldControl, "actionButton").PerformClick();
            Assert.NotEqual(string.Empty, Get<ErrorProvider>(dialog, "errorProvider").GetError(rules.FieldControl));
        }
    }
}
