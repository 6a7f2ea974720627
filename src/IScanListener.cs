using System.Collections.Generic;

/// <summary>
/// Told by ConfigChannel.Scan what it meets. The two message forms report a failure.
/// </summary>
public interface IScanListener
{
    /// <summary>The item pattern's parent holds no item in the range.</summary>
    void Report(string message, ConfigNode node, string detail);

    /// <summary>A field rule found its value in an item.</summary>
    void Report(string name, string value, ConfigNode node);

    /// <summary>The field values of one item's record.</summary>
    void Report(List<string> values, ConfigNode node);

    /// <summary>The titles of all records, once the scan found any.</summary>
    void ReportResults(List<string> values, ConfigNode node);

    /// <summary>No node matches the item pattern.</summary>
    void Report(string message, ConfigNode node);
}
