/*
 * Checks that each Set on the channel and settings stores is written to its file at once, where a
 * new instance reads it back.
 */
using System.IO;
using Xunit;

public class StoreTests : UiTest
{
    [Fact]
    public void SetWritesTheFileThatTheNextRunReads()
    {
        ChannelStore.Instance.Set("News", "1" + Sep + Wild);
        ChannelStore.Instance.Set("Other", "a;b");
        SettingsStore2.Instance.Severity = LogSeverity.Error;
        // A value may hold "=": a store read back from the file writes it whole.
        ChannelStore.Instance.Set("Query", "list?page=2");
        // This store loads channels.txt and then writes every entry back. The assertions show
        // "Query" keeps its text after the first "=".
        new ChannelStore().Set("News", "1" + Sep + Wild);

        string[] lines = File.ReadAllLines(Path.Combine(AppConfig.GetFolder(), "channels.txt"));
        Assert.Contains("News=1" + Sep + Wild, lines);
        Assert.Contains("Other=a;b", lines);
        Assert.Contains("Query=list?page=2", lines);
        Assert.Equal(LogSeverity.Error, new SettingsStore2().Severity);
        // The severity is shared by every test, so it goes back to Info.
        SettingsStore2.Instance.Severity = LogSeverity.Info;
    }
}
