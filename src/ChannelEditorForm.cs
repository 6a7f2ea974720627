/*
 * Searches a channel's configuration node tree for a path pattern under which the channel's Scan
 * returns more than one record, and shows the records of each match in a grid. The constructor
 * works on channel.Clone(), counts the tree's nodes for the progress bar and fills the grid once
 * with the channel's current pattern. When the form is shown, and on each Next click, SearchStep
 * runs repeatedly. Each step walks the tree depth first through currentNode, childIndex and
 * indexPath, tries the node's index path as the pattern, and reads scanFailed, which the
 * IScanListener callbacks set during Scan. OK saves the last match into the config, Remember saves
 * the root's path, and Configure edits and saves the channel's stored entry instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

public sealed class ChannelEditorForm : Form, IScanListener
{
    private static Logger log = new Logger(StringResolver.Get(671395847));

    private wsrss.ConfigChannel channel;
    private ConfigNode rootNode;
    private ConfigNode currentNode;
    /// <summary>
    /// Index of the next child of currentNode to try; together with currentNode it marks where the
    /// walk stands between steps.
    /// </summary>
    private int childIndex;
    private string nodePath;
    /// <summary>
    /// Pattern of the latest successful step; it stays null until one succeeds.
    /// </summary>
    private string foundPath;
    private string statusText;
    /// <summary>
    /// Child indices from the root down to the node being tried. A parent's index stays on the list
    /// while its children are walked, so climbing back reads the next sibling from it.
    /// </summary>
    private List<int> indexPath = new List<int>();
    /// <summary>
    /// totalNodes is the progress maximum from CountNodes; visitedNodes grows once for each node
    /// the walk leaves and reaches totalNodes when the walk ends.
    /// </summary>
    private int totalNodes;
    private int visitedNodes;
    /// <summary>
    /// Set false right before each trial scan, and set true by the error callbacks or by a scan
    /// with one record or fewer.
    /// </summary>
    private bool scanFailed = true;

    private IContainer components;
    private Button rememberButton;
    private HeaderBanner headerBanner;
    private StatusProgressBar progressBar;
    private Button okButton;
    private Button cancelButton;
    private Button nextButton;
    private Button configureButton;
    private DataTable resultTable;
    private DataSet resultSet;
    private DataGrid resultGrid;

    public ChannelEditorForm(wsrss.ConfigChannel channel, ConfigNode node)
    {
        InitializeComponent();
        // Every search pattern is set on this object and OK writes it into the config, while
        // Configure works on the config's own entry.
        this.channel = channel.Clone();
        rootNode = node;
        currentNode = node;
        childIndex = 0;
        nodePath = StringResolver.Get(671399384);
        visitedNodes = 0;
        totalNodes = 0;
        progressBar.Text = string.Empty;
        Icon = IconLoader.Load(StringResolver.Get(671399376));
        // Column names come from the same keys as the table style's column mappings below and the
        // row fields in FillResults, so each grid column finds its data.
        resultTable.Columns.Add(new DataColumn(StringResolver.Get(671399419), typeof(int)));
        resultTable.Columns.Add(new DataColumn(StringResolver.Get(671398481), typeof(string)));
        resultTable.Columns.Add(new DataColumn(StringResolver.Get(671398492), typeof(string)));
        resultTable.Columns.Add(new DataColumn(StringResolver.Get(671398469), typeof(string)));
        resultTable.Columns.Add(new DataColumn(StringResolver.Get(671398446), typeof(string)));
        resultTable.Columns.Add(new DataColumn(StringResolver.Get(671398510), typeof(string)));
        resultTable.Columns.Add(new DataColumn(StringResolver.Get(671398815), typeof(string)));
        resultTable.Columns.Add(new DataColumn(StringResolver.Get(671398520), typeof(string)));
        DataGridTableStyle tableStyle = new DataGridTableStyle();
        // A DataGrid applies a table style only when its MappingName equals the table name, which
        // is the key used for resultTable.TableName in InitializeComponent.
        tableStyle.MappingName = StringResolver.Get(671399411);
        tableStyle.ReadOnly = true;
        tableStyle.RowHeadersVisible = false;
        tableStyle.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671399419), 20, HorizontalAlignment.Right));
        tableStyle.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398481), 130, HorizontalAlignment.Left));
        tableStyle.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398492), 130, HorizontalAlignment.Left));
        tableStyle.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398469), 80, HorizontalAlignment.Left));
        tableStyle.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398446), 150, HorizontalAlignment.Left));
        tableStyle.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398510), 70, HorizontalAlignment.Left));
        tableStyle.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398815), 80, HorizontalAlignment.Left));
        tableStyle.GridColumnStyles.Add(CreateColumn(StringResolver.Get(671398520), 65, HorizontalAlignment.Center));
        resultGrid.TableStyles.Add(tableStyle);
        // The grid is read-only: a list that allows new rows makes Mono's grid edit a row it does not
        // have when an empty grid gets the focus, and throw.
        ((DataView)((CurrencyManager)BindingContext[resultSet, StringResolver.Get(671399411)]).List).AllowNew = false;
        ApplyTexts();
        // The first fill uses the pattern the channel already has.
        FillResults();
        // Counts every node under the root but not the root itself: a root with children A
        // (holding A0 and A1) and B gives 4.
        CountNodes(node);
    }

    private void ApplyTexts()
    {
        Text = channel.channelName + StringResolver.Get(671399397) + Localizer.Translate(StringResolver.Get(671399195), new object[0]);
        headerBanner.Title = Localizer.Translate(StringResolver.Get(671399176), new object[] { channel.channelName });
        headerBanner.Subtitle = Localizer.Translate(StringResolver.Get(671399217), new object[0]);
        cancelButton.Text = Localizer.Translate(StringResolver.Get(671399259), new object[0]);
        configureButton.Text = Localizer.Translate(StringResolver.Get(671399232), new object[0]);
        nextButton.Text = Localizer.Translate(StringResolver.Get(671399266), new object[0]);
        okButton.Text = Localizer.Translate(StringResolver.Get(671399561), new object[0]);
        rememberButton.Text = Localizer.Translate(StringResolver.Get(671399600), new object[0]);
    }

    /// <summary>
    /// Every grid column is a HighlightedTextColumn, so all cells use its custom paint.
    /// </summary>
    private DataGridTextBoxColumn CreateColumn(string name, int width, HorizontalAlignment alignment)
    {
        HighlightedTextColumn column = new HighlightedTextColumn();
        column.Alignment = alignment;
        column.Width = width;
        column.MappingName = name;
        column.HeaderText = name;
        return column;
    }

    private void FillResults()
    {
        // Scan reports to this form, so it can change scanFailed and statusText as a side effect;
        // each call rebuilds the table from scratch.
        ChannelScanResult result = channel.Scan(rootNode, this);
        resultSet.Tables[0].Rows.Clear();
        for (int index = 0; index < result.Channel.Records.Count; index++)
        {
            ChannelRecord record = result.Channel.Records[index];
            DataRow row = resultSet.Tables[0].NewRow();
            // The row number is the record's position in the scan result, starting at 0.
            row[StringResolver.Get(671399419)] = index;
            row[StringResolver.Get(671398481)] = record.Title;
            row[StringResolver.Get(671398492)] = record.Link;
            row[StringResolver.Get(671398469)] = record.Date;
            row[StringResolver.Get(671398446)] = record.Description;
            row[StringResolver.Get(671398510)] = record.Author;
            row[StringResolver.Get(671398815)] = record.Category;
            // The last column shows how many of the record's fields were found, out of FieldCount.
            row[StringResolver.Get(671398520)] = string.Format(StringResolver.Get(671399637), record.GetFoundCount(), record.FieldCount);
            resultSet.Tables[0].Rows.Add(row);
        }
    }

    void IScanListener.Report(string message, ConfigNode node, string detail)
    {
        // An error report during Scan marks the current trial as failed.
        scanFailed = true;
    }

    void IScanListener.Report(string name, string value, ConfigNode node)
    {
        statusText = string.Format(StringResolver.Get(671399621), name, value);
    }

    /// <summary>
    /// Each value is preceded by the separator, so the joined text also starts with it; an empty
    /// list joins to an empty string.
    /// </summary>
    void IScanListener.Report(List<string> values, ConfigNode node)
    {
        string joined = string.Empty;
        foreach (string value in values)
        {
            joined = joined + StringResolver.Get(671399427) + value;
        }
        statusText = string.Format(StringResolver.Get(671399482), joined);
    }

    void IScanListener.ReportResults(List<string> values, ConfigNode node)
    {
    }

    void IScanListener.Report(string message, ConfigNode node)
    {
        scanFailed = true;
    }

    private void nextButton_Click(object sender, EventArgs e)
    {
        // Off while the steps run, so a click pumped by DoEvents cannot start a nested search.
        nextButton.Enabled = false;
        // The bar spans 0 to totalNodes, the same count visitedNodes reaches at the end of the
        // walk.
        progressBar.SetMinimum(0);
        progressBar.SetMaximum(totalNodes);
        progressBar.Text = StringResolver.Get(671399494);
        statusText = StringResolver.Get(671399530);
        // Loops until a step finds a match, the walk ends or the form is closed during DoEvents.
        // The bar refreshes and events are pumped only when visitedNodes is a multiple of 5.
        while (!SearchStep() && !IsDisposed)
        {
            statusText = StringResolver.Get(671399530);
            if (visitedNodes % 5 == 0)
            {
                progressBar.SetValue(visitedNodes);
                Application.DoEvents();
            }
        }
        // This is the same end test as the one at the start of SearchStep: the root's children are
        // used up, so Next stays off.
        if (childIndex >= currentNode.Children.Count && currentNode.Parent == null)
        {
            progressBar.Text = StringResolver.Get(671399832);
            nextButton.Enabled = false;
        }
        else
        {
            // Otherwise the walk can go on, and the bar shows the last status from the scan
            // callbacks.
            progressBar.Text = statusText;
            nextButton.Enabled = true;
        }
        progressBar.SetValue(visitedNodes);
        // Enabled only once a step has found a path, so OK never stores a null path.
        okButton.Enabled = foundPath != null;
    }

    private void configureButton_Click(object sender, EventArgs e)
    {
        AppConfig config = AppConfig.getInstance();
        // Edits the config's stored entry for this channel, not the object this form searches
        // with, so patterns tried here are not part of the result.
        wsrss.ConfigChannel configured = wsrss.forms.ConfigurationForm.configureChannel(config.channels[channel.channelName]);
        // A null result leaves both the config and this form as they are.
        if (configured != null)
        {
            // A rename drops the old key so the channel is not stored twice, and a name another
            // channel has is made unique so that channel is kept.
            if (channel.channelName != configured.channelName)
            {
                config.channels.Remove(channel.channelName);
                wsrss.forms.ConfigurationForm.MakeNameUnique(configured, config.channels.Keys);
            }
            config.channels[configured.channelName] = configured;
            // Saves the config and closes without writing to ChannelStore.
            config.save();
            Close();
        }
    }

    private void rememberButton_Click(object sender, EventArgs e)
    {
        // Stores the root node's path under the channel name, replacing any earlier entry, and
        // leaves the config unchanged.
        SettingsStore2.Instance.Set(channel.channelName, rootNode.GetPath());
        Close();
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        // Later Next clicks may have left a failed trial pattern on the channel, so foundPath is
        // set back on it before the channel replaces its config entry.
        channel.Options.PageRules.SetPathPattern(foundPath);
        ChannelStore.Instance.Set(channel.channelName, foundPath);
        AppConfig.getInstance().channels[channel.channelName] = channel;
        AppConfig.getInstance().save();
        Close();
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
        Close();
    }

    private bool SearchStep()
    {
        // All of the root's children have been tried, so the walk is over and the step counts as
        // done.
        if (childIndex >= currentNode.Children.Count && currentNode.Parent == null)
        {
            return true;
        }
        // Builds the path from all indices: for indexPath [0, 1] it is 0, separator, 1, separator.
        indexPath.Add(childIndex);
        nodePath = string.Empty;
        foreach (int index in indexPath)
        {
            nodePath = nodePath + index + StringResolver.Get(671398536);
        }
        // Cleared before the scan so that only reports from this scan count.
        scanFailed = false;
        log.Debug(null, nodePath + StringResolver.Get(671398008), new object[0]);
        channel.Options.PageRules.SetPathPattern(nodePath + StringResolver.Get(671398008));
        ChannelScanResult result = channel.Scan(rootNode, this);
        // A scan with no error report but at most one record also counts as failed, so 0 or 1
        // records never make a match.
        if (!scanFailed && result.Channel.Records.Count <= 1)
        {
            scanFailed = true;
        }
        if (!scanFailed)
        {
            // Read back from the channel, so foundPath holds the pattern as the channel stores it.
            foundPath = channel.Options.PageRules.GetPathPattern();
            FillResults();
        }
        // A node with children is tried itself and then entered. Its index stays on indexPath, and
        // it is not counted in visitedNodes until the walk climbs out of it.
        if (currentNode.Children[childIndex].Children.Count > 0)
        {
            currentNode = currentNode.Children[childIndex];
            childIndex = 0;
        }
        else
        {
            // A leaf is done: move to the next sibling, count the leaf and drop its index.
            childIndex++;
            visitedNodes++;
            indexPath.RemoveAt(indexPath.Count - 1);
            if (childIndex >= currentNode.Children.Count)
            {
                // Climbs out of every finished parent and resumes at the sibling after it. With
                // root children A (A0, A1) and B, finishing A1 sets childIndex to 2 on A, so the
                // walk pops A's index 0, returns to the root with childIndex 1, and B is next. The
                // climb stops at the root, whose Parent is null.
                while (childIndex >= currentNode.Children.Count && currentNode.Parent != null)
                {
                    childIndex = indexPath[indexPath.Count - 1] + 1;
                    visitedNodes++;
                    indexPath.RemoveAt(indexPath.Count - 1);
                    currentNode = currentNode.Parent;
                }
            }
        }
        // True when this trial found a match, which ends the loop in nextButton_Click.
        return !scanFailed;
    }

    private void CountNodes(ConfigNode node)
    {
        for (int index = 0; index < node.Children.Count; index++)
        {
            totalNodes++;
            CountNodes(node.Children[index]);
        }
    }

    private void ChannelEditorForm_Shown(object sender, EventArgs e)
    {
        // Starts the first search as soon as the form appears.
        nextButton_Click(sender, e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. The texts set here are replaced by ApplyTexts in the constructor, and OK
    /// starts disabled.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ChannelEditorForm));
        okButton = new Button();
        cancelButton = new Button();
        resultGrid = new DataGrid();
        resultSet = new DataSet();
        resultTable = new DataTable();
        nextButton = new Button();
        configureButton = new Button();
        progressBar = new StatusProgressBar();
        headerBanner = new HeaderBanner();
        rememberButton = new Button();
        ((ISupportInitialize)resultGrid).BeginInit();
        ((ISupportInitialize)resultSet).BeginInit();
        ((ISupportInitialize)resultTable).BeginInit();
        headerBanner.SuspendLayout();
        SuspendLayout();
        okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        okButton.DialogResult = DialogResult.OK;
        okButton.Enabled = false;
        okButton.Location = new Point(589, 369);
        okButton.Name = StringResolver.Get(671399866);
        okButton.Size = new Size(100, 23);
        okButton.TabIndex = 1;
        okButton.Text = StringResolver.Get(671399852);
        okButton.UseVisualStyleBackColor = true;
        okButton.Click += new EventHandler(okButton_Click);
        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Location = new Point(695, 369);
        cancelButton.Name = StringResolver.Get(671399841);
        cancelButton.Size = new Size(98, 23);
        cancelButton.TabIndex = 2;
        cancelButton.Text = StringResolver.Get(671399889);
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click += new EventHandler(cancelButton_Click);
        resultGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        resultGrid.BorderStyle = BorderStyle.None;
        resultGrid.CaptionVisible = false;
        resultGrid.DataMember = StringResolver.Get(671399411);
        resultGrid.DataSource = resultSet;
        resultGrid.HeaderForeColor = SystemColors.ControlText;
        resultGrid.Location = new Point(-3, 106);
        resultGrid.Name = StringResolver.Get(671399876);
        resultGrid.ReadOnly = true;
        resultGrid.RowHeadersVisible = false;
        resultGrid.Size = new Size(805, 251);
        resultGrid.TabIndex = 3;
        resultSet.DataSetName = StringResolver.Get(671399924);
        resultSet.Tables.AddRange(new DataTable[] { resultTable });
        resultTable.TableName = StringResolver.Get(671399411);
        nextButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        nextButton.Location = new Point(534, 71);
        nextButton.Name = StringResolver.Get(671399910);
        nextButton.Size = new Size(131, 29);
        nextButton.TabIndex = 2;
        nextButton.Text = StringResolver.Get(671399704);
        nextButton.UseVisualStyleBackColor = true;
        nextButton.Click += new EventHandler(nextButton_Click);
        configureButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        configureButton.Location = new Point(671, 71);
        configureButton.Name = StringResolver.Get(671399742);
        configureButton.Size = new Size(131, 29);
        configureButton.TabIndex = 3;
        configureButton.Text = StringResolver.Get(671399723);
        configureButton.UseVisualStyleBackColor = true;
        configureButton.Click += new EventHandler(configureButton_Click);
        progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        progressBar.SetBackgroundColor(Color.White);
        progressBar.SetStartColor(SystemColors.ActiveCaption);
        progressBar.SetEndColor(SystemColors.ActiveCaption);
        progressBar.SetTextColor(Color.Black);
        progressBar.Location = new Point(3, 71);
        progressBar.Name = StringResolver.Get(671399759);
        progressBar.SetValue(0);
        progressBar.SetMaximum(100);
        progressBar.SetMinimum(0);
        progressBar.Size = new Size(524, 29);
        progressBar.SetBorderWidth(0);
        progressBar.SetBarPadding(2);
        progressBar.TabIndex = 0;
        progressBar.TabStop = false;
        progressBar.Text = StringResolver.Get(671399744);
        progressBar.SetShowPercentage(false);
        headerBanner.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        headerBanner.Controls.Add(progressBar);
        headerBanner.Controls.Add(nextButton);
        headerBanner.Controls.Add(resultGrid);
        headerBanner.Controls.Add(configureButton);
        headerBanner.Watermark = null;
        headerBanner.DetailText = string.Empty;
        headerBanner.DetailCaption = string.Empty;
        headerBanner.BannerHeight = 65;
        headerBanner.Subtitle = resources.GetString(StringResolver.Get(671399795));
        headerBanner.Title = StringResolver.Get(671395989);
        headerBanner.Image = (Image)resources.GetObject(StringResolver.Get(671396056));
        headerBanner.Location = new Point(0, -1);
        headerBanner.Name = StringResolver.Get(671396095);
        headerBanner.ShowImage = true;
        headerBanner.ShowWatermark = false;
        headerBanner.Size = new Size(805, 364);
        headerBanner.TabIndex = 0;
        headerBanner.Text = StringResolver.Get(671396095);
        rememberButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        rememberButton.Location = new Point(483, 369);
        rememberButton.Name = StringResolver.Get(671396076);
        rememberButton.Size = new Size(100, 23);
        rememberButton.TabIndex = 3;
        rememberButton.Text = StringResolver.Get(671395868);
        rememberButton.UseVisualStyleBackColor = true;
        rememberButton.Click += new EventHandler(rememberButton_Click);
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(805, 404);
        Controls.Add(rememberButton);
        Controls.Add(headerBanner);
        Controls.Add(okButton);
        Controls.Add(cancelButton);
        Name = StringResolver.Get(671395847);
        StartPosition = FormStartPosition.CenterScreen;
        Text = StringResolver.Get(671395847);
        Shown += new EventHandler(ChannelEditorForm_Shown);
        ((ISupportInitialize)resultGrid).EndInit();
        ((ISupportInitialize)resultSet).EndInit();
        ((ISupportInitialize)resultTable).EndInit();
        headerBanner.ResumeLayout(false);
        ResumeLayout(false);
    }

    /// <summary>
    /// Paints each cell's text in a fixed sans-serif font, always from the cell's left edge. The
    /// background is pink when the value ends with a given suffix and white otherwise; the brushes
    /// passed in are not used.
    /// </summary>
    private sealed class HighlightedTextColumn : DataGridTextBoxColumn
    {
        public HighlightedTextColumn()
        {
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            string value = GetColumnValueAtRow(source, rowNum).ToString();
            if (value != null && value.EndsWith(StringResolver.Get(671399337)))
            {
                backBrush = new SolidBrush(Color.FromArgb(255, 200, 200));
            }
            else
            {
                backBrush = Brushes.White;
            }
            g.FillRectangle(backBrush, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            // Only the brush made above is disposed, since Brushes.White is a shared system brush.
            if (backBrush != Brushes.White)
            {
                backBrush.Dispose();
            }
            // A new font is built on each paint and released after it.
            using (Font font = new Font(FontFamily.GenericSansSerif, 8.5f))
            {
                g.DrawString(value, font, Brushes.Black, bounds.X, bounds.Y);
            }
        }
    }
}
