/*
 * Drives the preferences form through reflection and button clicks. Save must write the delay, the
 * notification flags, the log level and the channels, and a fresh AppConfig.load must read them
 * back. Cancel must discard every edit, including a deleted channel. The tests also cover checking
 * the delay text, editing and deleting channels on the channels tab, and exporting a channel and
 * importing it again.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using wsrss.forms;
using Xunit;

public class ConfigurationTests : UiTest
{
    [Fact]
    public void SaveKeepsTheOptionsAcrossARestartAndCancelKeepsNone()
    {
        SaveConfig(NewsChannel("News", "file:///news.html"));
        using (ConfigurationForm form = new ConfigurationForm())
        {
            form.Show();
            Get<TextBox>(form, "tbChannelDelay").Text = "45";
            Get<CheckBox>(form, "checkAdverts").Checked = true;
            Get<CheckBox>(form, "checkWarnings").Checked = false;
            // Leaving "Errors" at its default, while turning adverts on and warnings off, gives
            // the ERROR | ADVERT flags asserted after the reload.
            Get<ComboBox>(form, "cbLogLevel").SelectedItem = LogSeverity.Warning;
            Click(form, "btnSave");
        }
        AppConfig.load();
        Assert.Equal(45, AppConfig.getInstance().delay);
        Assert.Equal(ConfNotification.ERROR | ConfNotification.ADVERT, AppConfig.getInstance().actif);
        // A new SettingsStore2 reads the level from disk, which shows that the Save button wrote
        // it rather than only keeping it in memory.
        Assert.Equal(LogSeverity.Warning, new SettingsStore2().Severity);
        Assert.Contains("News", AppConfig.getInstance().channels.Keys);

        using (ConfigurationForm form = new ConfigurationForm())
        {
            form.Show();
            Get<TextBox>(form, "tbChannelDelay").Text = "99";
            Get<CheckBox>(form, "checkErrors").Checked = false;
            ListBox list = Get<ListBox>(form, "lbChannelName");
            list.SelectedIndex = 0;
            // The channel is deleted in the form before Cancel. The Contains check after the
            // reload shows the deletion never reached the saved file.
            Click(form, "buttonDelChannel");
            Click(form, "btnCancel");
        }
        AppConfig.load();
        Assert.Equal(45, AppConfig.getInstance().delay);
        Assert.Equal(ConfNotification.ERROR | ConfNotification.ADVERT, AppConfig.getInstance().actif);
        Assert.Contains("News", AppConfig.getInstance().channels.Keys);
        // The severity store is shared by the whole run, so the level goes back to Info for the
        // tests that follow.
        SettingsStore2.Instance.Severity = LogSeverity.Info;
    }

    [Fact]
    public void OnlyPlainDigitsPassAsTheDelay()
    {
        using (ConfigurationForm form = new ConfigurationForm())
        {
            TextBox delay = Get<TextBox>(form, "tbChannelDelay");
            ErrorProvider errors = Get<ErrorProvider>(form, "errorProvider1");
            delay.Text = "-5";
            CancelEventArgs bad = new CancelEventArgs();
            // The handler is called directly with its own CancelEventArgs, so the form need not be
            // shown. "-5" is refused because of its sign, and the message goes on the error
            // provider against the text box.
            Call(form, "textBoxDelay_Validating", delay, bad);
            Assert.True(bad.Cancel);
            Assert.Equal("The delay must be a whole number of seconds.", errors.GetError(delay));

            delay.Text = "30";
            CancelEventArgs good = new CancelEventArgs();
            Call(form, "textBoxDelay_Validating", delay, good);
            Assert.False(good.Cancel);
        }
    }

    [Fact]
    public void TheChannelsTabShowsAndEditsTheSelectedChannel()
    {
        wsrss.ConfigChannel news = NewsChannel("News", "file:///news.html");
        news.channelAdvert = "advert";
        news.channelFontFamily = "Serif";
        SaveConfig(news, NewsChannel("Second", "file:///2.html"), NewsChannel("Third", "file:///3.html"));
        using (ConfigurationForm form = new ConfigurationForm())
        {
            form.Show();
            ListBox list = Get<ListBox>(form, "lbChannelName");
            list.SelectedIndex = 0;
            Assert.Equal("News", Get<TextBox>(form, "tbChannelName").Text);
            Assert.Equal("advert", Get<TextBox>(form, "tbChannelAdvert").Text);
            Assert.Equal("Serif", Get<TextBox>(form, "tbChannelFontFamily").Text);
            // The box shows the same text that the copy button puts on the clipboard further down.
            Assert.Equal("60 s. News", Get<TextBox>(form, "tbChannelMaxAdvert").Text);

            Get<CheckBox>(form, "checkBoxFullText").Checked = true;
            // Checking full text enables the title advert option; the assertion confirms this
            // before that box is checked.
            Assert.True(Get<CheckBox>(form, "checkAdvertsTitle").Enabled);
            Get<CheckBox>(form, "checkAdvertsTitle").Checked = true;
            Get<CheckBox>(form, "checkAdvertsComments").Checked = true;
            // The edits are read from the form's own _config right away, with no Save. Each
            // checkbox change is written into the selected channel at once, and the two advert
            // boxes combine as flags.
            wsrss.ConfigChannel edited = Get<AppConfig>(form, "_config").channels["News"];
            Assert.True(edited.channelFullText);
            Assert.Equal(ChannelAdvertItem.TITLE | ChannelAdvertItem.COMMENTS, edited.channelAdvertItems);

            Click(form, "buttonCopyChannelToClipboard");
            Assert.Equal("60 s. News", Clipboard.GetText());

            list.SelectedIndex = 2;
            // Deleting the last of three channels moves the selection to the one before it, index
            // 1 ("Second"), and refreshes the fields from that channel.
            Click(form, "buttonDelChannel");
            Assert.Equal(1, list.SelectedIndex);
            Assert.Equal("Second", Get<TextBox>(form, "tbChannelName").Text);
            Assert.DoesNotContain("Third", Get<AppConfig>(form, "_config").channels.Keys);
        }
    }

    [Fact]
    public void AnExportedChannelImportsUnderAFreeName()
    {
        wsrss.ConfigChannel news = NewsChannel("News", "file:///news.html");
        news.Title = "Daily";
        news.channelAdvertItems = ChannelAdvertItem.LINK | ChannelAdvertItem.AUTHOR;
        news.Options.TimeToLive = 15;
        news.Options.PageRules.Step = 2;
        news.Options.PageRules.TitleRule.Start = 1;
        news.Options.PageRules.LinkedChannel = NewsChannel(null, "file:///linked.html");
        SaveConfig(news);
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".confrsschan");
        using (ConfigurationForm form = new ConfigurationForm())
        {
            form.Show();
            ListBox list = Get<ListBox>(form, "lbChannelName");
            list.SelectedIndex = 0;
            // Every click below opens a modal file dialog. The answer is queued first, so the
            // timer fills in the path from inside that dialog's message loop.
            WhenFileDialog(file);
            Click(form, "buttonExportChannel");
            WhenFileDialog(file);
            Click(form, "buttonDownload");
            WhenFileDialog(file);
            Click(form, "buttonDownload");

            // The file holds "News". The first import finds that name taken and becomes "News0";
            // the second finds both taken and becomes "News1".
            Assert.Equal(new object[] { "News", "News0", "News1" }, list.Items.Cast<object>());
            wsrss.ConfigChannel imported = Get<AppConfig>(form, "_config").channels["News1"];
            Assert.Equal("Daily", imported.Title);
            Assert.Equal(ChannelAdvertItem.LINK | ChannelAdvertItem.AUTHOR, imported.channelAdvertItems);
            Assert.Equal(15, imported.Options.TimeToLive);
            Assert.Equal(2, imported.Options.PageRules.Step);
            Assert.Equal(news.Options.PageRules.GetPathPattern(), imported.Options.PageRules.GetPathPattern());
            Assert.Equal(1, imported.Options.PageRules.TitleRule.Start);
            Assert.Equal(StringResolver.Get(671395935), imported.Options.PageRules.LinkRule.GetTypeOption().GetValue());
            Assert.Equal("file:///linked.html", imported.Options.PageRules.LinkedChannel.Url);
            // The linked channel came from NewsChannel, which sets a date pattern of "2". Its
            // nested rules survive the round trip through the file.
            Assert.Equal("2", imported.Options.PageRules.LinkedChannel.Options.PageRules.DateRule.GetPattern());
        }
    }
}
