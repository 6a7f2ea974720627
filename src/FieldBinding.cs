using System;

/// <summary>
/// A field of the page rules as the rule list shows it: its title, its rule and the path last
/// picked for it. A binding with a ButtonClick handler shows the field panel's action button.
/// </summary>
public sealed class FieldBinding
{
    public event EventHandler ButtonClick;

    public FieldBinding(string title, wsrss.ConfigChannel.ChannelOption rule)
    {
        Title = title;
        Rule = rule;
    }

    public string Title { get; private set; }
    public wsrss.ConfigChannel.ChannelOption Rule { get; private set; }
    internal string Path { get; set; }

    internal bool HasButton
    {
        get { return ButtonClick != null; }
    }

    internal void Click(object sender, EventArgs e)
    {
        ButtonClick(sender, e);
    }
}
