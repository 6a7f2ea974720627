using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// Lists the field bindings in the fields group box and binds one ChannelFieldsPanel to the rule
/// of the selected one.
/// </summary>
public sealed class ElementRuleList
{
    private readonly List<FieldBinding> bindings = new List<FieldBinding>();
    private readonly ListBox listBox = new ListBox();
    private readonly ChannelFieldsPanel fieldControl = new ChannelFieldsPanel();

    public event EventHandler SelectionChanged;
    public event EventHandler FieldsChanged;

    public ElementRuleList(GroupBox groupBox)
    {
        listBox.Dock = DockStyle.Fill;
        listBox.IntegralHeight = false;
        fieldControl.Dock = DockStyle.Bottom;
        fieldControl.Enabled = false;
        groupBox.Controls.Add(listBox);
        groupBox.Controls.Add(fieldControl);
        listBox.SelectedIndexChanged += new EventHandler(listBox_SelectedIndexChanged);
        fieldControl.Changed += new EventHandler(fieldControl_Changed);
        fieldControl.actionButton.Click += new EventHandler(actionButton_Click);
    }

    public ConfigDocument Document { get; set; }

    /// <summary>
    /// The current item of the page.
    /// </summary>
    public ConfigNode SelectedNode { get; set; }

    public ChannelFieldsPanel FieldControl
    {
        get { return fieldControl; }
    }

    public void Add(FieldBinding binding)
    {
        bindings.Add(binding);
        listBox.Items.Add(binding.Title);
    }

    /// <summary>
    /// -1 clears the selection.
    /// </summary>
    public void Select(int index)
    {
        listBox.SelectedIndex = index;
    }

    public int GetSelectedIndex()
    {
        return listBox.SelectedIndex;
    }

    public void RefreshFields()
    {
        fieldControl.Refresh();
    }

    /// <summary>
    /// The absolute path last picked for the field, or null.
    /// </summary>
    public string GetPath(int index)
    {
        return bindings[index].Path;
    }

    /// <summary>
    /// Stores the picked path, and in the rule the part of it below the item that the pattern
    /// names.
    /// </summary>
    public void SetPath(int index, string path, string pattern)
    {
        string[] itemSegments = ConfigNode.Split(pattern);
        string[] segments = ConfigNode.Split(path);
        List<string> relative = new List<string>();
        for (int i = itemSegments.Length; i < segments.Length; i++)
        {
            relative.Add(segments[i]);
        }
        bindings[index].Path = path;
        bindings[index].Rule.SetPattern(string.Join(StringResolver.Get(671398536), relative));
        RefreshFields();
    }

    private void listBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        int index = listBox.SelectedIndex;
        fieldControl.Enabled = index >= 0;
        fieldControl.actionButton.Visible = index >= 0 && bindings[index].HasButton;
        if (index >= 0)
        {
            fieldControl.Bind(bindings[index].Rule);
        }
        if (SelectionChanged != null)
        {
            SelectionChanged(this, EventArgs.Empty);
        }
    }

    private void fieldControl_Changed(object sender, EventArgs e)
    {
        if (FieldsChanged != null)
        {
            FieldsChanged(this, EventArgs.Empty);
        }
    }

    private void actionButton_Click(object sender, EventArgs e)
    {
        bindings[listBox.SelectedIndex].Click(sender, e);
    }
}
