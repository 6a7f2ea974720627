/*
 * Edits one channel option: Bind stores it, and Refresh copies its title, type, pattern, start and
 * length into the controls. Each control's change handler writes its value back into the option
 * and then raises Changed, so Refresh itself fires these handlers whenever a value differs. The
 * handlers use option and Changed directly, so Bind and a Changed subscriber must be in place
 * before any control changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class ChannelFieldsPanel : UserControl
{
    private wsrss.ConfigChannel.ChannelOption option;
    /// <summary>
    /// Raised after each edit has been written to the option.
    /// </summary>
    public EventHandler Changed;
    private IContainer components;
    /// <summary>
    /// Hidden by default, and reachable from code in the same assembly.
    /// </summary>
    protected internal Button actionButton;
    private ComboBox typeComboBox;
    private TextBox patternTextBox;
    private TextBox titleTextBox;
    private NumericUpDown lengthUpDown;
    private NumericUpDown startUpDown;
    private Label titleLabel;
    private Label patternLabel;
    private Label typeLabel;
    private Label startLabel;
    private Label lengthLabel;

    public ChannelFieldsPanel()
    {
        InitializeComponent();
        // The empty first item means no type: choosing it calls SetType(null).
        typeComboBox.Items.Add(string.Empty);
        typeComboBox.Items.Add(OptionFactory.Create(StringResolver.Get(671395887)));
        typeComboBox.Items.Add(OptionFactory.Create(StringResolver.Get(671395935)));
        patternTextBox.TextChanged += new EventHandler(patternTextBox_TextChanged);
        titleTextBox.TextChanged += new EventHandler(titleTextBox_TextChanged);
        typeComboBox.SelectedIndexChanged += new EventHandler(typeComboBox_SelectedIndexChanged);
        startUpDown.ValueChanged += new EventHandler(startUpDown_ValueChanged);
        lengthUpDown.ValueChanged += new EventHandler(lengthUpDown_ValueChanged);
    }

    public void Bind(wsrss.ConfigChannel.ChannelOption option)
    {
        this.option = option;
        Refresh();
    }

    public override void Refresh()
    {
        if (option != null)
        {
            titleTextBox.Text = option.Title;
            // Selection finds an item only if the returned value equals one of the list's items.
            typeComboBox.SelectedItem = option.GetTypeOption();
            patternTextBox.Text = option.GetPattern();
            // Both boxes accept 0 to int.MaxValue; a value outside that range throws
            // ArgumentOutOfRangeException.
            startUpDown.Value = option.Start;
            lengthUpDown.Value = option.Length;
        }
        base.Refresh();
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
        patternLabel = new Label();
        patternTextBox = new TextBox();
        typeLabel = new Label();
        startLabel = new Label();
        lengthLabel = new Label();
        typeComboBox = new ComboBox();
        startUpDown = new NumericUpDown();
        lengthUpDown = new NumericUpDown();
        titleLabel = new Label();
        titleTextBox = new TextBox();
        actionButton = new Button();
        ((ISupportInitialize)startUpDown).BeginInit();
        ((ISupportInitialize)lengthUpDown).BeginInit();
        SuspendLayout();
        patternLabel.Location = new Point(6, 6);
        patternLabel.Name = StringResolver.Get(671395918);
        patternLabel.Size = new Size(70, 20);
        patternLabel.TabIndex = 0;
        patternLabel.Text = StringResolver.Get(671395905);
        patternLabel.TextAlign = ContentAlignment.MiddleLeft;
        patternTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        patternTextBox.Location = new Point(82, 6);
        patternTextBox.Name = StringResolver.Get(671395954);
        patternTextBox.Size = new Size(181, 20);
        patternTextBox.TabIndex = 1;
        typeLabel.Location = new Point(6, 58);
        typeLabel.Name = StringResolver.Get(671395936);
        typeLabel.Size = new Size(70, 20);
        typeLabel.TabIndex = 2;
        typeLabel.Text = StringResolver.Get(671396243);
        typeLabel.TextAlign = ContentAlignment.MiddleLeft;
        startLabel.Location = new Point(6, 84);
        startLabel.Name = StringResolver.Get(671396226);
        startLabel.Size = new Size(70, 20);
        startLabel.TabIndex = 3;
        startLabel.Text = StringResolver.Get(671396277);
        startLabel.TextAlign = ContentAlignment.MiddleLeft;
        lengthLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lengthLabel.Location = new Point(149, 84);
        lengthLabel.Name = StringResolver.Get(671396259);
        lengthLabel.Size = new Size(55, 20);
        lengthLabel.TabIndex = 4;
        lengthLabel.Text = StringResolver.Get(671396310);
        lengthLabel.TextAlign = ContentAlignment.MiddleLeft;
        typeComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        typeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        typeComboBox.FormattingEnabled = true;
        typeComboBox.Location = new Point(82, 58);
        typeComboBox.Name = StringResolver.Get(671396293);
        typeComboBox.Size = new Size(181, 21);
        typeComboBox.TabIndex = 5;
        startUpDown.Location = new Point(82, 85);
        startUpDown.Maximum = int.MaxValue;
        startUpDown.Name = StringResolver.Get(671396335);
        startUpDown.Size = new Size(47, 20);
        startUpDown.TabIndex = 6;
        startUpDown.TextAlign = HorizontalAlignment.Right;
        lengthUpDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lengthUpDown.Location = new Point(210, 84);
        lengthUpDown.Maximum = int.MaxValue;
        lengthUpDown.Name = StringResolver.Get(671396122);
        lengthUpDown.Size = new Size(53, 20);
        lengthUpDown.TabIndex = 7;
        lengthUpDown.TextAlign = HorizontalAlignment.Right;
        titleLabel.Location = new Point(6, 32);
        titleLabel.Name = StringResolver.Get(671396102);
        titleLabel.Size = new Size(80, 20);
        titleLabel.TabIndex = 8;
        titleLabel.Text = StringResolver.Get(671396153);
        titleLabel.TextAlign = ContentAlignment.MiddleLeft;
        titleTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        titleTextBox.Location = new Point(82, 32);
        titleTextBox.Name = StringResolver.Get(671396132);
        titleTextBox.Size = new Size(181, 20);
        titleTextBox.TabIndex = 9;
        actionButton.Location = new Point(82, 108);
        actionButton.Name = StringResolver.Get(671396173);
        actionButton.Size = new Size(181, 21);
        actionButton.TabIndex = 10;
        actionButton.Text = StringResolver.Get(671396163);
        actionButton.UseVisualStyleBackColor = true;
        actionButton.Visible = false;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(actionButton);
        Controls.Add(titleTextBox);
        Controls.Add(titleLabel);
        Controls.Add(lengthUpDown);
        Controls.Add(startUpDown);
        Controls.Add(typeComboBox);
        Controls.Add(lengthLabel);
        Controls.Add(startLabel);
        Controls.Add(typeLabel);
        Controls.Add(patternTextBox);
        Controls.Add(patternLabel);
        Name = StringResolver.Get(671396203);
        Size = new Size(270, 133);
        ((ISupportInitialize)startUpDown).EndInit();
        ((ISupportInitialize)lengthUpDown).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    private void patternTextBox_TextChanged(object sender, EventArgs e)
    {
        option.SetPattern(patternTextBox.Text);
        Changed(this, new EventArgs());
    }

    private void titleTextBox_TextChanged(object sender, EventArgs e)
    {
        option.Title = titleTextBox.Text;
        Changed(this, new EventArgs());
    }

    private void typeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (typeComboBox.SelectedItem is ListItemOption)
        {
            option.SetType(((ListItemOption)typeComboBox.SelectedItem).GetValue());
        }
        else
        {
            option.SetType(null);
        }
        Changed(this, new EventArgs());
    }

    private void startUpDown_ValueChanged(object sender, EventArgs e)
    {
        // The cast fits, since Maximum is int.MaxValue.
        option.Start = (int)startUpDown.Value;
        Changed(this, new EventArgs());
    }

    private void lengthUpDown_ValueChanged(object sender, EventArgs e)
    {
        option.Length = (int)lengthUpDown.Value;
        Changed(this, new EventArgs());
    }
}
