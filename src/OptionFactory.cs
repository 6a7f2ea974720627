using System.Collections.Generic;

/// <summary>
/// Gives one ListItemOption per value, so a list holding the option finds it again by reference.
/// </summary>
public static class OptionFactory
{
    private static readonly Dictionary<string, ListItemOption> options = new Dictionary<string, ListItemOption>();

    public static ListItemOption Create(string value)
    {
        ListItemOption option;
        if (!options.TryGetValue(value, out option))
        {
            option = new ListItemOption(value);
            options[value] = option;
        }
        return option;
    }
}

/// <summary>
/// A list entry that stands for a value and shows it.
/// </summary>
public sealed class ListItemOption
{
    private readonly string value;

    public ListItemOption(string value)
    {
        this.value = value;
    }

    public string GetValue()
    {
        return value;
    }

    public override string ToString()
    {
        return value;
    }
}
