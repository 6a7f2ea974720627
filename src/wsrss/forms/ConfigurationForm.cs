/*
 * Runs a modal preferences dialog that edits a working copy of the application configuration,
 * cloned from AppConfig.getInstance() when the form is built. The Options tab holds the refresh
 * delay, the notification flags and the log level. The Channels tab lists the keys of the copy's
 * channels dictionary, and every channel handler uses the list box's selected string as the key
 * into that dictionary, so the list and the keys must stay in step. Adding, importing and
 * reconfiguring a channel go through ChannelDialog or an XML file, and a counter suffix keeps
 * names distinct. The form writes the copy out only from btnSave_Click; Cancel just closes the
 * dialog.
 */
using wsrss.controls;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace wsrss.forms
{
    public class ConfigurationForm : Form
    {
        #region Components

        /// <summary>
        /// Owns errorProvider1 and imageList1, which are created with it in InitializeComponent and
        /// released through it in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonDownload;
        private System.Windows.Forms.Label labelSep2;
        private System.Windows.Forms.Button buttonExportChannel;
        private System.Windows.Forms.GroupBox groupDisplayOptions;
        private System.Windows.Forms.CheckBox checkErrors;
        private System.Windows.Forms.CheckBox checkInfos;
        private System.Windows.Forms.CheckBox checkWarnings;
        private System.Windows.Forms.CheckBox checkAdverts;
        private System.Windows.Forms.GroupBox groupBoxNotifications;
        private System.Windows.Forms.CheckBox checkAdvertsAuthor;
        private wsrss.controls.ExTabItem tabItemChannels;
        private wsrss.controls.ExTabItem tabItemOptions;
        protected internal TabPanel exTabPanel1;
        private System.Windows.Forms.CheckBox checkBoxFullText;
        private System.Windows.Forms.GroupBox groupAdverts;
        private System.Windows.Forms.CheckBox checkAdvertsComments;
        private System.Windows.Forms.CheckBox checkAdvertsCategories;
        private System.Windows.Forms.CheckBox checkAdvertsDescription;
        private System.Windows.Forms.CheckBox checkAdvertsLink;
        private System.Windows.Forms.CheckBox checkAdvertsTitle;
        private System.Windows.Forms.Label labelSep;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.TextBox tbChannelName;
        private System.Windows.Forms.Button buttonConfigureChannel;
        private System.Windows.Forms.TextBox tbChannelMaxAdvert;
        private System.Windows.Forms.TextBox tbChannelAdvert;
        private System.Windows.Forms.TextBox tbChannelFontFamily;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonCopyChannelToClipboard;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ListBox lbChannelName;
        private System.Windows.Forms.Button buttonAddChannel;
        private System.Windows.Forms.Button buttonDelChannel;
        private System.Windows.Forms.TextBox tbChannelDelay;
        private System.Windows.Forms.ComboBox cbLogLevel;
        private System.Windows.Forms.Label textBoxSep;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Working copy that every handler edits in place. It is written back only by
        /// _config.save() in btnSave_Click.
        /// </summary>
        private AppConfig _config;
        internal static string sharedCaption;

        #endregion

        /// <summary>
        /// InitializeComponent must run first, because every later line sets controls that it
        /// creates.
        /// </summary>
        public ConfigurationForm()
        {
            InitializeComponent();
            _config = AppConfig.getInstance().clone();
            Icon = IconLoader.Load("ICON_PROPERTIES");

            // Shown as plain text, so textBoxDelay_Validating has to check it before btnSave_Click
            // parses it.
            tbChannelDelay.Text = _config.delay.ToString();

            // Each box tests one bit of the flag set. For example, if actif holds ERROR and
            // ADVERT, only checkErrors and checkAdverts start checked.
            checkAdverts.Checked = (_config.actif & ConfNotification.ADVERT) == ConfNotification.ADVERT;
            checkErrors.Checked = (_config.actif & ConfNotification.ERROR) == ConfNotification.ERROR;
            checkWarnings.Checked = (_config.actif & ConfNotification.WARN) == ConfNotification.WARN;
            checkInfos.Checked = (_config.actif & ConfNotification.INFO) == ConfNotification.INFO;
            // These handlers are attached only after the four boxes are seeded. Otherwise, seeding
            // a box would already rewrite _config.actif from partly set boxes.
            checkAdverts.CheckedChanged += new EventHandler(check_CheckedChanged);
            checkErrors.CheckedChanged += new EventHandler(check_CheckedChanged);
            checkWarnings.CheckedChanged += new EventHandler(check_CheckedChanged);
            checkInfos.CheckedChanged += new EventHandler(check_CheckedChanged);

            // The items are LogSeverity values, not strings, so assigning the current Severity can
            // select the matching item and btnSave_Click can cast SelectedItem back.
            cbLogLevel.Items.Add(LogSeverity.Trace);
            cbLogLevel.Items.Add(LogSeverity.Debug);
            cbLogLevel.Items.Add(LogSeverity.Info);
            cbLogLevel.Items.Add(LogSeverity.Warning);
            cbLogLevel.Items.Add(LogSeverity.Error);
            cbLogLevel.Items.Add(LogSeverity.Off);
            cbLogLevel.SelectedItem = SettingsStore2.Instance.Severity;

            // The list box items are the dictionary keys themselves, in the dictionary's
            // enumeration order.
            foreach (string channelName in _config.channels.Keys)
                lbChannelName.Items.Add(channelName);

            // Nothing is selected yet, so the channel buttons and the advert boxes stay off until
            // lbChannelName_SelectedIndexChanged turns them on.
            buttonDelChannel.Enabled = false;
            buttonConfigureChannel.Enabled = false;
            buttonExportChannel.Enabled = false;
            buttonCopyChannelToClipboard.Enabled = false;
            checkBoxFullText.Checked = false;
            checkBoxFullText.Enabled = false;
            checkAdvertsTitle.Enabled = false;
            checkAdvertsAuthor.Enabled = false;
            checkAdvertsLink.Enabled = false;
            checkAdvertsCategories.Enabled = false;
            checkAdvertsComments.Enabled = false;
            checkAdvertsDescription.Enabled = false;
            exTabPanel1.setSelectedTab(tabItemChannels);

            // These localized texts replace the English texts set in InitializeComponent.
            tabItemOptions.Title = Localizer.Translate("WSRSS_300");
            tabItemOptions.ToolTipText = Localizer.Translate("WSRSS_301");
            tabItemChannels.Title = Localizer.Translate("WSRSS_303");
            tabItemChannels.ToolTipText = Localizer.Translate("WSRSS_305");
            groupAdverts.Text = Localizer.Translate("WSRSS_306");
            checkBoxFullText.Text = Localizer.Translate("WSRSS_302");
            checkAdvertsTitle.Text = Localizer.Translate("WSRSS_307");
            checkAdvertsLink.Text = Localizer.Translate("WSRSS_308");
            checkAdvertsDescription.Text = Localizer.Translate("WSRSS_309");
            checkAdvertsAuthor.Text = Localizer.Translate("WSRSS_311");
            checkAdvertsCategories.Text = Localizer.Translate("WSRSS_312");
            checkAdvertsComments.Text = Localizer.Translate("WSRSS_310");
            buttonExportChannel.Text = Localizer.Translate("WSRSS_313");
            buttonDownload.Text = Localizer.Translate("WSRSS_314");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbLogLevel = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbChannelDelay = new System.Windows.Forms.TextBox();
            this.textBoxSep = new System.Windows.Forms.Label();
            this.buttonDelChannel = new System.Windows.Forms.Button();
            this.buttonAddChannel = new System.Windows.Forms.Button();
            this.lbChannelName = new System.Windows.Forms.ListBox();
            this.groupDisplayOptions = new System.Windows.Forms.GroupBox();
            this.buttonExportChannel = new System.Windows.Forms.Button();
            this.buttonConfigureChannel = new System.Windows.Forms.Button();
            this.buttonCopyChannelToClipboard = new System.Windows.Forms.Button();
            this.tbChannelMaxAdvert = new System.Windows.Forms.TextBox();
            this.tbChannelAdvert = new System.Windows.Forms.TextBox();
            this.tbChannelFontFamily = new System.Windows.Forms.TextBox();
            this.tbChannelName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonDownload = new System.Windows.Forms.Button();
            this.groupAdverts = new System.Windows.Forms.GroupBox();
            this.checkAdvertsAuthor = new System.Windows.Forms.CheckBox();
            this.labelSep = new System.Windows.Forms.Label();
            this.checkAdvertsComments = new System.Windows.Forms.CheckBox();
            this.checkAdvertsCategories = new System.Windows.Forms.CheckBox();
            this.checkAdvertsDescription = new System.Windows.Forms.CheckBox();
            this.checkAdvertsLink = new System.Windows.Forms.CheckBox();
            this.checkAdvertsTitle = new System.Windows.Forms.CheckBox();
            this.checkBoxFullText = new System.Windows.Forms.CheckBox();
            this.exTabPanel1 = new TabPanel();
            this.tabItemOptions = new wsrss.controls.ExTabItem();
            this.groupBoxNotifications = new System.Windows.Forms.GroupBox();
            this.checkAdverts = new System.Windows.Forms.CheckBox();
            this.checkWarnings = new System.Windows.Forms.CheckBox();
            this.checkInfos = new System.Windows.Forms.CheckBox();
            this.checkErrors = new System.Windows.Forms.CheckBox();
            this.tabItemChannels = new wsrss.controls.ExTabItem();
            this.labelSep2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupDisplayOptions.SuspendLayout();
            this.groupAdverts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.exTabPanel1)).BeginInit();
            this.exTabPanel1.SuspendLayout();
            this.tabItemOptions.SuspendLayout();
            this.groupBoxNotifications.SuspendLayout();
            this.tabItemChannels.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(593, 474);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 28);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(485, 474);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 28);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "Error_small.png");
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.cbLogLevel);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Location = new System.Drawing.Point(9, 230);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(697, 85);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Log Option:";
            // 
            // cbLogLevel
            // 
            this.cbLogLevel.FormattingEnabled = true;
            this.cbLogLevel.Location = new System.Drawing.Point(121, 34);
            this.cbLogLevel.Margin = new System.Windows.Forms.Padding(4);
            this.cbLogLevel.Name = "cbLogLevel";
            this.cbLogLevel.Size = new System.Drawing.Size(160, 25);
            this.cbLogLevel.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(13, 34);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(145, 26);
            this.label7.TabIndex = 1;
            this.label7.Text = "Log Level:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.tbChannelDelay);
            this.groupBox1.Controls.Add(this.textBoxSep);
            this.groupBox1.Location = new System.Drawing.Point(9, 4);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(697, 74);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General Option:";
            // 
            // tbChannelDelay
            // 
            this.tbChannelDelay.Location = new System.Drawing.Point(151, 25);
            this.tbChannelDelay.Margin = new System.Windows.Forms.Padding(4);
            this.tbChannelDelay.Name = "tbChannelDelay";
            this.tbChannelDelay.Size = new System.Drawing.Size(181, 24);
            this.tbChannelDelay.TabIndex = 1;
            this.tbChannelDelay.Validated += new System.EventHandler(this.textBoxDelay_Validated);
            this.tbChannelDelay.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxDelay_Validating);
            // 
            // textBoxSep
            // 
            this.textBoxSep.Location = new System.Drawing.Point(13, 25);
            this.textBoxSep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.textBoxSep.Name = "textBoxSep";
            this.textBoxSep.Size = new System.Drawing.Size(145, 26);
            this.textBoxSep.TabIndex = 0;
            this.textBoxSep.Text = "Delay Refreshing (sec):";
            this.textBoxSep.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonDelChannel
            // 
            this.buttonDelChannel.FlatAppearance.BorderColor = System.Drawing.SystemColors.InactiveBorder;
            this.buttonDelChannel.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.GrayText;
            this.buttonDelChannel.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonDelChannel.Image = ((System.Drawing.Image)(resources.GetObject("buttonDelChannel.Image")));
            this.buttonDelChannel.Location = new System.Drawing.Point(48, 4);
            this.buttonDelChannel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonDelChannel.Name = "buttonDelChannel";
            this.buttonDelChannel.Size = new System.Drawing.Size(41, 31);
            this.buttonDelChannel.TabIndex = 2;
            this.buttonDelChannel.UseVisualStyleBackColor = true;
            this.buttonDelChannel.Click += new System.EventHandler(this.buttonDelChannel_Click);
            // 
            // buttonAddChannel
            // 
            this.buttonAddChannel.FlatAppearance.BorderColor = System.Drawing.SystemColors.InactiveBorder;
            this.buttonAddChannel.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.GrayText;
            this.buttonAddChannel.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.buttonAddChannel.Image = ((System.Drawing.Image)(resources.GetObject("buttonAddChannel.Image")));
            this.buttonAddChannel.Location = new System.Drawing.Point(3, 4);
            this.buttonAddChannel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonAddChannel.Name = "buttonAddChannel";
            this.buttonAddChannel.Size = new System.Drawing.Size(41, 31);
            this.buttonAddChannel.TabIndex = 1;
            this.buttonAddChannel.UseVisualStyleBackColor = true;
            this.buttonAddChannel.Click += new System.EventHandler(this.buttonAddChannel_Click);
            // 
            // lbChannelName
            // 
            this.lbChannelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbChannelName.FormattingEnabled = true;
            this.lbChannelName.ItemHeight = 17;
            this.lbChannelName.Location = new System.Drawing.Point(1, 38);
            this.lbChannelName.Margin = new System.Windows.Forms.Padding(4);
            this.lbChannelName.Name = "lbChannelName";
            this.lbChannelName.Size = new System.Drawing.Size(201, 310);
            this.lbChannelName.TabIndex = 3;
            this.lbChannelName.SelectedIndexChanged += new System.EventHandler(this.lbChannelName_SelectedIndexChanged);
            // 
            // groupDisplayOptions
            // 
            this.groupDisplayOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupDisplayOptions.BackColor = System.Drawing.Color.Transparent;
            this.groupDisplayOptions.Controls.Add(this.buttonExportChannel);
            this.groupDisplayOptions.Controls.Add(this.buttonConfigureChannel);
            this.groupDisplayOptions.Controls.Add(this.buttonCopyChannelToClipboard);
            this.groupDisplayOptions.Controls.Add(this.tbChannelMaxAdvert);
            this.groupDisplayOptions.Controls.Add(this.tbChannelAdvert);
            this.groupDisplayOptions.Controls.Add(this.tbChannelFontFamily);
            this.groupDisplayOptions.Controls.Add(this.tbChannelName);
            this.groupDisplayOptions.Controls.Add(this.label1);
            this.groupDisplayOptions.Controls.Add(this.label2);
            this.groupDisplayOptions.Controls.Add(this.label3);
            this.groupDisplayOptions.Controls.Add(this.label4);
            this.groupDisplayOptions.Location = new System.Drawing.Point(212, 4);
            this.groupDisplayOptions.Margin = new System.Windows.Forms.Padding(4);
            this.groupDisplayOptions.Name = "groupDisplayOptions";
            this.groupDisplayOptions.Padding = new System.Windows.Forms.Padding(4);
            this.groupDisplayOptions.Size = new System.Drawing.Size(495, 177);
            this.groupDisplayOptions.TabIndex = 4;
            this.groupDisplayOptions.TabStop = false;
            this.groupDisplayOptions.Text = "Channel:";
            // 
            // buttonExportChannel
            // 
            this.buttonExportChannel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExportChannel.Location = new System.Drawing.Point(193, 138);
            this.buttonExportChannel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonExportChannel.Name = "buttonExportChannel";
            this.buttonExportChannel.Size = new System.Drawing.Size(140, 30);
            this.buttonExportChannel.TabIndex = 3;
            this.buttonExportChannel.Text = "Export";
            this.buttonExportChannel.UseVisualStyleBackColor = true;
            this.buttonExportChannel.Click += new System.EventHandler(this.buttonExportChannel_Click);
            // 
            // buttonConfigureChannel
            // 
            this.buttonConfigureChannel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonConfigureChannel.Location = new System.Drawing.Point(344, 138);
            this.buttonConfigureChannel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonConfigureChannel.Name = "buttonConfigureChannel";
            this.buttonConfigureChannel.Size = new System.Drawing.Size(140, 30);
            this.buttonConfigureChannel.TabIndex = 2;
            this.buttonConfigureChannel.Text = "Configure";
            this.buttonConfigureChannel.UseVisualStyleBackColor = true;
            this.buttonConfigureChannel.Click += new System.EventHandler(this.buttonConfigureChannel_Click);
            // 
            // buttonCopyChannelToClipboard
            // 
            this.buttonCopyChannelToClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCopyChannelToClipboard.Location = new System.Drawing.Point(344, 48);
            this.buttonCopyChannelToClipboard.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCopyChannelToClipboard.Name = "buttonCopyChannelToClipboard";
            this.buttonCopyChannelToClipboard.Size = new System.Drawing.Size(140, 25);
            this.buttonCopyChannelToClipboard.TabIndex = 1;
            this.buttonCopyChannelToClipboard.Text = "Copy";
            this.buttonCopyChannelToClipboard.UseVisualStyleBackColor = true;
            this.buttonCopyChannelToClipboard.Click += new System.EventHandler(this.buttonCopyChannelToClipboard_Click);
            // 
            // tbChannelMaxAdvert
            // 
            this.tbChannelMaxAdvert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbChannelMaxAdvert.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.tbChannelMaxAdvert.Location = new System.Drawing.Point(139, 48);
            this.tbChannelMaxAdvert.Margin = new System.Windows.Forms.Padding(4);
            this.tbChannelMaxAdvert.Name = "tbChannelMaxAdvert";
            this.tbChannelMaxAdvert.ReadOnly = true;
            this.tbChannelMaxAdvert.Size = new System.Drawing.Size(208, 20);
            this.tbChannelMaxAdvert.TabIndex = 0;
            // 
            // tbChannelAdvert
            // 
            this.tbChannelAdvert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbChannelAdvert.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.tbChannelAdvert.Location = new System.Drawing.Point(139, 76);
            this.tbChannelAdvert.Margin = new System.Windows.Forms.Padding(4);
            this.tbChannelAdvert.Name = "tbChannelAdvert";
            this.tbChannelAdvert.ReadOnly = true;
            this.tbChannelAdvert.Size = new System.Drawing.Size(344, 20);
            this.tbChannelAdvert.TabIndex = 0;
            // 
            // tbChannelFontFamily
            // 
            this.tbChannelFontFamily.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbChannelFontFamily.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.tbChannelFontFamily.Location = new System.Drawing.Point(139, 106);
            this.tbChannelFontFamily.Margin = new System.Windows.Forms.Padding(4);
            this.tbChannelFontFamily.Name = "tbChannelFontFamily";
            this.tbChannelFontFamily.ReadOnly = true;
            this.tbChannelFontFamily.Size = new System.Drawing.Size(344, 20);
            this.tbChannelFontFamily.TabIndex = 0;
            // 
            // tbChannelName
            // 
            this.tbChannelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbChannelName.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.tbChannelName.Location = new System.Drawing.Point(139, 20);
            this.tbChannelName.Margin = new System.Windows.Forms.Padding(4);
            this.tbChannelName.Name = "tbChannelName";
            this.tbChannelName.ReadOnly = true;
            this.tbChannelName.Size = new System.Drawing.Size(344, 20);
            this.tbChannelName.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 102);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(132, 25);
            this.label1.TabIndex = 0;
            this.label1.Text = "Font Family:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 75);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(132, 25);
            this.label2.TabIndex = 0;
            this.label2.Text = "Time interval between two Adverts : ";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 48);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(132, 25);
            this.label3.TabIndex = 0;
            this.label3.Text = "Max Advert :";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 21);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(132, 25);
            this.label4.TabIndex = 0;
            this.label4.Text = "Name : ";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonDownload
            // 
            this.buttonDownload.FlatAppearance.BorderColor = System.Drawing.SystemColors.InactiveBorder;
            this.buttonDownload.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.GrayText;
            this.buttonDownload.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.buttonDownload.Image = ((System.Drawing.Image)(resources.GetObject("buttonDownload.Image")));
            this.buttonDownload.Location = new System.Drawing.Point(99, 4);
            this.buttonDownload.Margin = new System.Windows.Forms.Padding(4);
            this.buttonDownload.Name = "buttonDownload";
            this.buttonDownload.Size = new System.Drawing.Size(105, 31);
            this.buttonDownload.TabIndex = 5;
            this.buttonDownload.Text = "Download";
            this.buttonDownload.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonDownload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonDownload.UseVisualStyleBackColor = true;
            this.buttonDownload.Click += new System.EventHandler(this.buttonDownload_Click);
            // 
            // groupAdverts
            // 
            this.groupAdverts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupAdverts.BackColor = System.Drawing.Color.Transparent;
            this.groupAdverts.Controls.Add(this.checkAdvertsAuthor);
            this.groupAdverts.Controls.Add(this.labelSep);
            this.groupAdverts.Controls.Add(this.checkAdvertsComments);
            this.groupAdverts.Controls.Add(this.checkAdvertsCategories);
            this.groupAdverts.Controls.Add(this.checkAdvertsDescription);
            this.groupAdverts.Controls.Add(this.checkAdvertsLink);
            this.groupAdverts.Controls.Add(this.checkAdvertsTitle);
            this.groupAdverts.Controls.Add(this.checkBoxFullText);
            this.groupAdverts.Location = new System.Drawing.Point(212, 188);
            this.groupAdverts.Margin = new System.Windows.Forms.Padding(4);
            this.groupAdverts.Name = "groupAdverts";
            this.groupAdverts.Padding = new System.Windows.Forms.Padding(4);
            this.groupAdverts.Size = new System.Drawing.Size(495, 196);
            this.groupAdverts.TabIndex = 4;
            this.groupAdverts.TabStop = false;
            this.groupAdverts.Text = "Advertising Input:";
            // 
            // checkAdvertsAuthor
            // 
            this.checkAdvertsAuthor.Location = new System.Drawing.Point(8, 79);
            this.checkAdvertsAuthor.Margin = new System.Windows.Forms.Padding(4);
            this.checkAdvertsAuthor.Name = "checkAdvertsAuthor";
            this.checkAdvertsAuthor.Size = new System.Drawing.Size(113, 25);
            this.checkAdvertsAuthor.TabIndex = 5;
            this.checkAdvertsAuthor.Text = "Author";
            this.checkAdvertsAuthor.UseVisualStyleBackColor = true;
            this.checkAdvertsAuthor.CheckedChanged += new System.EventHandler(this.check_ChannelItemChanged);
            // 
            // labelSep
            // 
            this.labelSep.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelSep.Location = new System.Drawing.Point(8, 42);
            this.labelSep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelSep.Name = "labelSep";
            this.labelSep.Size = new System.Drawing.Size(511, 1);
            this.labelSep.TabIndex = 0;
            this.labelSep.Text = "labelSep2";
            // 
            // checkAdvertsComments
            // 
            this.checkAdvertsComments.Location = new System.Drawing.Point(251, 79);
            this.checkAdvertsComments.Margin = new System.Windows.Forms.Padding(4);
            this.checkAdvertsComments.Name = "checkAdvertsComments";
            this.checkAdvertsComments.Size = new System.Drawing.Size(113, 25);
            this.checkAdvertsComments.TabIndex = 7;
            this.checkAdvertsComments.Text = "Comments";
            this.checkAdvertsComments.UseVisualStyleBackColor = true;
            this.checkAdvertsComments.CheckedChanged += new System.EventHandler(this.check_ChannelItemChanged);
            // 
            // checkAdvertsCategories
            // 
            this.checkAdvertsCategories.Location = new System.Drawing.Point(129, 79);
            this.checkAdvertsCategories.Margin = new System.Windows.Forms.Padding(4);
            this.checkAdvertsCategories.Name = "checkAdvertsCategories";
            this.checkAdvertsCategories.Size = new System.Drawing.Size(113, 25);
            this.checkAdvertsCategories.TabIndex = 6;
            this.checkAdvertsCategories.Text = "Categories";
            this.checkAdvertsCategories.UseVisualStyleBackColor = true;
            this.checkAdvertsCategories.CheckedChanged += new System.EventHandler(this.check_ChannelItemChanged);
            // 
            // checkAdvertsDescription
            // 
            this.checkAdvertsDescription.Location = new System.Drawing.Point(251, 49);
            this.checkAdvertsDescription.Margin = new System.Windows.Forms.Padding(4);
            this.checkAdvertsDescription.Name = "checkAdvertsDescription";
            this.checkAdvertsDescription.Size = new System.Drawing.Size(113, 25);
            this.checkAdvertsDescription.TabIndex = 4;
            this.checkAdvertsDescription.Text = "Description";
            this.checkAdvertsDescription.UseVisualStyleBackColor = true;
            this.checkAdvertsDescription.CheckedChanged += new System.EventHandler(this.check_ChannelItemChanged);
            // 
            // checkAdvertsLink
            // 
            this.checkAdvertsLink.Location = new System.Drawing.Point(129, 49);
            this.checkAdvertsLink.Margin = new System.Windows.Forms.Padding(4);
            this.checkAdvertsLink.Name = "checkAdvertsLink";
            this.checkAdvertsLink.Size = new System.Drawing.Size(113, 25);
            this.checkAdvertsLink.TabIndex = 3;
            this.checkAdvertsLink.Text = "Link";
            this.checkAdvertsLink.UseVisualStyleBackColor = true;
            this.checkAdvertsLink.CheckedChanged += new System.EventHandler(this.check_ChannelItemChanged);
            // 
            // checkAdvertsTitle
            // 
            this.checkAdvertsTitle.Location = new System.Drawing.Point(8, 49);
            this.checkAdvertsTitle.Margin = new System.Windows.Forms.Padding(4);
            this.checkAdvertsTitle.Name = "checkAdvertsTitle";
            this.checkAdvertsTitle.Size = new System.Drawing.Size(113, 25);
            this.checkAdvertsTitle.TabIndex = 2;
            this.checkAdvertsTitle.Text = "Title";
            this.checkAdvertsTitle.UseVisualStyleBackColor = true;
            this.checkAdvertsTitle.CheckedChanged += new System.EventHandler(this.check_ChannelItemChanged);
            // 
            // checkBoxFullText
            // 
            this.checkBoxFullText.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxFullText.Location = new System.Drawing.Point(8, 16);
            this.checkBoxFullText.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxFullText.Name = "checkBoxFullText";
            this.checkBoxFullText.Size = new System.Drawing.Size(511, 26);
            this.checkBoxFullText.TabIndex = 1;
            this.checkBoxFullText.Text = "Full text";
            this.checkBoxFullText.UseVisualStyleBackColor = false;
            this.checkBoxFullText.CheckedChanged += new System.EventHandler(this.checkBoxFullText_CheckedChanged);
            // 
            // exTabPanel1
            // 
            this.exTabPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.exTabPanel1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.exTabPanel1.Items.AddRange(new wsrss.controls.ExTabItem[] {
            this.tabItemOptions,
            this.tabItemChannels});
            this.exTabPanel1.Location = new System.Drawing.Point(0, -1);
            this.exTabPanel1.Name = "exTabPanel1";
            this.exTabPanel1.setSelectedTab(this.tabItemChannels);
            this.exTabPanel1.Size = new System.Drawing.Size(711, 468);
            this.exTabPanel1.TabIndex = 0;
            this.exTabPanel1.Text = "exTabPanel1";
            // 
            // tabItemOptions
            // 
            this.tabItemOptions.Controls.Add(this.groupBoxNotifications);
            this.tabItemOptions.Controls.Add(this.groupBox2);
            this.tabItemOptions.Controls.Add(this.groupBox1);
            this.tabItemOptions.Image = ((System.Drawing.Image)(resources.GetObject("tabItemOptions.Image")));
            this.tabItemOptions.IsDrawn = true;
            this.tabItemOptions.Name = "tabItemOptions";
            this.tabItemOptions.Size = new System.Drawing.Size(711, 369);
            this.tabItemOptions.TabIndex = 0;
            this.tabItemOptions.Title = "Options";
            this.tabItemOptions.ToolTipText = "";
            // 
            // groupBoxNotifications
            // 
            this.groupBoxNotifications.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxNotifications.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxNotifications.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxNotifications.Controls.Add(this.checkAdverts);
            this.groupBoxNotifications.Controls.Add(this.checkWarnings);
            this.groupBoxNotifications.Controls.Add(this.checkInfos);
            this.groupBoxNotifications.Controls.Add(this.checkErrors);
            this.groupBoxNotifications.Location = new System.Drawing.Point(9, 85);
            this.groupBoxNotifications.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxNotifications.Name = "groupBoxNotifications";
            this.groupBoxNotifications.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxNotifications.Size = new System.Drawing.Size(697, 138);
            this.groupBoxNotifications.TabIndex = 2;
            this.groupBoxNotifications.TabStop = false;
            this.groupBoxNotifications.Text = "NotifyBalloon:";
            // 
            // checkAdverts
            // 
            this.checkAdverts.Location = new System.Drawing.Point(232, 25);
            this.checkAdverts.Margin = new System.Windows.Forms.Padding(4);
            this.checkAdverts.Name = "checkAdverts";
            this.checkAdverts.Size = new System.Drawing.Size(211, 31);
            this.checkAdverts.TabIndex = 2;
            this.checkAdverts.Text = "Adverts";
            this.checkAdverts.UseVisualStyleBackColor = true;
            // 
            // checkWarnings
            // 
            this.checkWarnings.Location = new System.Drawing.Point(13, 63);
            this.checkWarnings.Margin = new System.Windows.Forms.Padding(4);
            this.checkWarnings.Name = "checkWarnings";
            this.checkWarnings.Size = new System.Drawing.Size(211, 30);
            this.checkWarnings.TabIndex = 3;
            this.checkWarnings.Text = "Warnings";
            this.checkWarnings.UseVisualStyleBackColor = true;
            // 
            // checkInfos
            // 
            this.checkInfos.Location = new System.Drawing.Point(13, 100);
            this.checkInfos.Margin = new System.Windows.Forms.Padding(4);
            this.checkInfos.Name = "checkInfos";
            this.checkInfos.Size = new System.Drawing.Size(211, 30);
            this.checkInfos.TabIndex = 3;
            this.checkInfos.Text = "Infos";
            this.checkInfos.UseVisualStyleBackColor = true;
            // 
            // checkErrors
            // 
            this.checkErrors.Location = new System.Drawing.Point(13, 26);
            this.checkErrors.Margin = new System.Windows.Forms.Padding(4);
            this.checkErrors.Name = "checkErrors";
            this.checkErrors.Size = new System.Drawing.Size(211, 30);
            this.checkErrors.TabIndex = 1;
            this.checkErrors.Text = "Errors";
            this.checkErrors.UseVisualStyleBackColor = true;
            // 
            // tabItemChannels
            // 
            this.tabItemChannels.Controls.Add(this.labelSep2);
            this.tabItemChannels.Controls.Add(this.buttonDownload);
            this.tabItemChannels.Controls.Add(this.buttonDelChannel);
            this.tabItemChannels.Controls.Add(this.groupAdverts);
            this.tabItemChannels.Controls.Add(this.groupDisplayOptions);
            this.tabItemChannels.Controls.Add(this.buttonAddChannel);
            this.tabItemChannels.Controls.Add(this.lbChannelName);
            this.tabItemChannels.Image = ((System.Drawing.Image)(resources.GetObject("tabItemChannels.Image")));
            this.tabItemChannels.IsDrawn = true;
            this.tabItemChannels.Name = "tabItemChannels";
            this.tabItemChannels.Selected = true;
            this.tabItemChannels.Size = new System.Drawing.Size(711, 388);
            this.tabItemChannels.TabIndex = 0;
            this.tabItemChannels.Title = "Channels";
            this.tabItemChannels.ToolTipText = "";
            // 
            // labelSep2
            // 
            this.labelSep2.BackColor = System.Drawing.Color.Transparent;
            this.labelSep2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelSep2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelSep2.Location = new System.Drawing.Point(93, 5);
            this.labelSep2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelSep2.Name = "labelSep2";
            this.labelSep2.Size = new System.Drawing.Size(1, 28);
            this.labelSep2.TabIndex = 6;
            // 
            // ConfigurationForm
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(709, 513);
            this.Controls.Add(this.exTabPanel1);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(527, 359);
            this.Name = "ConfigurationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Preferences";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupDisplayOptions.ResumeLayout(false);
            this.groupDisplayOptions.PerformLayout();
            this.groupAdverts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.exTabPanel1)).EndInit();
            this.exTabPanel1.ResumeLayout(false);
            this.tabItemOptions.ResumeLayout(false);
            this.groupBoxNotifications.ResumeLayout(false);
            this.tabItemChannels.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Components' events

        /// <summary>
        /// Ajout d'un channel à la liste.
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void buttonAddChannel_Click(object sender, System.EventArgs e)
        {
            // Current names are collected so the new channel's name can be made unique against
            // them.
            List<string> channelnames = new List<string>();
            foreach (string cn in _config.channels.Keys)
                channelnames.Add(cn);

            // Returns null when the dialog is not confirmed. Otherwise, its name is already free,
            // so the indexer below adds an entry and never overwrites one.
            ConfigChannel channel = addChannel(channelnames);
            if (channel != null)
            {
                _config.channels[channel.channelName] = channel;

                lbChannelName.Items.Add(channel.channelName);
            }
        }

        /// <summary>
        /// Supression d'un channel de la liste.
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void buttonDelChannel_Click(object sender, System.EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and then there is nothing to delete.
            if (lbChannelName.SelectedIndex >= 0)
            {
                int i = lbChannelName.SelectedIndex;
                // The dictionary entry is removed first, because after RemoveAt the SelectedItem
                // no longer names the deleted channel.
                _config.channels.Remove((string)lbChannelName.SelectedItem);
                lbChannelName.Items.RemoveAt(i);
                // Keep a neighbour selected after removal. With three items, deleting index 2
                // selects index 1. Deleting the only item sets -1, which clears the selection and
                // the channel panel through lbChannelName_SelectedIndexChanged.
                lbChannelName.SelectedIndex = lbChannelName.Items.Count > i? i : i-1;
                // Turns the button off once the list is empty, for example after the last channel
                // is deleted.
                buttonDelChannel.Enabled = lbChannelName.Items.Count > 0;
            }
        }

        /// <summary>
        /// Importation d'un channel dans la liste
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void buttonDownload_Click(object sender, System.EventArgs e)
        {
            // Names already in use, checked against the imported channel's name below.
            List<string> channelnames = new List<string>();
            foreach (string cn in _config.channels.Keys)
                channelnames.Add(cn);

            OpenFileDialog openFile = new OpenFileDialog();
            openFile.AddExtension = true;
            openFile.Filter = "channel file (*.confrsschan)|*.confrsschan";
            if (openFile.ShowDialog(this) == DialogResult.OK)
            {
                // The stream comes from the file the user picked. The reader and the stream close
                // when the block ends.
                using (XmlTextReader reader = new XmlTextReader(openFile.OpenFile()))
                {
                    // With no resolver, references to external resources in the file are not
                    // fetched while parsing.
                    reader.XmlResolver = null;
                    ConfigChannel channel = new ConfigChannel(reader);
                    string ident = channel.channelName;
                    int ix = 0;
                    // Uses the same counter scheme as MakeNameUnique. If "News" is taken, the
                    // import becomes "News0"; if "News0" is also taken, it becomes "News1".
                    while (channelnames.Contains(channel.channelName))
                    {
                        channel.channelName = ident + ix++;
                    }

                    // The loop above guarantees the key is new, so Add does not throw for a
                    // duplicate.
                    _config.channels.Add(channel.channelName, channel);
                    _config.channels[channel.channelName] = channel;

                    lbChannelName.Items.Add(channel.channelName);
                }
            }
        }

        /// <summary>
        /// Sélection d'un channel.
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void lbChannelName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // SelectedItem is null when the selection is cleared, for example when deleting the
            // only channel sets SelectedIndex to -1.
            if (lbChannelName.SelectedItem != null)
            {
                groupDisplayOptions.Enabled = true;
                // Looks the channel up by the list string. If the list and the dictionary ever
                // diverge, this throws KeyNotFoundException.
                ConfigChannel channel = _config.channels[(string)lbChannelName.SelectedItem];
                ChannelAdvertItem advertItems = channel.channelAdvertItems;
                tbChannelName.Text = channel.channelName;
                tbChannelAdvert.Text = channel.channelAdvert;
                tbChannelFontFamily.Text = channel.channelFontFamily;
                // Built from the global delay and the channel name. A 60 second delay and channel
                // "News" give "60 s. News", which is what the Copy button puts on the clipboard.
                tbChannelMaxAdvert.Text = _config.delay + " s. " + channel.channelName;
                buttonExportChannel.Enabled = true;
                buttonConfigureChannel.Enabled = true;
                buttonCopyChannelToClipboard.Enabled = true;
                buttonDelChannel.Enabled = true;
                checkBoxFullText.Enabled = true;
                // Setting Checked raises checkBoxFullText_CheckedChanged, which writes the same
                // value back to this channel and enables or disables the advert boxes.
                checkBoxFullText.Checked = channel.channelFullText;
                // Each change below raises check_ChannelItemChanged, which rebuilds the channel's
                // flags from all six boxes. The last event to fire sees every box at its new
                // value, because the boxes after it did not change. So the channel ends with the
                // six flags it already had.
                checkAdvertsTitle.Checked = (advertItems & ChannelAdvertItem.TITLE) == ChannelAdvertItem.TITLE;
                checkAdvertsAuthor.Checked = (advertItems & ChannelAdvertItem.AUTHOR) == ChannelAdvertItem.AUTHOR;
                checkAdvertsLink.Checked = (advertItems & ChannelAdvertItem.LINK) == ChannelAdvertItem.LINK;
                checkAdvertsCategories.Checked = (advertItems & ChannelAdvertItem.CATEGORY) == ChannelAdvertItem.CATEGORY;
                checkAdvertsComments.Checked = (advertItems & ChannelAdvertItem.COMMENTS) == ChannelAdvertItem.COMMENTS;
                checkAdvertsDescription.Checked = (advertItems & ChannelAdvertItem.DESCRIPTION) == ChannelAdvertItem.DESCRIPTION;
            }
            else
            {
                // The advert boxes keep their checks here. checkControls disables them, because
                // full text is unchecked just below.
                tbChannelName.Text = string.Empty;
                tbChannelAdvert.Text = string.Empty;
                tbChannelFontFamily.Text = string.Empty;
                tbChannelMaxAdvert.Text = string.Empty;
                buttonExportChannel.Enabled = false;
                buttonConfigureChannel.Enabled = false;
                buttonCopyChannelToClipboard.Enabled = false;
                buttonDelChannel.Enabled = false;
                // The full-text handler this raises returns at once, because nothing is selected.
                checkBoxFullText.Checked = false;
                checkBoxFullText.Enabled = false;
            }
            // Runs on both branches, so the advert boxes always follow the full-text box.
            checkControls();
        }

        /// <summary>
        /// Enregistrement des paramètres.
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // Assumes cbLogLevel has a selected LogSeverity item, which the constructor selects.
            SettingsStore2.Instance.Severity = (LogSeverity)cbLogLevel.SelectedItem;
            // The text has passed textBoxDelay_Validating, which accepts digits only.
            _config.delay = int.Parse(tbChannelDelay.Text);
            // The copy is written before AppConfig.load() is called, so that call comes after the
            // new settings exist.
            _config.save();
            AppConfig.load();
            // Setting DialogResult on a modal form closes it and returns OK to the caller of
            // ShowDialog.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Annulation des paramètres.
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closes the dialog without calling save, so the edits in _config are never written
            // out.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Déclenche lors de la perte de focus du textbox de délai.
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void textBoxDelay_Validated(object sender, System.EventArgs e)
        {
            // Runs only after Validating did not cancel, so any earlier error icon is cleared.
            errorProvider1.SetError(tbChannelDelay, string.Empty);
        }

        /// <summary>
        /// Vérifie la saisie du délai.
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void textBoxDelay_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // NumberStyles.None allows only digits. "30" passes, while "", " 30", "+30", "-5",
            // "3.5" and values above int.MaxValue fail. A failure cancels validation and keeps
            // focus in the box until the text is fixed.
            int i = 0;
            if (!int.TryParse(tbChannelDelay.Text, System.Globalization.NumberStyles.None, null, out i))
            {
                e.Cancel = true;
                tbChannelDelay.Select(0, tbChannelDelay.Text.Length);
                errorProvider1.SetError(tbChannelDelay, Localizer.Translate("WSRSS_315"));
            }
        }

        /// <summary>
        /// Reconfiguration d'un channel.
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void buttonConfigureChannel_Click(object sender, System.EventArgs e)
        {
            // The button is enabled only while a channel is selected, so SelectedItem is a key
            // here.
            string channelname = (string)lbChannelName.SelectedItem;
            // Null means the user did not confirm, so the stored channel is left as it is.
            ConfigChannel config = configureChannel(_config.channels[channelname]);
            if (config != null)
            {
                // On a rename, drop the old key before storing the channel under its new name, so
                // it is not listed twice; a name another channel has is made unique, so that
                // channel is kept.
                if (channelname != config.channelName)
                {
                    _config.channels.Remove(channelname);
                    MakeNameUnique(config, _config.channels.Keys);
                }
                // Stores the channel under its possibly new name. The list entry at the same index
                // is then renamed to match.
                _config.channels[config.channelName] = config;
                lbChannelName.Items[lbChannelName.SelectedIndex] = config.channelName;
            }
        }

        #endregion

        /// <summary>
        /// Shows ChannelDialog filled from the given channel and disposes it afterwards. Returns
        /// the dialog's result on OK, and null on any other outcome.
        /// </summary>
        public static ConfigChannel configureChannel(ConfigChannel channel)
        {
            using (ChannelDialog configForm = new ChannelDialog(channel))
            {
                if (configForm.ShowDialog() == DialogResult.OK)
                {
                    return configForm.getResult();
                }
            }
            return null;
        }

        /// <summary>
        /// Passing null to ChannelDialog starts an empty channel. ids holds the names already
        /// taken.
        /// </summary>
        public static ConfigChannel addChannel(List<string> ids)
        {
            using (ChannelDialog configForm = new ChannelDialog(null))
            {
                if (configForm.ShowDialog() == DialogResult.OK)
                {
                    // A name in ids is made unique, so the new channel replaces none.
                    MakeNameUnique(configForm.getResult(), ids);
                    return configForm.getResult();
                }
            }
            return null;
        }

        /// <summary>
        /// Appends a rising counter to the channel's name while it is taken, as an import does: with
        /// "News" and "News0" taken, "News" becomes "News1".
        /// </summary>
        public static void MakeNameUnique(ConfigChannel channel, ICollection<string> taken)
        {
            // The base name is kept fixed, so each try appends one counter to the original:
            // "News0", then "News1", not "News01". If the name is free, it is left unchanged.
            string ident = channel.channelName;
            int ix = 0;
            while (taken.Contains(channel.channelName))
                channel.channelName = ident + ix++;
        }

        /// <summary>
        /// Copie le texte du channel sélectionné dans le presse-papier.
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void buttonCopyChannelToClipboard_Click(object sender, System.EventArgs e)
        {
            // Copies the "delay s. name" string built when the channel was selected. The button is
            // off without a selection, so this text is not empty.
            Clipboard.SetText(tbChannelMaxAdvert.Text);
        }

        /// <summary>
        /// Export du channel.
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void buttonExportChannel_Click(object sender, System.EventArgs e)
        {
            // Asks for a target file, adding the .confrsschan extension when the user omits it.
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.AddExtension = true;
            saveFile.Filter = "channel file (*.confrsschan)|*.confrsschan";
            saveFile.DefaultExt = ".confrsschan";
            if (saveFile.ShowDialog(this) == DialogResult.OK)
            {
                // The writer is disposed at the end of the block, which flushes and closes the
                // file.
                using (XmlTextWriter writer = new XmlTextWriter(saveFile.FileName, null))
                {
                    writer.Formatting = Formatting.Indented;
                    // Writes the selected channel as indented XML in the same file format that
                    // buttonDownload_Click reads back.
                    _config.channels[(string)lbChannelName.SelectedItem].export(writer);
                }
            }

        }

        /// <summary>
        /// Activation du texte complet pour le channel sélectionné.
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void checkBoxFullText_CheckedChanged(object sender, System.EventArgs e)
        {
            // Also fires when the constructor or the clearing branch sets Checked with no channel
            // selected; then there is nothing to update.
            if (lbChannelName.SelectedItem == null)
                return;

            ConfigChannel channel = _config.channels[(string)lbChannelName.SelectedItem];
            // Writes straight into the channel object held in _config, so the change is saved only
            // with the rest of the copy.
            channel.channelFullText = checkBoxFullText.Checked;
            checkControls();
        }

        /// <summary>
        /// Active les éléments affichés selon le texte complet.
        /// </summary>
        private void checkControls()
        {
            // The six advert boxes are usable only while full text is checked. Disabling them
            // keeps their checks and leaves the channel's flags as they are.
            checkAdvertsTitle.Enabled = checkBoxFullText.Checked;
            checkAdvertsAuthor.Enabled = checkBoxFullText.Checked;
            checkAdvertsLink.Enabled = checkBoxFullText.Checked;
            checkAdvertsCategories.Enabled = checkBoxFullText.Checked;
            checkAdvertsComments.Enabled = checkBoxFullText.Checked;
            checkAdvertsDescription.Enabled = checkBoxFullText.Checked;
        }

        /// <summary>
        /// Mise à jour des éléments affichés du channel sélectionné.
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void check_ChannelItemChanged(object sender, System.EventArgs e)
        {
            if (lbChannelName.SelectedItem == null)
                return;

            ConfigChannel channel = _config.channels[(string)lbChannelName.SelectedItem];
            // The channel's flags are reset, then rebuilt from the boxes. With Title and Link
            // checked, the result is TITLE and LINK only.
            channel.channelAdvertItems = ChannelAdvertItem.NONE;
            if (checkAdvertsTitle.Checked)
                channel.channelAdvertItems |= ChannelAdvertItem.TITLE;
            if (checkAdvertsAuthor.Checked)
                channel.channelAdvertItems |= ChannelAdvertItem.AUTHOR;
            if (checkAdvertsLink.Checked)
                channel.channelAdvertItems |= ChannelAdvertItem.LINK;
            if (checkAdvertsCategories.Checked)
                channel.channelAdvertItems |= ChannelAdvertItem.CATEGORY;
            if (checkAdvertsComments.Checked)
                channel.channelAdvertItems |= ChannelAdvertItem.COMMENTS;
            if (checkAdvertsDescription.Checked)
                channel.channelAdvertItems |= ChannelAdvertItem.DESCRIPTION;
        }

        /// <summary>
        /// Mise à jour des notifications actives.
        /// </summary>
        /// <param name="sender">Control à l'origine de l'évènement.</param>
        /// <param name="e">Paramètre de l'évènement.</param>
        private void check_CheckedChanged(object sender, System.EventArgs e)
        {
            // Rebuilds the flag set from all four boxes on any change. With Errors and Infos
            // checked, actif becomes ERROR and INFO only.
            _config.actif = ConfNotification.NONE;
            if (checkErrors.Checked)
                _config.actif |= ConfNotification.ERROR;
            if (checkWarnings.Checked)
                _config.actif |= ConfNotification.WARN;
            if (checkInfos.Checked)
                _config.actif |= ConfNotification.INFO;
            if (checkAdverts.Checked)
                _config.actif |= ConfNotification.ADVERT;
        }
    }
}
