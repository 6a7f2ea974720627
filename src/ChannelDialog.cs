/*
 * Edits a channel as a Form and as the ConfigDocument its PageEditorControl reads and writes. On
 * Shown with a Url, or on Load, a hidden WebBrowser is pointed at the Url. Each completed load
 * parses the page into rootNode and hands the dialog to editor.LoadConfig, which reads the channel
 * and root node back through the interface methods. OK writes the name and Url into the working
 * channel before the form closes. The caller then takes that channel from getResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Adds or configures a channel: its name and Url, and the page rules edited on the Url's page.
/// It works on a copy, so Cancel leaves the given channel as it was.
/// </summary>
public sealed class ChannelDialog : Form, ConfigDocument
{
    private readonly bool isNew;
    private readonly wsrss.ConfigChannel channel;
    private readonly WebBrowser pageLoader = new WebBrowser();
    private ConfigNode rootNode;
    private PageEditorControl editor;
    private ErrorProvider errorProvider;
    private TextBox nameTextBox;
    private TextBox urlTextBox;
    private Button loadButton;
    private Button okButton;
    private Button cancelButton;

    public ChannelDialog(wsrss.ConfigChannel channel)
    {
        InitializeComponent();
        isNew = channel == null;
        // A null channel means a new one; otherwise a Clone is edited, so nothing reaches the
        // caller's object until it reads getResult.
        this.channel = isNew ? new wsrss.ConfigChannel() : channel.Clone();
        nameTextBox.Text = this.channel.channelName;
        urlTextBox.Text = this.channel.Url;
        Icon = IconLoader.Load(StringResolver.Get(671399376));
        // Registered once here, so every completed load, including those after a Load click,
        // reparses the page and reloads the editor.
        pageLoader.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(pageLoader_DocumentCompleted);
    }

    /// <summary>
    /// The edited channel once the dialog closed with OK.
    /// </summary>
    public wsrss.ConfigChannel getResult()
    {
        return channel;
    }

    public ConfigNode GetRootNode()
    {
        return rootNode;
    }

    public wsrss.ConfigChannel GetChannel()
    {
        return channel;
    }

    public void ShowError(Control control, string message, string detail)
    {
        // Message and detail share one tooltip, on two lines.
        errorProvider.SetError(control, message + Environment.NewLine + detail);
    }

    public void ClearError(Control control)
    {
        // An empty text removes the error icon.
        errorProvider.SetError(control, string.Empty);
    }

    public void SetModified()
    {
        // Setting DialogResult on a modal form closes it with OK.
        DialogResult = DialogResult.OK;
    }

    public bool IsNew()
    {
        return isNew;
    }

    /// <summary>
    /// Reads the Url's page; the editor gets it once the load completes.
    /// </summary>
    private void LoadPage()
    {
        ClearError(urlTextBox);
        try
        {
            // A text that Uri cannot parse throws here, and its message is shown beside the Url
            // box. The previous rootNode and editor contents stay as they were.
            pageLoader.Url = new Uri(urlTextBox.Text);
        }
        catch (Exception ex)
        {
            ShowError(urlTextBox, ex.Message, urlTextBox.Text);
        }
    }

    private void pageLoader_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
        rootNode = ConfigNode.Parse(pageLoader);
        editor.LoadConfig(this);
    }

    private void ChannelDialog_Shown(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(urlTextBox.Text))
        {
            LoadPage();
        }
    }

    private void loadButton_Click(object sender, EventArgs e)
    {
        LoadPage();
    }

    /// <summary>
    /// The rules are saved only from a loaded page, so a page that failed to load keeps them.
    /// </summary>
    private void okButton_Click(object sender, EventArgs e)
    {
        // The OK button's DialogResult is OK, so the form closes with OK after this handler has
        // updated the working channel.
        channel.channelName = nameTextBox.Text;
        channel.Url = urlTextBox.Text;
        if (rootNode != null)
        {
            editor.SaveConfig(this);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // pageLoader is never added to Controls and errorProvider is a component, so the base
            // Dispose would not reach either of them.
            pageLoader.Dispose();
            errorProvider.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The anchors let the Url box and editor stretch with the form while the buttons stay at the
    /// right and bottom. CancelButton lets Escape close the form with Cancel.
    /// </summary>
    private void InitializeComponent()
    {
        Label nameLabel = new Label();
        Label urlLabel = new Label();
        nameTextBox = new TextBox();
        urlTextBox = new TextBox();
        loadButton = new Button();
        okButton = new Button();
        cancelButton = new Button();
        editor = new PageEditorControl();
        errorProvider = new ErrorProvider();
        SuspendLayout();
        nameLabel.Location = new Point(12, 12);
        nameLabel.Size = new Size(50, 20);
        nameLabel.Text = "Name:";
        nameLabel.TextAlign = ContentAlignment.MiddleLeft;
        nameTextBox.Location = new Point(68, 12);
        nameTextBox.Size = new Size(200, 20);
        nameTextBox.TabIndex = 0;
        urlLabel.Location = new Point(280, 12);
        urlLabel.Size = new Size(40, 20);
        urlLabel.Text = "Url:";
        urlLabel.TextAlign = ContentAlignment.MiddleLeft;
        urlTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        urlTextBox.Location = new Point(320, 12);
        urlTextBox.Size = new Size(450, 20);
        urlTextBox.TabIndex = 1;
        loadButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        loadButton.Location = new Point(790, 10);
        loadButton.Size = new Size(75, 23);
        loadButton.TabIndex = 2;
        loadButton.Text = "Load";
        loadButton.Click += new EventHandler(loadButton_Click);
        editor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        editor.Location = new Point(12, 42);
        editor.Size = new Size(853, 506);
        editor.TabIndex = 3;
        okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        okButton.DialogResult = DialogResult.OK;
        okButton.Location = new Point(709, 558);
        okButton.Size = new Size(75, 23);
        okButton.TabIndex = 4;
        okButton.Text = "OK";
        okButton.Click += new EventHandler(okButton_Click);
        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Location = new Point(790, 558);
        cancelButton.Size = new Size(75, 23);
        cancelButton.TabIndex = 5;
        cancelButton.Text = "Cancel";
        errorProvider.ContainerControl = this;
        CancelButton = cancelButton;
        ClientSize = new Size(877, 593);
        Controls.Add(nameLabel);
        Controls.Add(nameTextBox);
        Controls.Add(urlLabel);
        Controls.Add(urlTextBox);
        Controls.Add(loadButton);
        Controls.Add(editor);
        Controls.Add(okButton);
        Controls.Add(cancelButton);
        StartPosition = FormStartPosition.CenterParent;
        Text = "Channel";
        Shown += new EventHandler(ChannelDialog_Shown);
        ResumeLayout(false);
        PerformLayout();
    }
}
