using System;
using System.IO;

public sealed partial class SettingsStore2
{
    /// <summary>
    /// The saved log level; Info until one is saved.
    /// </summary>
    public LogSeverity Severity
    {
        get
        {
            string value = Get("Severity");
            return value == null ? LogSeverity.Info : (LogSeverity)Enum.Parse(typeof(LogSeverity), value);
        }
        set { Set("Severity", value.ToString()); }
    }

    protected override string GetFilePath()
    {
        return Path.Combine(AppConfig.GetFolder(), "settings.txt");
    }
}
