using System.Collections.Generic;
using System.IO;

/// <summary>
/// Base for stores read from a file of "key=value;value" lines, loaded once when an instance is
/// built.
/// </summary>
public abstract class KeyValueFileStore
{
    private Dictionary<string, List<string>> entries;

    protected abstract string GetFilePath();

    protected KeyValueFileStore()
    {
        entries = new Dictionary<string, List<string>>();
        // A missing file leaves the store empty; a line without "=" or with a repeated key throws
        // from here.
        if (File.Exists(GetFilePath()))
        {
            using (StreamReader reader = new StreamReader(GetFilePath()))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Only the first "=" ends the key; a value may hold more.
                    string[] parts = line.Split(new char[] { '=' }, 2);
                    entries.Add(parts[0], new List<string>(parts[1].Split(';')));
                }
            }
        }
    }

    /// <summary>
    /// Replaces the entry and writes every entry back in the format the constructor reads.
    /// </summary>
    public void Set(string key, string value)
    {
        entries[key] = new List<string> { value };
        Directory.CreateDirectory(Path.GetDirectoryName(GetFilePath()));
        using (StreamWriter writer = new StreamWriter(GetFilePath()))
        {
            foreach (KeyValuePair<string, List<string>> entry in entries)
            {
                writer.WriteLine(entry.Key + "=" + string.Join(";", entry.Value));
            }
        }
    }

    /// <summary>
    /// The entry's values joined as they stand in the file, or null when there is none.
    /// </summary>
    protected string Get(string key)
    {
        List<string> values;
        return entries.TryGetValue(key, out values) ? string.Join(";", values) : null;
    }
}
