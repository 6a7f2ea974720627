using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

[Flags]
public enum ConfNotification
{
    NONE = 0,
    ERROR = 1,
    WARN = 2,
    INFO = 4,
    ADVERT = 8
}

/// <summary>
/// The saved configuration: refresh delay, notification kinds and channels by name, kept in one XML
/// file in the user's folder. A missing file gives the defaults and no channels.
/// </summary>
public sealed class AppConfig
{
    private static AppConfig instance;

    public int delay = 60;
    public ConfNotification actif = ConfNotification.ERROR | ConfNotification.WARN;
    public Dictionary<string, wsrss.ConfigChannel> channels = new Dictionary<string, wsrss.ConfigChannel>();

    /// <summary>
    /// The per-user folder of the configuration and the stores, under the application-data folder.
    /// </summary>
    public static string GetFolder()
    {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "wsrss");
    }

    private static string GetFilePath()
    {
        return Path.Combine(GetFolder(), "wsrss.xml");
    }

    public static AppConfig getInstance()
    {
        if (instance == null)
        {
            load();
        }
        return instance;
    }

    /// <summary>
    /// Reads the file again into the shared instance.
    /// </summary>
    public static void load()
    {
        AppConfig config = new AppConfig();
        if (File.Exists(GetFilePath()))
        {
            XElement root = XElement.Load(GetFilePath());
            config.delay = (int)root.Attribute("delay");
            config.actif = (ConfNotification)Enum.Parse(typeof(ConfNotification), (string)root.Attribute("notifications"));
            foreach (XElement element in root.Elements("channel"))
            {
                wsrss.ConfigChannel channel = new wsrss.ConfigChannel(element);
                config.channels[channel.channelName] = channel;
            }
        }
        instance = config;
    }

    public void save()
    {
        XElement root = new XElement("wsrss", new XAttribute("delay", delay), new XAttribute("notifications", actif));
        foreach (wsrss.ConfigChannel channel in channels.Values)
        {
            root.Add(channel.ToXml());
        }
        Directory.CreateDirectory(GetFolder());
        root.Save(GetFilePath());
    }

    /// <summary>
    /// A deep copy: edits to it and its channels leave this instance as it is.
    /// </summary>
    public AppConfig clone()
    {
        AppConfig copy = new AppConfig();
        copy.delay = delay;
        copy.actif = actif;
        foreach (KeyValuePair<string, wsrss.ConfigChannel> entry in channels)
        {
            copy.channels[entry.Key] = entry.Value.Clone();
        }
        return copy;
    }
}
