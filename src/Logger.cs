using System;

public enum LogSeverity
{
    Trace,
    Debug,
    Info,
    Warning,
    Error,
    Off
}

/// <summary>
/// Writes a named source's messages to the standard error, only at or above the saved log level.
/// </summary>
public sealed class Logger
{
    private readonly string name;

    public Logger(string name)
    {
        this.name = name;
    }

    public void Debug(string source, string format, object[] args)
    {
        Log(LogSeverity.Debug, source, format, args);
    }

    public void Write(string source, string format, object[] args)
    {
        Log(LogSeverity.Info, source, format, args);
    }

    private void Log(LogSeverity severity, string source, string format, object[] args)
    {
        if (severity >= SettingsStore2.Instance.Severity)
        {
            Console.Error.WriteLine(severity + " " + (source ?? name) + ": " + string.Format(format, args));
        }
    }
}
