/*
 * A small fixed-border dialog with a label and a Cancel button. It is kept out of the taskbar and
 * centred on its owner.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Shown while the linked page loads; Cancel gives up the wait.
/// </summary>
public sealed class PreviewDialog : Form
{
    public PreviewDialog()
    {
        Label label = new Label();
        label.Text = "Loading the linked page...";
        label.Location = new Point(12, 15);
        label.Size = new Size(260, 20);
        Button cancelButton = new Button();
        cancelButton.Text = "Cancel";
        // With this result and CancelButton set, both a click and Escape close the dialog with
        // Cancel.
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Location = new Point(197, 45);
        CancelButton = cancelButton;
        ClientSize = new Size(284, 80);
        Controls.Add(label);
        Controls.Add(cancelButton);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
    }
}
