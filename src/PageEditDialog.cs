/*
 * Hosts a page editor inside a header banner and acts itself as the config document that the
 * editor reads and writes. The caller sets a channel and root node through the setters. When the
 * form is shown, the editor loads from them. Clicking OK saves the editor's state back through
 * this same object. The error hooks do nothing, and Parameters always reads null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class PageEditDialog : Form, ConfigDocument
{
	private wsrss.ConfigChannel channel;
	private ConfigNode node;
	private PageEditorControl editor;
	private IContainer components;
	private Button okButton;
	private Button cancelButton;
	private HeaderBanner headerBanner;

	#region Constructor
	public PageEditDialog()
	{
		InitializeComponent();
		// The editor is created outside InitializeComponent and placed in the banner. Because it
		// docks to fill, the location and size below are only starting values.
		editor = new PageEditorControl(true);
		headerBanner.Controls.Add(editor);
		editor.Dock = DockStyle.Fill;
		editor.Location = new Point(0, 65);
		editor.Name = StringResolver.Get(671396526);
		editor.Size = new Size(879, 482);
		editor.TabIndex = 0;
		Icon = IconLoader.Load(StringResolver.Get(671399376));
		ApplyLocalization();
	}
	#endregion

	public void SetModified()
	{
		DialogResult = DialogResult.OK;
	}

	public void ShowError(Control control, string title, string message)
	{
	}

	public void ClearError(Control control)
	{
	}

	public ConfigNode GetRootNode()
	{
		return node;
	}

	public void SetRootNode(ConfigNode value)
	{
		node = value;
	}

	public wsrss.ConfigChannel GetChannel()
	{
		return channel;
	}

	public void SetChannel(wsrss.ConfigChannel value)
	{
		channel = value;
		// Setting a channel replaces the blank title set by ApplyLocalization with the channel's
		// name, or with a fallback string when the channel is null.
		Text = Localizer.Translate(StringResolver.Get(671396498), new object[] { channel != null ? channel.channelName : StringResolver.Get(671396536) });
	}

	public Dictionary<string, string> Parameters
	{
		get { return null; }
		set { }
	}

	public bool IsNew()
	{
		return true;
	}

	private void ApplyLocalization()
	{
		Text = Localizer.Translate(StringResolver.Get(671396498), new object[] { string.Empty });
		okButton.Text = Localizer.Translate(StringResolver.Get(671396513), new object[0]);
		cancelButton.Text = Localizer.Translate(StringResolver.Get(671399259), new object[0]);
		headerBanner.Title = Localizer.Translate(StringResolver.Get(671396554), new object[0]);
		headerBanner.Subtitle = Localizer.Translate(StringResolver.Get(671396586), new object[0]);
	}

	private void OnShown(object sender, EventArgs e)
	{
		// Both values must be set before the form is shown, or the editor is never loaded.
		if (channel != null && node != null)
		{
			editor.LoadConfig(this);
		}
	}

	private void OnOkClick(object sender, EventArgs e)
	{
		// The button already carries the OK dialog result. This handler hands the dialog to the
		// editor as the document to write into.
		editor.SaveConfig(this);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(PageEditDialog));
		headerBanner = new HeaderBanner();
		cancelButton = new Button();
		okButton = new Button();
		SuspendLayout();
		headerBanner.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		headerBanner.Watermark = null;
		headerBanner.DetailText = string.Empty;
		headerBanner.DetailCaption = string.Empty;
		headerBanner.BannerHeight = 65;
		headerBanner.Title = StringResolver.Get(671396361);
		headerBanner.Subtitle = StringResolver.Get(671396392);
		headerBanner.Image = (Image)resources.GetObject(StringResolver.Get(671396056));
		headerBanner.Location = new Point(-1, 0);
		headerBanner.Name = StringResolver.Get(671396095);
		headerBanner.ShowImage = true;
		headerBanner.ShowWatermark = false;
		headerBanner.Size = new Size(879, 551);
		headerBanner.TabIndex = 0;
		headerBanner.Text = StringResolver.Get(671396095);
		cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		cancelButton.DialogResult = DialogResult.Cancel;
		cancelButton.Location = new Point(790, 558);
		cancelButton.Name = StringResolver.Get(671399841);
		cancelButton.Size = new Size(75, 23);
		cancelButton.TabIndex = 1;
		cancelButton.Text = StringResolver.Get(671399889);
		cancelButton.UseVisualStyleBackColor = true;
		okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		okButton.DialogResult = DialogResult.OK;
		okButton.Location = new Point(709, 558);
		okButton.Name = StringResolver.Get(671396433);
		okButton.Size = new Size(75, 23);
		okButton.TabIndex = 2;
		okButton.Text = StringResolver.Get(671396421);
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += new EventHandler(OnOkClick);
		AcceptButton = okButton;
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		CancelButton = cancelButton;
		ClientSize = new Size(877, 593);
		Controls.Add(okButton);
		Controls.Add(cancelButton);
		Controls.Add(headerBanner);
		Name = StringResolver.Get(671396476);
		Text = StringResolver.Get(671396476);
		Shown += new EventHandler(OnShown);
		ResumeLayout(false);
	}
}
