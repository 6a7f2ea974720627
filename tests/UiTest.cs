using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test class derives from this, so the whole run keeps its configuration in a fresh folder.
/// </summary>
public abstract class UiTest
{
    protected const string Page = "<html><head><title>News page</title></head><body>"
        + "<div><h1>Header</h1></div>"
        + "<div><div><ul>"
        + "<li><a href='file:///linked.html'>One</a><span>Ann</span><i>2024-01-01</i></li>"
        + "<li><a href='b.html'>Two</a><span>Bob</span><i>2024-01-02</i></li>"
        + "<li><a href='c.html'>Three</a><span>Cid</span><i>2024-01-03</i></li>"
        + "<li><a href='d.html'>Four</a><span>Dee</span><i>2024-01-04</i></li>"
        + "<li><a href='e.html'>Five</a><span>Eve</span><i>2024-01-05</i></li>"
        + "</ul></div></div></body></html>";
    protected static readonly string Sep = StringResolver.Get(671398536);
    protected static readonly string Wild = StringResolver.Get(671398008);

    /// <summary>
    /// A path as the page script gives it, from dotted child indices.
    /// </summary>
    protected static string P(string dotted)
    {
        return dotted.Replace(".", Sep);
    }

    static UiTest()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "wsrss-tests-" + Guid.NewGuid().ToString("N")));
    }

    protected static T Get<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }

    protected static void Call(object owner, string name, params object[] args)
    {
        owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
    }

    protected static void Click(object owner, string button)
    {
        Get<Button>(owner, button).PerformClick();
    }

    protected static void Pump(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        Assert.True(done());
    }

    protected static string WritePage(string html)
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
        File.WriteAllText(path, html);
        return new Uri(path).AbsoluteUri;
    }

    /// <summary>
    /// Runs the action on the next form of type T to be shown, from the message loop of whatever
    /// modal dialog the test starts; disposing the returned timer gives up the wait.
    /// </summary>
    protected static System.Windows.Forms.Timer WhenOpen<T>(Action<T> action) where T : Form
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        T seen = null;
        timer.Tick += delegate
        {
            // A form turns visible before it is shown, so the action waits one tick more.
            T form = seen;
            seen = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
            if (form != null && form == seen)
            {
                timer.Dispose();
                action(form);
            }
        };
        timer.Start();
        return timer;
    }

    /// <summary>
    /// Answers the next file dialog with the path, as a user typing it and pressing the dialog's
    /// accept button.
    /// </summary>
    protected static void WhenFileDialog(string path)
    {
        WhenOpen<Form>(dialog =>
        {
            ComboBox fileName = All(dialog).OfType<ComboBox>().First(box => box.GetType() == typeof(ComboBox) && box.DropDownStyle == ComboBoxStyle.DropDown);
            fileName.Text = path;
            dialog.AcceptButton.PerformClick();
        });
    }

    private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            yield return child;
            foreach (Control grandChild in All(child))
            {
                yield return grandChild;
            }
        }
    }

    /// <summary>
    /// Saves a configuration with these channels and reads it back as the program's start does.
    /// </summary>
    protected static void SaveConfig(params wsrss.ConfigChannel[] channels)
    {
        AppConfig config = new AppConfig();
        foreach (wsrss.ConfigChannel channel in channels)
        {
            config.channels[channel.channelName] = channel;
        }
        config.save();
        AppConfig.load();
    }

    /// <summary>
    /// A channel whose items are the list items of Page, with title, author, link and date rules.
    /// </summary>
    protected static wsrss.ConfigChannel NewsChannel(string name, string url)
    {
        wsrss.ConfigChannel channel = new wsrss.ConfigChannel();
        channel.channelName = name;
        channel.Url = url;
        wsrss.ConfigChannel.PageRules rules = channel.Options.PageRules;
        rules.SetPathPattern("1" + Sep + "0" + Sep + "0" + Sep + Wild);
        rules.TitleRule.SetPattern("0");
        rules.AuthorRule.SetPattern("1");
        rules.LinkRule.SetPattern("0");
        rules.LinkRule.SetType(StringResolver.Get(671395935));
        rules.DateRule.SetPattern("2");
        return channel;
    }

    protected static ConfigNode Load(string html)
    {
        WebBrowser browser = new WebBrowser();
        browser.DocumentText = html;
        return ConfigNode.Parse(browser);
    }
}
