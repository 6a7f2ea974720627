/*
 * An owner-drawn progress control. Each setter stores its value and invalidates, and every paint
 * works everything out again from the stored fields. OnPaint clamps minimum, maximum and value to
 * a whole percentage and fills that share of the inner rectangle with a horizontal gradient. It
 * then draws the border and centres the text over the bar.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// A progress bar that draws a gradient bar and its Text, with the percentage when asked.
/// </summary>
public sealed class StatusProgressBar : Control
{
    private Color backgroundColor = Color.White;
    private Color startColor = SystemColors.Highlight;
    private Color endColor = SystemColors.Highlight;
    private Color textColor = Color.Black;
    private int minimum;
    private int maximum = 100;
    private int value;
    private int borderWidth = 1;
    private int barPadding;
    private bool showPercentage;

    public StatusProgressBar()
    {
        // With UserPaint and AllPaintingInWmPaint, OnPaint draws everything itself, and double
        // buffering keeps this from flickering. ResizeRedraw repaints on resize because the bar's
        // width depends on the size.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
    }

    public void SetBackgroundColor(Color color) { backgroundColor = color; Invalidate(); }
    public void SetStartColor(Color color) { startColor = color; Invalidate(); }
    public void SetEndColor(Color color) { endColor = color; Invalidate(); }
    public void SetTextColor(Color color) { textColor = color; Invalidate(); }
    public void SetMinimum(int minimum) { this.minimum = minimum; Invalidate(); }
    public void SetMaximum(int maximum) { this.maximum = maximum; Invalidate(); }
    /// <summary>
    /// There is no range check here; the paint clamps the percentage instead.
    /// </summary>
    public void SetValue(int value) { this.value = value; Invalidate(); }
    public void SetBorderWidth(int width) { borderWidth = width; Invalidate(); }
    public void SetBarPadding(int padding) { barPadding = padding; Invalidate(); }
    public void SetShowPercentage(bool show) { showPercentage = show; Invalidate(); }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        // Text is drawn inside the bar, so a new text needs a repaint.
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        e.Graphics.Clear(backgroundColor);
        // The rectangle shrinks by border plus padding on each side; a 100x20 control with border
        // 1 and padding 2 gives 94x14 at (3,3).
        Rectangle inner = Rectangle.Inflate(ClientRectangle, -(borderWidth + barPadding), -(borderWidth + barPadding));
        int range = maximum - minimum;
        // Integer math: minimum 0, maximum 200, value 50 gives 50*100/200 = 25. Values outside the
        // range clamp to 0 or 100, and a range of zero or less gives 0 without dividing.
        int percent = range <= 0 ? 0 : Math.Max(0, Math.Min(100, (value - minimum) * 100 / range));
        // Continuing the example, 94 * 25 / 100 = 23 pixels wide.
        Rectangle bar = new Rectangle(inner.X, inner.Y, inner.Width * percent / 100, inner.Height);
        // A gradient brush needs a rectangle with area, so an empty bar, as at 0%, is skipped.
        if (bar.Width > 0 && bar.Height > 0)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(bar, startColor, endColor, LinearGradientMode.Horizontal))
            {
                e.Graphics.FillRectangle(brush, bar);
            }
        }
        if (borderWidth > 0)
        {
            using (Pen pen = new Pen(SystemColors.ControlDark, borderWidth))
            {
                // A pen strokes centred on its path, so the half-width offset keeps the whole
                // border inside the control.
                e.Graphics.DrawRectangle(pen, borderWidth / 2, borderWidth / 2, Width - borderWidth, Height - borderWidth);
            }
        }
        // For example, "Loading" at 25 percent shows "Loading 25%".
        string text = showPercentage ? Text + " " + percent + "%" : Text;
        TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, textColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
    }
}
