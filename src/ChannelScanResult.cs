using System;
using System.Collections.Generic;

/// <summary>
/// What one scan of a page found: the channel's records, one per item.
/// </summary>
public sealed class ChannelScanResult
{
    public readonly ScannedChannel Channel = new ScannedChannel();

    public sealed class ScannedChannel
    {
        public readonly List<ChannelRecord> Records = new List<ChannelRecord>();
    }
}

/// <summary>
/// The fields of one item. FieldCount counts the rules that have a path, GetFoundCount those that
/// found their node.
/// </summary>
public sealed class ChannelRecord
{
    private int foundCount;
    public string Title { get; set; }
    public string Link { get; set; }
    public string Description { get; set; }
    public string Author { get; set; }
    public string Category { get; set; }
    public string Guid { get; set; }
    public string DateText { get; set; }
    public DateTime Date { get; set; }
    public int FieldCount { get; private set; }

    public int GetFoundCount()
    {
        return foundCount;
    }

    /// <summary>
    /// The rule's text in the item, or an empty text when the rule has no path or finds nothing.
    /// </summary>
    internal string Take(wsrss.ConfigChannel.ChannelOption rule, ConfigNode item, IScanListener listener)
    {
        if (string.IsNullOrEmpty(rule.GetPattern()))
        {
            return string.Empty;
        }
        FieldCount++;
        string value = rule.Extract(item);
        if (value == null)
        {
            return string.Empty;
        }
        foundCount++;
        if (listener != null)
        {
            listener.Report(rule.Title, value, item);
        }
        return value;
    }
}
