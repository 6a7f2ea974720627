/*
 * Looks a key up in a fixed table of English texts and formats the text with the given arguments.
 * A key not in the table is returned unformatted.
 */
using System.Collections.Generic;

/// <summary>
/// The program's messages by key. A key it does not hold comes back as itself.
/// </summary>
public static class Localizer
{
    private static readonly Dictionary<string, string> messages = new Dictionary<string, string>
    {
        { "WSRSS_300", "Options" },
        { "WSRSS_301", "Refresh delay, notifications and log level" },
        { "WSRSS_302", "Full text" },
        { "WSRSS_303", "Channels" },
        { "WSRSS_305", "The channels and how their items are shown" },
        { "WSRSS_306", "Advertising Input:" },
        { "WSRSS_307", "Title" },
        { "WSRSS_308", "Link" },
        { "WSRSS_309", "Description" },
        { "WSRSS_310", "Comments" },
        { "WSRSS_311", "Author" },
        { "WSRSS_312", "Categories" },
        { "WSRSS_313", "Export" },
        { "WSRSS_314", "Download" },
        { "WSRSS_315", "The delay must be a whole number of seconds." },
    };

    public static string Translate(string key, params object[] args)
    {
        string text;
        // None of the listed texts has a placeholder, so string.Format returns them unchanged and
        // ignores any args.
        return messages.TryGetValue(key, out text) ? string.Format(text, args) : key;
    }
}
