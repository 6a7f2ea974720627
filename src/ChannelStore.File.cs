/*
 * Puts ChannelStore's file, channels.txt, in the same per-user folder as the configuration.
 */
using System.IO;

public sealed partial class ChannelStore
{
    protected override string GetFilePath()
    {
        return Path.Combine(AppConfig.GetFolder(), "channels.txt");
    }
}
