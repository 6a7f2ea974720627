/*
 * Checks how a channel's page rules pick items and fields out of a parsed page. The item path
 * pattern selects nodes; start, end offset and step trim and thin that list. Each field rule then
 * takes a child path and a substring of each item. The tests also cover failure reports, node
 * paths used as element ids in the preview, and the channel editor's search. That search fills a
 * result grid and stores the pattern it finds in the config, in channels.txt and in settings.txt.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class ScanTests : UiTest
{
    /// <summary>
    /// Keeps failure messages from both message-only overloads, and field values from the
    /// name/value overload, so a test can check what the scan reported.
    /// </summary>
    private sealed class Listener : IScanListener
    {
        public readonly List<string> Failures = new List<string>();
        public readonly List<string> Fields = new List<string>();

        public void Report(string message, ConfigNode node, string detail) { Failures.Add(message); }
        public void Report(string name, string value, ConfigNode node) { Fields.Add(value); }
        public void Report(List<string> values, ConfigNode node) { }
        public void ReportResults(List<string> values, ConfigNode node) { }
        public void Report(string message, ConfigNode node) { Failures.Add(message); }
    }

    [Fact]
    public void StartEndOffsetAndStepChooseTheItems()
    {
        wsrss.ConfigChannel channel = NewsChannel("News", null);
        channel.Options.PageRules.Start = 1;
        channel.Options.PageRules.EndOffset = 1;
        channel.Options.PageRules.Step = 2;
        // From the five list items, Start 1 drops "One" and EndOffset 1 drops "Five". That leaves
        // Two, Three and Four, and Step 2 keeps every second one: Two and Four.
        List<ChannelRecord> records = channel.Scan(Load(Page), null).Channel.Records;
        Assert.Equal(new[] { "Two", "Four" }, records.ConvertAll(record => record.Title));
    }

    [Fact]
    public void FieldRulesTakeTheirPartOfTheNodeBelowEachItem()
    {
        wsrss.ConfigChannel channel = NewsChannel("News", null);
        channel.Options.PageRules.TitleRule.Start = 1;
        // Start 1 with Length 2 cuts "One" down to "ne".
        channel.Options.PageRules.TitleRule.Length = 2;
        // The first child of the item has no child at index 5. The category comes back empty, and
        // the test expects no failure for it.
        channel.Options.PageRules.CategoryRule.SetPattern("0" + Sep + "5");
        // A pattern of just the separator gives the text of the whole item, "OneAnn2024-01-01".
        channel.Options.PageRules.GuidRule.SetPattern(Sep);
        Listener listener = new Listener();
        ChannelRecord record = channel.Scan(Load(Page), listener).Channel.Records[0];
        Assert.Equal("ne", record.Title);
        Assert.Equal("Ann", record.Author);
        Assert.Equal("file:///linked.html", record.Link);
        Assert.Equal(string.Empty, record.Category);
        Assert.Equal("OneAnn2024-01-01", record.Guid);
        Assert.Equal(new System.DateTime(2024, 1, 1), record.Date);
        // Six field rules have patterns and five of them found text; the category did not.
        Assert.Equal(6, record.FieldCount);
        Assert.Equal(5, record.GetFoundCount());
        Assert.Contains("Ann", listener.Fields);
        Assert.Empty(listener.Failures);
    }

    [Fact]
    public void APatternThatFindsNoItemIsAFailure()
    {
        wsrss.ConfigChannel channel = NewsChannel("News", null);
        ConfigNode root = Load(Page);
        Listener listener = new Listener();
        // No child at index 9, and no element under 0 then 0. Each scan returns no records and
        // reports one failure, which gives the count of two below.
        channel.Options.PageRules.SetPathPattern("9" + Sep + Wild);
        Assert.Empty(channel.Scan(root, listener).Channel.Records);
        channel.Options.PageRules.SetPathPattern("0" + Sep + "0" + Sep + Wild);
        Assert.Empty(channel.Scan(root, listener).Channel.Records);
        Assert.Equal(2, listener.Failures.Count);
    }

    [Fact]
    public void ThePreviewPageGivesEachElementItsPathAsId()
    {
        ConfigNode root = Load(Page);
        ConfigNode item = root.Find(P("1.0.0.2"));
        Assert.Equal(P("1.0.0.2"), item.GetPath());
        // An empty path finds the root itself, and a path past the last child gives null instead
        // of throwing.
        Assert.Same(root, root.Find(string.Empty));
        Assert.Null(root.Find(P("1.7")));

        WebBrowser preview = new WebBrowser();
        preview.DocumentText = root.GetHtml();
        // The HTML built for the preview sets each element's id to its node path. The browser can
        // then look the element up by that path and reach its siblings, the five list items.
        HtmlElement element = preview.Document.GetElementById(P("1.0.0.2"));
        Assert.Equal("ThreeCid2024-01-03", element.InnerText);
        Assert.Equal(5, element.Parent.Children.Count);
    }

    [Fact]
    public void TheSearchStepsToTheListAndItsButtonsStoreWhatItFound()
    {
        wsrss.ConfigChannel news = NewsChannel("News", WritePage(Page));
        // With no item pattern the editor form searches the page for one when it is shown, filling
        // resultSet as it goes.
        news.Options.PageRules.SetPathPattern(null);
        SaveConfig(news);
        ChannelEditorForm form = new ChannelEditorForm(news, Load(Page));
        DataTable rows = Get<DataSet>(form, "resultSet").Tables[0];
        Button next = Get<Button>(form, "nextButton");
        form.Show();
        // The search runs inside the message loop, so Pump lets it finish. Column 1 of row 2 holds
        // the third item's title.
        Pump(() => rows.Rows.Count == 5);
        Assert.Equal("Three", rows.Rows[2][1]);
        string found = "1" + Sep + "0" + Sep + "0" + Sep + Wild;
        Assert.Equal(found, Get<string>(form, "foundPath"));

        next.PerformClick();
        Assert.NotEqual(found, Get<string>(form, "foundPath"));
        // Next steps through other candidate patterns and turns itself off after the last one.
        while (next.Enabled)
        {
            next.PerformClick();
        }
        form.Dispose();

        form = new ChannelEditorForm(news, Load(Page));
        form.Show();
        Pump(() => Get<string>(form, "foundPath") != null);
        // OK stores the found pattern both in the saved config and as a "name=pattern" line in
        // channels.txt.
        Click(form, "okButton");
        AppConfig.load();
        Assert.Equal(found, AppConfig.getInstance().channels["News"].Options.PageRules.GetPathPattern());
        Assert.Contains("News=" + found, File.ReadAllLines(Path.Combine(AppConfig.GetFolder(), "channels.txt")));

        form = new ChannelEditorForm(news, Load(Page));
        form.Show();
        Click(form, "rememberButton");
        Assert.Contains("News=", File.ReadAllLines(Path.Combine(AppConfig.GetFolder(), "settings.txt")));

        // The rename drops the old key; a name another channel has gets a counter.
        SaveConfig(news, NewsChannel("Renamed", "file:///other.html"));
        form = new ChannelEditorForm(news, Load(Page));
        form.Show();
        // Configure opens a modal ChannelDialog, so the answer is set up before the click.
        WhenOpen<ChannelDialog>(dialog =>
        {
            Get<TextBox>(dialog, "nameTextBox").Text = "Renamed";
            Click(dialog, "okButton");
        });
        Click(form, "configureButton");
        AppConfig.load();
        Assert.Equal(new[] { "Renamed", "Renamed0" }, AppConfig.getInstance().channels.Keys.OrderBy(key => key));
        Assert.Equal("file:///other.html", AppConfig.getInstance().channels["Renamed"].Url);
    }

    [Fact]
    public void ASearchThatFindsNothingLeavesOkOff()
    {
        wsrss.ConfigChannel flat = NewsChannel("Flat", null);
        // In this page no pattern repeats, so the search finds no list.
        using (ChannelEditorForm form = new ChannelEditorForm(flat, Load("<html><body><p>Only</p><div><p>One</p></div></body></html>")))
        {
            // The search ends while the form is shown; the focus then passes to the empty grid.
            form.Show();
            Pump(() => !Get<Button>(form, "nextButton").Enabled);
            Assert.Null(Get<string>(form, "foundPath"));
            Assert.False(Get<Button>(form, "okButton").Enabled);
        }
    }
}
