using System;
using System.Windows.Forms;

public static class Program
{
    /// <summary>
    /// No argument opens Preferences; a channel name opens the item-path search on that channel's
    /// page once it is loaded.
    /// </summary>
    [STAThread]
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            new wsrss.forms.ConfigurationForm().ShowDialog();
            return;
        }
        wsrss.ConfigChannel channel = AppConfig.getInstance().channels[args[0]];
        WebBrowser browser = new WebBrowser();
        browser.DocumentCompleted += delegate
        {
            new ChannelEditorForm(channel, ConfigNode.Parse(browser)).ShowDialog();
            Application.ExitThread();
        };
        browser.Url = new Uri(channel.Url);
        Application.Run();
    }
}
