/*
 * Runs Program.Main with and without a channel name, answering the form each one opens from a
 * timer queued before the call. It also checks that the logger writes to standard error only at or
 * above the saved severity.
 */
using System.Data;
using System.IO;
using Xunit;

public class StartTests : UiTest
{
    [Fact]
    public void NoArgumentOpensPreferencesOnTheSavedChannels()
    {
        SaveConfig(NewsChannel("News", "file:///news.html"));
        string[] listed = null;
        // Main blocks in the form's modal loop, so the action runs from there and Cancel lets Main
        // return.
        WhenOpen<wsrss.forms.ConfigurationForm>(form =>
        {
            listed = new string[] { (string)Get<System.Windows.Forms.ListBox>(form, "lbChannelName").Items[0] };
            Click(form, "btnCancel");
        });
        Program.Main(new string[0]);
        Assert.Equal(new[] { "News" }, listed);
    }

    [Fact]
    public void AChannelNameOpensTheSearchOnThatChannelsPage()
    {
        wsrss.ConfigChannel news = NewsChannel("News", WritePage(Page));
        news.Options.PageRules.SetPathPattern(null);
        SaveConfig(news);
        int rows = 0;
        WhenOpen<ChannelEditorForm>(form =>
        {
            DataTable table = Get<DataSet>(form, "resultSet").Tables[0];
            // The search fills the table from the message loop after the form opens, so it is
            // pumped until rows appear.
            Pump(() => table.Rows.Count > 0);
            rows = table.Rows.Count;
            Click(form, "cancelButton");
        });
        Program.Main(new[] { "News" });
        Assert.Equal(5, rows);
    }

    [Fact]
    public void TheLoggerWritesOnlyAtOrAboveTheSavedLevel()
    {
        StringWriter output = new StringWriter();
        System.Console.SetError(output);
        Logger logger = new Logger("source");
        SettingsStore2.Instance.Severity = LogSeverity.Info;
        // Debug is below the saved Info level and writes nothing; Write logs at Info as "Info
        // source: shown 2".
        logger.Debug(null, "hidden {0}", new object[] { 1 });
        logger.Write(null, "shown {0}", new object[] { 2 });
        // Standard error is put back on the real stream so later output does not go into this
        // writer.
        System.Console.SetError(new StreamWriter(System.Console.OpenStandardError()) { AutoFlush = true });
        Assert.Equal("Info source: shown 2" + System.Environment.NewLine, output.ToString());
    }
}
