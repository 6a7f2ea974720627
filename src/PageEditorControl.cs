/*
 * Hosts an editor in which the user picks elements of a page in an embedded browser to define how
 * repeated items and their fields are extracted, and previews the extracted records in a grid.
 * Page script calls back into jsHoverElement and jsElementSelected, and the current selection mode
 * sends a click to the first item, the last item or one field rule. Picking both items runs
 * DerivePattern, which fills the pattern, start and end boxes; their change handlers copy each
 * value into previewChannel, and RefreshPageRows rescans rootNode. LoadConfig copies a document's
 * page rules into previewChannel and SaveConfig copies them back. The link button loads the first
 * record's link in a hidden browser and, once that load completes, opens a dialog for the linked
 * channel.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// WebBrowser.ObjectForScripting accepts only a COM-visible object, and the constructor assigns
/// this control to it so page script can call the public js methods.
/// </summary>
[ComVisible(true)]
public sealed class PageEditorControl : UserControl, IEditorView {
    /// <summary>
    /// Parsed tree of the loaded page; RefreshPageRows scans it and DerivePattern walks its
    /// children by index.
    /// </summary>
    private ConfigNode rootNode;
    /// <summary>
    /// Working copy of the page rules that every edit changes at once, so the preview updates
    /// without touching the document until SaveConfig.
    /// </summary>
    private wsrss.ConfigChannel previewChannel;
    /// <summary>
    /// 0 picks the first item, 1 the last item, and 2 or more picks the field rule at index mode
    /// minus 2.
    /// </summary>
    private int selectionMode;
    private ElementRuleList ruleList;
    /// <summary>
    /// When true, the link rule, its button and the link grid column are all left out, which shifts
    /// the positions of later columns.
    /// </summary>
    private bool hideLinkField;
    /// <summary>
    /// Hidden browser used only to load the first record's link before the linked channel dialog
    /// opens.
    /// </summary>
    private WebBrowser linkBrowser;
    private ConfigDocument configDocument;
    private PreviewDialog previewDialog;
    private System.ComponentModel.IContainer components;
    private Label hoverLabel;
    private TextBox lastItemTextBox;
    private TextBox firstItemTextBox;
    private Label firstItemLabel;
    private Label lastItemLabel;
    private DataGridTextBoxColumn indexColumn;
    private DataGridTableStyle tableStyle;
    private DataTable itemsTable;
    private DataSet itemsDataSet;
    private DataGrid itemsGrid;
    private Label selectionLabel;
    private TextBox patternTextBox;
    private NumericUpDown startUpDown;
    private NumericUpDown stepUpDown;
    private NumericUpDown endUpDown;
    private GroupBox fieldsGroupBox;
    private Label patternLabel;
    private Label startLabel;
    private Label endLabel;
    private Label stepLabel;
    private Panel itemPanel;
    private GroupBox previewGroupBox;
    private GroupBox itemGroupBox;
    private WebBrowser pageBrowser;

    private Logger logger = new Logger(StringResolver.Get(671396450));
    /// <summary>
    /// Installed as the OLE client site of the hidden browser's ActiveX object in the constructor.
    /// </summary>
    private BrowserClientSite clientSite = new BrowserClientSite();

    public PageEditorControl() : this(false) {
    }

    /// <summary>
    /// The order of the ruleList.Add calls fixes each rule's index, and selection modes map to
    /// those indices by adding 2. With the link shown, Title is 0 and Date is 6; without it, Date
    /// is 5.
    /// </summary>
    public PageEditorControl(bool hideLinkField) {
        InitializeComponent();
        previewDialog = new PreviewDialog();
        previewChannel = new wsrss.ConfigChannel();
        this.hideLinkField = hideLinkField;
        linkBrowser = new WebBrowser();
        linkBrowser.Visible = false;
        linkBrowser.ScriptErrorsSuppressed = true;
        linkBrowser.ScrollBarsEnabled = false;
        linkBrowser.WebBrowserShortcutsEnabled = false;
        ((wsrss.html.IOleObject)linkBrowser.ActiveXInstance).SetClientSite(clientSite);
        previewDialog.Closed += new EventHandler(previewDialog_Closed);
        linkBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(linkBrowser_DocumentCompleted);
        pageBrowser.ObjectForScripting = this;
        pageBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(pageBrowser_DocumentCompleted);

        ruleList = new ElementRuleList(fieldsGroupBox);
        ruleList.Add(new FieldBinding(Localizer.Translate(StringResolver.Get(671396743), new object[0]), previewChannel.Options.PageRules.TitleRule));
        ruleList.Add(new FieldBinding(Localizer.Translate(StringResolver.Get(671396769), new object[0]), previewChannel.Options.PageRules.AuthorRule));
        ruleList.Add(new FieldBinding(Localizer.Translate(StringResolver.Get(671396860), new object[0]), previewChannel.Options.PageRules.CategoryRule));
        ruleList.Add(new FieldBinding(Localizer.Translate(StringResolver.Get(671396631), new object[0]), previewChannel.Options.PageRules.DescriptionRule));
        ruleList.Add(new FieldBinding(Localizer.Translate(StringResolver.Get(671396656), new object[0]), previewChannel.Options.PageRules.GuidRule));
        if (!hideLinkField) {
            FieldBinding linkBinding = new FieldBinding(Localizer.Translate(StringResolver.Get(671396679), new object[0]), previewChannel.Options.PageRules.LinkRule);
            // Only this binding has a button handler, so the link preview exists only when the
            // link field is shown.
            linkBinding.ButtonClick += new EventHandler(linkBinding_ButtonClick);
            ruleList.Add(linkBinding);
        }
        ruleList.Add(new FieldBinding(Localizer.Translate(StringResolver.Get(671397022), new object[0]), previewChannel.Options.PageRules.DateRule));
        // Start with no field rule selected.
        ruleList.Select(-1);

        patternTextBox.TextChanged += new EventHandler(patternTextBox_TextChanged);
        startUpDown.ValueChanged += new EventHandler(startUpDown_ValueChanged);
        endUpDown.ValueChanged += new EventHandler(endUpDown_ValueChanged);
        stepUpDown.ValueChanged += new EventHandler(stepUpDown_ValueChanged);
        ruleList.FieldsChanged += new EventHandler(ruleList_FieldsChanged);
        firstItemTextBox.Enter += new EventHandler(firstItemTextBox_Enter);
        lastItemTextBox.Enter += new EventHandler(lastItemTextBox_Enter);
        ruleList.SelectionChanged += new EventHandler(ruleList_SelectionChanged);
        // Clicks on the page fill the first item until the user changes the target.
        SetSelectionMode(0);

        // Columns must stay in this order. linkBinding_ButtonClick reads the link by position 6, which
        // is only the link column when it has been added here.
        itemsTable.Columns.Add(new DataColumn(StringResolver.Get(671399419), typeof(int)));
        itemsTable.Columns.Add(new DataColumn(StringResolver.Get(671398481), typeof(string)));
        itemsTable.Columns.Add(new DataColumn(StringResolver.Get(671398492), typeof(string)));
        itemsTable.Columns.Add(new DataColumn(StringResolver.Get(671398469), typeof(string)));
        itemsTable.Columns.Add(new DataColumn(StringResolver.Get(671398446), typeof(string)));
        itemsTable.Columns.Add(new DataColumn(StringResolver.Get(671398510), typeof(string)));
        if (!hideLinkField) {
            itemsTable.Columns.Add(new DataColumn(StringResolver.Get(671398815), typeof(string)));
        }
        itemsTable.Columns.Add(new DataColumn(StringResolver.Get(671398520), typeof(string)));

        // The style's MappingName is the same resolved name as the table and the grid's
        // DataMember; column styles map by column name, so each one here must match a data column
        // added above.
        DataGridTableStyle style = new DataGridTableStyle();
        style.MappingName = StringResolver.Get(671397050);
        style.ReadOnly = true;
        style.RowHeadersVisible = false;
        style.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671399419), 30, HorizontalAlignment.Right));
        style.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398481), 150, HorizontalAlignment.Left));
        style.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398492), 150, HorizontalAlignment.Left));
        style.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398469), 100, HorizontalAlignment.Left));
        style.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398446), 300, HorizontalAlignment.Left));
        style.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398510), 70, HorizontalAlignment.Left));
        if (!hideLinkField) {
            style.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398815), 150, HorizontalAlignment.Left));
        }
        style.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398520), 100, HorizontalAlignment.Center));
        itemsGrid.TableStyles.Add(style);
        // Read-only, as in ChannelEditorForm: an empty grid whose list allows new rows throws in
        // Mono when it gets the focus.
        ((DataView)((CurrencyManager)BindingContext[itemsDataSet, StringResolver.Get(671397050)]).List).AllowNew = false;
    }

    private int GetSelectionMode() {
        return selectionMode;
    }

    private void SetSelectionMode(int mode) {
        firstItemTextBox.BackColor = SystemColors.Control;
        lastItemTextBox.BackColor = SystemColors.Control;
        Color highlight = Color.FromArgb(160, 255, 160);
        selectionMode = mode;
        switch (selectionMode) {
        case 0:
            firstItemTextBox.BackColor = highlight;
            ruleList.Select(-1);
            break;
        case 1:
            lastItemTextBox.BackColor = highlight;
            ruleList.Select(-1);
            break;
        }
    }

    /// <summary>
    /// The page HTML is set first; ApplyPattern runs later from DocumentCompleted and then reads
    /// the pattern and numbers set below.
    /// </summary>
    public void LoadConfig(ConfigDocument document) {
        pageBrowser.DocumentText = document.GetRootNode().GetHtml();
        configDocument = document;
        ruleList.Document = document;
        // rootNode must be assigned before the pattern text is set, because its TextChanged
        // handler rescans rootNode.
        rootNode = document.GetRootNode();
        patternTextBox.Text = document.GetChannel().Options.PageRules.GetPathPattern();
        // Setting these values raises ValueChanged when they differ, which updates previewChannel
        // and rescans each time.
        startUpDown.Value = document.GetChannel().Options.PageRules.Start;
        endUpDown.Value = document.GetChannel().Options.PageRules.EndOffset;
        stepUpDown.Value = document.GetChannel().Options.PageRules.Step;
        previewChannel.Options.PageRules.TitleRule.CopyFrom(document.GetChannel().Options.PageRules.TitleRule);
        previewChannel.Options.PageRules.AuthorRule.CopyFrom(document.GetChannel().Options.PageRules.AuthorRule);
        previewChannel.Options.PageRules.CategoryRule.CopyFrom(document.GetChannel().Options.PageRules.CategoryRule);
        previewChannel.Options.PageRules.DescriptionRule.CopyFrom(document.GetChannel().Options.PageRules.DescriptionRule);
        previewChannel.Options.PageRules.GuidRule.CopyFrom(document.GetChannel().Options.PageRules.GuidRule);
        // With the link field hidden, the preview's link rule is neither loaded nor saved, so the
        // document keeps its own.
        if (!hideLinkField) {
            previewChannel.Options.PageRules.LinkRule.CopyFrom(document.GetChannel().Options.PageRules.LinkRule);
        }
        previewChannel.Options.PageRules.DateRule.CopyFrom(document.GetChannel().Options.PageRules.DateRule);
        // The rules were copied in place, so the field controls and the grid are refreshed
        // explicitly.
        ruleList.RefreshFields();
        RefreshPageRows();
        // The first item box is focused only for a new document and only when this control already
        // holds the focus.
        if (document.IsNew() && this.Focused) {
            firstItemTextBox.Select();
        }
    }

    /// <summary>
    /// Writes the control values and previewChannel's rules into the document, then marks it
    /// modified.
    /// </summary>
    public void SaveConfig(ConfigDocument document) {
        document.GetChannel().Options.PageRules.SetPathPattern(patternTextBox.Text);
        document.GetChannel().Options.PageRules.Start = (int)startUpDown.Value;
        document.GetChannel().Options.PageRules.EndOffset = (int)endUpDown.Value;
        document.GetChannel().Options.PageRules.Step = (int)stepUpDown.Value;
        document.GetChannel().Options.PageRules.TitleRule.CopyFrom(previewChannel.Options.PageRules.TitleRule);
        document.GetChannel().Options.PageRules.AuthorRule.CopyFrom(previewChannel.Options.PageRules.AuthorRule);
        document.GetChannel().Options.PageRules.CategoryRule.CopyFrom(previewChannel.Options.PageRules.CategoryRule);
        document.GetChannel().Options.PageRules.DescriptionRule.CopyFrom(previewChannel.Options.PageRules.DescriptionRule);
        document.GetChannel().Options.PageRules.GuidRule.CopyFrom(previewChannel.Options.PageRules.GuidRule);
        if (!hideLinkField) {
            document.GetChannel().Options.PageRules.LinkRule.CopyFrom(previewChannel.Options.PageRules.LinkRule);
        }
        document.GetChannel().Options.PageRules.DateRule.CopyFrom(previewChannel.Options.PageRules.DateRule);
        document.SetModified();
    }

    /// <summary>
    /// Shows a preview of the first record's link. The button exists only when the link field is
    /// shown, so column 6 is the link column here.
    /// </summary>
    public void linkBinding_ButtonClick(object sender, EventArgs e) {
        configDocument.ClearError(ruleList.FieldControl);
        if (itemsDataSet.Tables[0].Rows.Count > 0) {
            try {
                // new Uri throws for a value that is not an absolute URI, and the string cast
                // throws for a null cell; both are caught below and reported with the raw cell
                // value.
                linkBrowser.Url = new Uri((string)itemsDataSet.Tables[0].Rows[0][6]);
                // The modal dialog stays open while the hidden browser loads;
                // linkBrowser_DocumentCompleted sets its result to OK, which closes it. On Cancel
                // the load is stopped.
                if (previewDialog.ShowDialog(this) == DialogResult.Cancel) {
                    linkBrowser.Stop();
                }
            } catch (Exception ex) {
                configDocument.ShowError(ruleList.FieldControl, StringResolver.Get(671397035) + ex.Message, Convert.ToString(itemsDataSet.Tables[0].Rows[0][6]));
            }
        } else {
            // With no records in the preview there is no link to open.
            configDocument.ShowError(ruleList.FieldControl, StringResolver.Get(671397078), StringResolver.Get(671397060));
        }
    }

    /// <summary>
    /// Runs when the preview dialog closes on a completed load. Loads of the matching scheme are
    /// reported as an error and go no further.
    /// </summary>
    private void OpenLinkedPage(object sender, Uri url) {
        if (linkBrowser.Document.Url.Scheme == StringResolver.Get(671397093)) {
            configDocument.ShowError(ruleList.FieldControl, StringResolver.Get(671396891), linkBrowser.Document.Title);
            return;
        }
        // An existing linked channel is reused; otherwise a new one is seeded from the current
        // channel's title, description and options, with the loaded page as its URL.
        PageEditDialog dialog = new PageEditDialog();
        dialog.SetChannel(configDocument.GetChannel().Options.PageRules.LinkedChannel);
        if (dialog.GetChannel() == null) {
            dialog.SetChannel(new wsrss.ConfigChannel());
            dialog.GetChannel().Title = configDocument.GetChannel().Title + StringResolver.Get(671396880);
            dialog.GetChannel().Url = url.AbsoluteUri;
            dialog.GetChannel().Description = StringResolver.Get(671396864) + configDocument.GetChannel().Description;
            dialog.GetChannel().Options.Category = configDocument.GetChannel().Options.Category;
            dialog.GetChannel().Options.Editor = configDocument.GetChannel().Options.Editor;
            dialog.GetChannel().Options.Language = configDocument.GetChannel().Options.Language;
            dialog.GetChannel().Options.ImageUrl = configDocument.GetChannel().Options.ImageUrl;
            dialog.GetChannel().Options.Copyright = configDocument.GetChannel().Options.Copyright;
            dialog.GetChannel().Options.WebMaster = configDocument.GetChannel().Options.WebMaster;
            dialog.GetChannel().Options.TimeToLive = configDocument.GetChannel().Options.TimeToLive;
        }
        // The dialog edits against a tree parsed from the page the hidden browser just loaded.
        dialog.SetRootNode(ConfigNode.Parse(linkBrowser));
        // The linked channel is stored on the document only when the dialog is accepted, and the
        // dialog is disposed either way.
        if (dialog.ShowDialog(this) == DialogResult.OK) {
            configDocument.GetChannel().Options.PageRules.LinkedChannel = dialog.GetChannel();
        }
        dialog.Dispose();
    }

    public void jsHoverElement(string tagName, string attrValue) {
        // A null attribute value shows as an empty string after the tag name.
        hoverLabel.Text = tagName + StringResolver.Get(671396908) + (attrValue != null ? attrValue : string.Empty);
    }

    /// <summary>
    /// Called from page script with the child-index path of the clicked element. The
    /// previous highlight for the same slot is removed first so only one mark per slot stays on the
    /// page.
    /// </summary>
    public void jsElementSelected(string path) {
        selectionLabel.Text = Localizer.Translate(StringResolver.Get(671396900), new object[] { path });
        // Each case clears the old mark for its slot, stores the new path and marks it. First and
        // last item picks then try DerivePattern, which does nothing until both boxes hold a path.
        switch (GetSelectionMode()) {
        case 0:
            if (firstItemTextBox.Text != null && firstItemTextBox.Text.Length > 0) {
                pageBrowser.Document.InvokeScript(StringResolver.Get(671396987), new object[] { firstItemTextBox.Text });
            }
            firstItemTextBox.Text = path;
            pageBrowser.Document.InvokeScript(StringResolver.Get(671396970), new object[] { path, StringResolver.Get(671397275) });
            DerivePattern();
            break;
        case 1:
            if (lastItemTextBox.Text != null && lastItemTextBox.Text.Length > 0) {
                pageBrowser.Document.InvokeScript(StringResolver.Get(671396987), new object[] { lastItemTextBox.Text });
            }
            lastItemTextBox.Text = path;
            pageBrowser.Document.InvokeScript(StringResolver.Get(671396970), new object[] { path, StringResolver.Get(671397275) });
            DerivePattern();
            break;
        case 2:
        case 3:
        case 4:
        case 5:
        case 6:
        case 7:
        case 8:
            // Field rules are marked with a different style argument than items, and SetPath also
            // receives the current pattern.
            if (ruleList.GetPath(GetSelectionMode() - 2) != null) {
                pageBrowser.Document.InvokeScript(StringResolver.Get(671396987), new object[] { ruleList.GetPath(GetSelectionMode() - 2) });
            }
            ruleList.SetPath(GetSelectionMode() - 2, path, patternTextBox.Text);
            pageBrowser.Document.InvokeScript(StringResolver.Get(671396970), new object[] { path, StringResolver.Get(671397261) });
            break;
        }
    }

    /// <summary>
    /// Rebuilds the grid from scratch: previewChannel scans rootNode and each record becomes one
    /// row whose first column is its position in the scan result.
    /// </summary>
    public void RefreshPageRows() {
        ChannelScanResult result = previewChannel.Scan(rootNode, null);
        itemsDataSet.Tables[0].Rows.Clear();
        for (int i = 0; i < result.Channel.Records.Count; i++) {
            ChannelRecord record = result.Channel.Records[i];
            DataRow row = itemsDataSet.Tables[0].NewRow();
            row[StringResolver.Get(671399419)] = i;
            row[StringResolver.Get(671398481)] = record.Title;
            row[StringResolver.Get(671398492)] = record.Author;
            row[StringResolver.Get(671398469)] = record.Category;
            row[StringResolver.Get(671398446)] = record.Description;
            row[StringResolver.Get(671398510)] = record.Guid;
            if (!hideLinkField) {
                row[StringResolver.Get(671398815)] = record.Link;
            }
            // The date column shows record.Date and record.DateText together through one resolved
            // format string.
            row[StringResolver.Get(671398520)] = string.Format(StringResolver.Get(671399637), record.Date, record.DateText);
            itemsDataSet.Tables[0].Rows.Add(row);
        }
    }

    /// <summary>
    /// Recomputes the first and last item paths from the pattern and numbers after a page load. The
    /// first path is the pattern with its placeholder replaced by Start; the last comes from the
    /// first element's parent in the page DOM.
    /// </summary>
    private void ApplyPattern() {
        if (patternTextBox.Text == null || patternTextBox.Text.Length == 0) {
            return;
        }
        // The old marks are cleared before the box texts are replaced, since the clearing script
        // is given the old paths.
        pageBrowser.Document.InvokeScript(StringResolver.Get(671396987), new object[] { firstItemTextBox.Text });
        pageBrowser.Document.InvokeScript(StringResolver.Get(671396987), new object[] { lastItemTextBox.Text });
        firstItemTextBox.Text = patternTextBox.Text.Replace(StringResolver.Get(671398008), startUpDown.Value.ToString());
        pageBrowser.Document.InvokeScript(StringResolver.Get(671396970), new object[] { firstItemTextBox.Text, StringResolver.Get(671397311) });
        // Selects the first item's node in the rule list before the DOM lookup, so the selection
        // is set even when the lookup below fails.
        ruleList.SelectedNode = rootNode.Find(firstItemTextBox.Text);
        // Page elements are looked up by an id equal to their path; if the first item or its
        // parent is missing, only the first item is updated and marked.
        HtmlElement element = pageBrowser.Document.GetElementById(firstItemTextBox.Text);
        if (element == null || element.Parent == null) {
            return;
        }
        // Example: a parent with 8 children and an end offset of 2 gives 8 - 2 - 1 = 5, the
        // inverse of DerivePattern's end offset.
        decimal lastIndex = element.Parent.Children.Count - endUpDown.Value - 1;
        lastItemTextBox.Text = patternTextBox.Text.Replace(StringResolver.Get(671398008), lastIndex.ToString());
        pageBrowser.Document.InvokeScript(StringResolver.Get(671396970), new object[] { lastItemTextBox.Text, StringResolver.Get(671397311) });
    }

    /// <summary>
    /// Turns the first and last item picks into a pattern, a start index and an end offset,
    /// rewriting both boxes to paths at the item level.
    /// </summary>
    private void DerivePattern() {
        if (firstItemTextBox.Text == null || firstItemTextBox.Text.Length == 0 || lastItemTextBox.Text == null || lastItemTextBox.Text.Length == 0) {
            return;
        }
        logger.Write(null, StringResolver.Get(671397297), new object[] { firstItemTextBox.Text, lastItemTextBox.Text });
        // Both paths are split on the same resolved separator string, so each part is one child
        // index from the root.
        string[] firstParts = firstItemTextBox.Text.Split(new string[] { StringResolver.Get(671398536) }, StringSplitOptions.None);
        string[] lastParts = lastItemTextBox.Text.Split(new string[] { StringResolver.Get(671398536) }, StringSplitOptions.None);
        string prefix = string.Empty;
        // Only the shorter path's depth is compared. If every compared segment matches, the last
        // one is taken as the item level, so the same or a nested pick gives a single item.
        int count = firstParts.Length > lastParts.Length ? lastParts.Length : firstParts.Length;
        int firstIndex = 0;
        int lastIndex = 0;
        ConfigNode parent = rootNode;
        // Example: first [0,3,1,2] and last [0,3,5,0] match at 0 and 3, so the prefix holds those
        // two parts, the parent is rootNode.Children[0].Children[3], and the items are child 1 and
        // child 5. Picks [0,3] and [0,3,1] reach the last compared part, index 3, so both become
        // the same single item.
        for (int i = 0; i < count; i++) {
            if (firstParts[i] == lastParts[i] && i < count - 1) {
                prefix = prefix + firstParts[i] + StringResolver.Get(671398536);
                // int.Parse throws on a non-numeric part, and an index beyond the node's children
                // throws here as well.
                parent = parent.Children[int.Parse(firstParts[i])];
            } else {
                firstIndex = int.Parse(firstParts[i]);
                lastIndex = int.Parse(lastParts[i]);
                logger.Write(null, StringResolver.Get(671397327), new object[] { firstIndex, lastIndex });
                // Each box's old mark is cleared before it is shortened to the item level and
                // marked again.
                pageBrowser.Document.InvokeScript(StringResolver.Get(671396987), new object[] { firstItemTextBox.Text });
                firstItemTextBox.Text = prefix + firstParts[i];
                pageBrowser.Document.InvokeScript(StringResolver.Get(671396970), new object[] { firstItemTextBox.Text, StringResolver.Get(671397311) });
                pageBrowser.Document.InvokeScript(StringResolver.Get(671396987), new object[] { lastItemTextBox.Text });
                lastItemTextBox.Text = prefix + lastParts[i];
                pageBrowser.Document.InvokeScript(StringResolver.Get(671396970), new object[] { lastItemTextBox.Text, StringResolver.Get(671397311) });
                break;
            }
        }
        // The pattern is the shared prefix followed by the placeholder that ApplyPattern and the
        // scan replace with an index.
        patternTextBox.Text = prefix + StringResolver.Get(671398008);
        startUpDown.Value = firstIndex;
        // Example: a parent with 8 children and a last index of 5 gives an end offset of 8 - 5 - 1
        // = 2, counting items left out after the last one.
        endUpDown.Value = parent.Children.Count - lastIndex - 1;
        // The first item's node becomes the rule list's selected node.
        ruleList.SelectedNode = parent.Children[firstIndex];
    }

    /// <summary>
    /// The column name is used both as the data mapping and as the header text.
    /// </summary>
    private DataGridTextBoxColumn CreateColumn(string name, int width, HorizontalAlignment alignment) {
        DataGridTextBoxColumn column = new DataGridTextBoxColumn();
        column.Alignment = alignment;
        column.Width = width;
        column.MappingName = name;
        column.HeaderText = name;
        return column;
    }

    /// <summary>
    /// The hidden browser and the preview dialog are not in components, so they are disposed
    /// explicitly.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        if (disposing) {
            linkBrowser.Dispose();
            previewDialog.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. The item boxes are read-only, so they change only through page picks,
    /// DerivePattern and ApplyPattern.
    /// </summary>
    private void InitializeComponent() {
        pageBrowser = new WebBrowser();
        itemGroupBox = new GroupBox();
        itemPanel = new Panel();
        lastItemTextBox = new TextBox();
        lastItemLabel = new Label();
        firstItemTextBox = new TextBox();
        firstItemLabel = new Label();
        stepUpDown = new NumericUpDown();
        startUpDown = new NumericUpDown();
        endUpDown = new NumericUpDown();
        stepLabel = new Label();
        endLabel = new Label();
        startLabel = new Label();
        patternTextBox = new TextBox();
        patternLabel = new Label();
        previewGroupBox = new GroupBox();
        itemsGrid = new DataGrid();
        itemsDataSet = new DataSet();
        itemsTable = new DataTable();
        tableStyle = new DataGridTableStyle();
        indexColumn = new DataGridTextBoxColumn();
        fieldsGroupBox = new GroupBox();
        selectionLabel = new Label();
        hoverLabel = new Label();
        itemGroupBox.SuspendLayout();
        itemPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)stepUpDown).BeginInit();
        ((System.ComponentModel.ISupportInitialize)startUpDown).BeginInit();
        ((System.ComponentModel.ISupportInitialize)endUpDown).BeginInit();
        previewGroupBox.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)itemsGrid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)itemsDataSet).BeginInit();
        ((System.ComponentModel.ISupportInitialize)itemsTable).BeginInit();
        this.SuspendLayout();
        // 
        // pageBrowser
        // 
        pageBrowser.AllowNavigation = true;
        pageBrowser.AllowWebBrowserDrop = false;
        pageBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        pageBrowser.IsWebBrowserContextMenuEnabled = false;
        pageBrowser.Location = new Point(0, 38);
        pageBrowser.MinimumSize = new Size(20, 20);
        pageBrowser.Name = StringResolver.Get(671397356);
        pageBrowser.Size = new Size(292, 322);
        pageBrowser.TabIndex = 0;
        pageBrowser.TabStop = false;
        pageBrowser.WebBrowserShortcutsEnabled = false;
        // 
        // itemGroupBox
        // 
        itemGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        itemGroupBox.Controls.Add(itemPanel);
        itemGroupBox.Location = new Point(295, 22);
        itemGroupBox.Name = StringResolver.Get(671397150);
        itemGroupBox.Size = new Size(318, 114);
        itemGroupBox.TabIndex = 0;
        itemGroupBox.TabStop = false;
        itemGroupBox.Text = StringResolver.Get(671397134);
        // 
        // itemPanel
        // 
        itemPanel.Controls.Add(lastItemTextBox);
        itemPanel.Controls.Add(lastItemLabel);
        itemPanel.Controls.Add(firstItemTextBox);
        itemPanel.Controls.Add(firstItemLabel);
        itemPanel.Controls.Add(stepUpDown);
        itemPanel.Controls.Add(startUpDown);
        itemPanel.Controls.Add(endUpDown);
        itemPanel.Controls.Add(stepLabel);
        itemPanel.Controls.Add(endLabel);
        itemPanel.Controls.Add(startLabel);
        itemPanel.Controls.Add(patternTextBox);
        itemPanel.Controls.Add(patternLabel);
        itemPanel.Dock = DockStyle.Fill;
        itemPanel.Location = new Point(3, 16);
        itemPanel.Name = StringResolver.Get(671397176);
        itemPanel.Size = new Size(312, 95);
        itemPanel.TabIndex = 0;
        // 
        // lastItemTextBox
        // 
        lastItemTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lastItemTextBox.Location = new Point(68, 23);
        lastItemTextBox.Name = StringResolver.Get(671397163);
        lastItemTextBox.ReadOnly = true;
        lastItemTextBox.Size = new Size(244, 20);
        lastItemTextBox.TabIndex = 2;
        // 
        // lastItemLabel
        // 
        lastItemLabel.Location = new Point(6, 23);
        lastItemLabel.Name = StringResolver.Get(671397208);
        lastItemLabel.Size = new Size(66, 20);
        lastItemLabel.TabIndex = 0;
        lastItemLabel.Text = StringResolver.Get(671397195);
        lastItemLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // firstItemTextBox
        // 
        firstItemTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        firstItemTextBox.Location = new Point(68, 0);
        firstItemTextBox.Name = StringResolver.Get(671397242);
        firstItemTextBox.ReadOnly = true;
        firstItemTextBox.Size = new Size(244, 20);
        firstItemTextBox.TabIndex = 1;
        // 
        // firstItemLabel
        // 
        firstItemLabel.Location = new Point(6, 0);
        firstItemLabel.Name = StringResolver.Get(671395936);
        firstItemLabel.Size = new Size(66, 20);
        firstItemLabel.TabIndex = 0;
        firstItemLabel.Text = StringResolver.Get(671397222);
        firstItemLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // stepUpDown
        // 
        stepUpDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        stepUpDown.Location = new Point(278, 71);
        stepUpDown.Maximum = int.MaxValue;
        stepUpDown.Name = StringResolver.Get(671398165);
        stepUpDown.Size = new Size(34, 20);
        stepUpDown.TabIndex = 6;
        stepUpDown.TabStop = false;
        // 
        // startUpDown
        // 
        startUpDown.Location = new Point(68, 71);
        startUpDown.Maximum = int.MaxValue;
        startUpDown.Name = StringResolver.Get(671398388);
        startUpDown.Size = new Size(34, 20);
        startUpDown.TabIndex = 4;
        startUpDown.TabStop = false;
        // 
        // endUpDown
        // 
        endUpDown.Anchor = AnchorStyles.Top;
        endUpDown.Location = new Point(176, 71);
        endUpDown.Maximum = int.MaxValue;
        endUpDown.Name = StringResolver.Get(671398372);
        endUpDown.Size = new Size(34, 20);
        endUpDown.TabIndex = 5;
        endUpDown.TabStop = false;
        // 
        // stepLabel
        // 
        stepLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        stepLabel.Location = new Point(215, 71);
        stepLabel.Name = StringResolver.Get(671396102);
        stepLabel.Size = new Size(56, 20);
        stepLabel.TabIndex = 0;
        stepLabel.Text = StringResolver.Get(671397524);
        stepLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // endLabel
        // 
        endLabel.Anchor = AnchorStyles.Top;
        endLabel.Location = new Point(116, 71);
        endLabel.Name = StringResolver.Get(671396259);
        endLabel.Size = new Size(56, 20);
        endLabel.TabIndex = 0;
        endLabel.Text = StringResolver.Get(671397507);
        endLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // startLabel
        // 
        startLabel.Location = new Point(6, 71);
        startLabel.Name = StringResolver.Get(671396226);
        startLabel.Size = new Size(56, 20);
        startLabel.TabIndex = 0;
        startLabel.Text = StringResolver.Get(671397554);
        startLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // patternTextBox
        // 
        patternTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        patternTextBox.Location = new Point(68, 47);
        patternTextBox.Name = StringResolver.Get(671395954);
        patternTextBox.Size = new Size(244, 20);
        patternTextBox.TabIndex = 3;
        patternTextBox.TabStop = false;
        // 
        // patternLabel
        // 
        patternLabel.Location = new Point(6, 47);
        patternLabel.Name = StringResolver.Get(671395918);
        patternLabel.Size = new Size(66, 20);
        patternLabel.TabIndex = 0;
        patternLabel.Text = StringResolver.Get(671395905);
        patternLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // previewGroupBox
        // 
        previewGroupBox.Controls.Add(itemsGrid);
        previewGroupBox.Dock = DockStyle.Bottom;
        previewGroupBox.Location = new Point(0, 358);
        previewGroupBox.Name = StringResolver.Get(671397536);
        previewGroupBox.Size = new Size(619, 148);
        previewGroupBox.TabIndex = 1;
        previewGroupBox.TabStop = false;
        previewGroupBox.Text = StringResolver.Get(671397584);
        // 
        // itemsGrid
        // 
        itemsGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        itemsGrid.CaptionVisible = false;
        itemsGrid.DataMember = StringResolver.Get(671397050);
        itemsGrid.DataSource = itemsDataSet;
        itemsGrid.HeaderForeColor = SystemColors.ControlText;
        itemsGrid.Location = new Point(3, 16);
        itemsGrid.Name = StringResolver.Get(671397619);
        itemsGrid.PreferredColumnWidth = 100;
        itemsGrid.ReadOnly = true;
        itemsGrid.RowHeadersVisible = false;
        itemsGrid.RowHeaderWidth = 70;
        itemsGrid.Size = new Size(613, 129);
        itemsGrid.TabIndex = 0;
        itemsGrid.TableStyles.AddRange(new DataGridTableStyle[] { tableStyle });
        itemsGrid.TabStop = false;
        // 
        // itemsDataSet
        // 
        itemsDataSet.DataSetName = StringResolver.Get(671397601);
        itemsDataSet.Prefix = StringResolver.Get(671397392);
        itemsDataSet.Tables.AddRange(new DataTable[] { itemsTable });
        // 
        // itemsTable
        // 
        itemsTable.TableName = StringResolver.Get(671397050);
        // 
        // tableStyle
        // 
        tableStyle.DataGrid = itemsGrid;
        tableStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[] { indexColumn });
        tableStyle.HeaderForeColor = SystemColors.ControlText;
        // 
        // indexColumn
        // 
        indexColumn.Alignment = HorizontalAlignment.Right;
        indexColumn.Format = string.Empty;
        indexColumn.FormatInfo = null;
        indexColumn.HeaderText = StringResolver.Get(671399419);
        indexColumn.ReadOnly = true;
        indexColumn.Width = 10;
        // 
        // fieldsGroupBox
        // 
        fieldsGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
        fieldsGroupBox.Location = new Point(295, 135);
        fieldsGroupBox.Name = StringResolver.Get(671397382);
        fieldsGroupBox.Size = new Size(318, 225);
        fieldsGroupBox.TabIndex = 0;
        fieldsGroupBox.TabStop = false;
        fieldsGroupBox.Text = StringResolver.Get(671397430);
        // 
        // selectionLabel
        // 
        selectionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        selectionLabel.BackColor = SystemColors.Info;
        selectionLabel.BorderStyle = BorderStyle.Fixed3D;
        selectionLabel.ImageAlign = ContentAlignment.MiddleLeft;
        selectionLabel.Location = new Point(294, 0);
        selectionLabel.Name = StringResolver.Get(671397468);
        selectionLabel.Size = new Size(319, 20);
        selectionLabel.TabIndex = 0;
        selectionLabel.Text = StringResolver.Get(671397441);
        selectionLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // hoverLabel
        // 
        hoverLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        hoverLabel.BackColor = SystemColors.Info;
        hoverLabel.BorderStyle = BorderStyle.Fixed3D;
        hoverLabel.ImageAlign = ContentAlignment.MiddleLeft;
        hoverLabel.Location = new Point(0, 0);
        hoverLabel.Name = StringResolver.Get(671397481);
        hoverLabel.Size = new Size(292, 35);
        hoverLabel.TabIndex = 2;
        // 
        // PageEditorControl
        // 
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(hoverLabel);
        this.Controls.Add(selectionLabel);
        this.Controls.Add(fieldsGroupBox);
        this.Controls.Add(previewGroupBox);
        this.Controls.Add(itemGroupBox);
        this.Controls.Add(pageBrowser);
        this.Name = StringResolver.Get(671397784);
        this.Size = new Size(619, 506);
        itemGroupBox.ResumeLayout(false);
        itemPanel.ResumeLayout(false);
        itemPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)stepUpDown).EndInit();
        ((System.ComponentModel.ISupportInitialize)startUpDown).EndInit();
        ((System.ComponentModel.ISupportInitialize)endUpDown).EndInit();
        previewGroupBox.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)itemsGrid).EndInit();
        ((System.ComponentModel.ISupportInitialize)itemsDataSet).EndInit();
        ((System.ComponentModel.ISupportInitialize)itemsTable).EndInit();
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Closed fires on every close; only a completed load, which closes the dialog with OK, opens
    /// the linked page, so a cancel during the load does not.
    /// </summary>
    private void previewDialog_Closed(object sender, EventArgs e) {
        if (previewDialog.DialogResult == DialogResult.OK) {
            OpenLinkedPage(sender, linkBrowser.Url);
        }
    }

    /// <summary>
    /// Setting DialogResult on the shown modal dialog closes it, which runs previewDialog_Closed.
    /// </summary>
    private void linkBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) {
        previewDialog.DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Every load of the page HTML re-applies the current pattern so the marks match the stored
    /// settings.
    /// </summary>
    private void pageBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) {
        ApplyPattern();
    }

    /// <summary>
    /// This handler and the three after it push one value into previewChannel and rescan, so the
    /// grid follows each edit.
    /// </summary>
    private void patternTextBox_TextChanged(object sender, EventArgs e) {
        previewChannel.Options.PageRules.SetPathPattern(patternTextBox.Text);
        RefreshPageRows();
    }

    private void startUpDown_ValueChanged(object sender, EventArgs e) {
        previewChannel.Options.PageRules.Start = (int)startUpDown.Value;
        RefreshPageRows();
    }

    private void endUpDown_ValueChanged(object sender, EventArgs e) {
        previewChannel.Options.PageRules.EndOffset = (int)endUpDown.Value;
        RefreshPageRows();
    }

    private void stepUpDown_ValueChanged(object sender, EventArgs e) {
        previewChannel.Options.PageRules.Step = (int)stepUpDown.Value;
        RefreshPageRows();
    }

    private void ruleList_FieldsChanged(object sender, EventArgs e) {
        RefreshPageRows();
    }

    /// <summary>
    /// Focusing either item box makes the next page click fill that box.
    /// </summary>
    private void firstItemTextBox_Enter(object sender, EventArgs e) {
        SetSelectionMode(0);
    }

    private void lastItemTextBox_Enter(object sender, EventArgs e) {
        SetSelectionMode(1);
    }

    /// <summary>
    /// Deselection reports a negative index and is ignored; SetSelectionMode selects index -1 for
    /// item modes, so that path does not re-enter a field mode.
    /// </summary>
    private void ruleList_SelectionChanged(object sender, EventArgs e) {
        if (ruleList.GetSelectedIndex() >= 0) {
            SetSelectionMode(ruleList.GetSelectedIndex() + 2);
        }
    }
}
