using System.Windows.Forms;

/// <summary>
/// A dialog that holds a channel and the root of its page for an IEditorView.
/// </summary>
public interface ConfigDocument
{
    ConfigNode GetRootNode();

    wsrss.ConfigChannel GetChannel();

    void ShowError(Control control, string message, string detail);

    void ClearError(Control control);

    /// <summary>Called once the editor has saved its rules into the channel.</summary>
    void SetModified();

    bool IsNew();
}

/// <summary>
/// Edits part of a ConfigDocument's channel.
/// </summary>
public interface IEditorView
{
    void LoadConfig(ConfigDocument document);

    void SaveConfig(ConfigDocument document);
}
