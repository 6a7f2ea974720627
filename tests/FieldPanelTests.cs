/*
 * Checks that binding a rule fills the panel's controls from it. Each later edit in the panel is
 * written straight back into that same rule object and raises Changed once.
 */
using System.Windows.Forms;
using Xunit;

public class FieldPanelTests : UiTest
{
    [Fact]
    public void EachEditIsWrittenIntoTheBoundRuleAndRaisesChanged()
    {
        ChannelFieldsPanel panel = new ChannelFieldsPanel();
        int changes = 0;
        panel.Changed += delegate { changes++; };
        wsrss.ConfigChannel.ChannelOption rule = new wsrss.ConfigChannel.ChannelOption();
        rule.SetType(StringResolver.Get(671395935));
        rule.Start = 2;
        panel.Bind(rule);
        ComboBox type = Get<ComboBox>(panel, "typeComboBox");
        Assert.Same(rule.GetTypeOption(), type.SelectedItem);
        Assert.Equal(2, Get<NumericUpDown>(panel, "startUpDown").Value);

        // Bind itself may raise Changed while it fills the controls, so the counter is reset and
        // only the five edits below are counted.
        changes = 0;
        Get<TextBox>(panel, "titleTextBox").Text = "Headline";
        Get<TextBox>(panel, "patternTextBox").Text = "1";
        // Index 0 of the type list stands for no type, so GetTypeOption returns null after this.
        type.SelectedIndex = 0;
        Get<NumericUpDown>(panel, "startUpDown").Value = 3;
        Get<NumericUpDown>(panel, "lengthUpDown").Value = 4;

        Assert.Equal("Headline", rule.Title);
        Assert.Equal("1", rule.GetPattern());
        Assert.Null(rule.GetTypeOption());
        Assert.Equal(3, rule.Start);
        Assert.Equal(4, rule.Length);
        // One Changed for each of the five edited controls.
        Assert.Equal(5, changes);
    }
}
