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
                    string[] parts = line.Split('=');
                    entries.Add(parts[0], new List<string>(parts[1].Split(';')));
                }
            }
        }
    }
}
