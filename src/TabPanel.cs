/*
 * Draws a strip of page headers above a content area and shows one page at a time below it.
 * TabPageModel docks each added page into the panel, and the panel paints the headers by measuring
 * each page's title. A mouse click maps a point to a header and runs setSelectedTab, which raises
 * TabSelecting, then updates the Selected and Visible flags of every page, repaints, and raises
 * TabChanged. Header geometry is recomputed from the titles on every paint, hit test and tooltip
 * check, so a change to a title or image shows up at the next repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using wsrss.controls;

/// <summary>
/// Pages under a strip of headers: a click on a header selects its page. A TabSelecting handler
/// may veto the selection through TabEventArgs.SetSelected(false).
/// </summary>
public class TabPanel : Control, ISupportInitialize
{
    /// <summary>
    /// Height of the header strip. DisplayRectangle, the header rectangles and the separator line
    /// in OnPaint all derive from it, so changing it moves all three together.
    /// </summary>
    private const int HeaderHeight = 26;
    /// <summary>
    /// Pages are kept in a model that adds or removes the matching child controls, so this
    /// collection and the panel's Controls stay in step.
    /// </summary>
    private readonly TabPageModel items;
    private readonly ToolTip toolTip = new ToolTip();

    public event EventHandler<TabEventArgs> TabSelecting;
    public event EventHandler<TabChangeEventArgs> TabChanged;

    public TabPanel()
    {
        // The model needs the panel to add pages to, so it is built with this instance before
        // anything else runs.
        items = new TabPageModel(this);
        // UserPaint with double buffering makes OnPaint draw all the headers without flicker, and
        // ResizeRedraw repaints the strip whenever the width changes.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
    }

    public TabPageModel Items
    {
        get { return items; }
    }

    /// <summary>
    /// The pages fill the panel below the headers.
    /// </summary>
    public override Rectangle DisplayRectangle
    {
        // Docked pages fill this rectangle, which starts below the header strip; a panel shorter
        // than 26 pixels gives a zero height rather than a negative one.
        get { return new Rectangle(0, HeaderHeight, Width, Math.Max(0, Height - HeaderHeight)); }
    }

    public void BeginInit()
    {
    }

    public void EndInit()
    {
    }

    public void setSelectedTab(ExTabItem item)
    {
        // The index is -1 when the item is not in the model; handlers receive it as it is.
        TabEventArgs args = new TabEventArgs(item, items.IndexOf(item), true);
        if (TabSelecting != null)
        {
            TabSelecting(this, args);
        }
        // A handler that set the selection to false cancels the change: no flag moves, nothing
        // repaints and TabChanged is not raised.
        if (!args.IsSelected())
        {
            return;
        }
        // Every page is visited, so exactly the chosen page ends up Selected and Visible and all
        // the others are hidden.
        foreach (ExTabItem tab in items)
        {
            tab.Selected = tab == item;
            tab.Visible = tab == item;
        }
        Invalidate();
        if (TabChanged != null)
        {
            // This is raised only after the flags are set and a repaint is requested, so handlers
            // see the new selection.
            TabChanged(this, new TabChangeEventArgs(item, items));
        }
    }

    /// <summary>
    /// The header of each drawn item, left to right; an item that is not drawn gets an empty one.
    /// </summary>
    private Rectangle GetHeaderBounds(int index)
    {
        // The first header starts 2 pixels from the left, and each later one starts where the
        // previous one ended.
        int left = 2;
        for (int i = 0; i < items.Count; i++)
        {
            ExTabItem item = items[i];
            // A header's width is the measured title width plus 12, or plus 28 with an image. For
            // example, a title measuring 40 pixels gives 52 without an image and 68 with one. An
            // item that is not drawn adds 0 and takes up no space.
            int width = item.IsDrawn ? TextRenderer.MeasureText(item.Title ?? string.Empty, Font).Width + (item.Image != null ? 28 : 12) : 0;
            // Widths are summed up to the requested index, so each call costs time proportional to
            // the index.
            if (i == index)
            {
                return new Rectangle(left, 2, width, HeaderHeight - 2);
            }
            left += width;
        }
        // An index past the end gets an empty rectangle, which contains no point.
        return Rectangle.Empty;
    }

    private int GetHeaderAt(Point point)
    {
        for (int i = 0; i < items.Count; i++)
        {
            // A zero-width header never contains a point, so an item that is not drawn cannot be
            // clicked.
            if (GetHeaderBounds(i).Contains(point))
            {
                return i;
            }
        }
        return -1;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        e.Graphics.Clear(BackColor);
        // Separator line along the bottom edge of the header strip.
        e.Graphics.DrawLine(SystemPens.ControlDark, 0, HeaderHeight - 1, Width, HeaderHeight - 1);
        for (int i = 0; i < items.Count; i++)
        {
            ExTabItem item = items[i];
            Rectangle bounds = GetHeaderBounds(i);
            // Items that are not drawn have zero width and are skipped, which leaves no gap.
            if (bounds.Width == 0)
            {
                continue;
            }
            // The selected header is filled with the window colour and the others with the control
            // colour.
            e.Graphics.FillRectangle(item.Selected ? SystemBrushes.Window : SystemBrushes.Control, bounds);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds);
            int textLeft = bounds.X + 6;
            if (item.Image != null)
            {
                // The icon is drawn at 16 by 16 pixels, centred vertically, 6 pixels into the
                // header; the text is then moved 20 pixels right to clear it.
                e.Graphics.DrawImage(item.Image, textLeft, bounds.Y + (bounds.Height - 16) / 2, 16, 16);
                textLeft += 20;
            }
            TextRenderer.DrawText(e.Graphics, item.Title, Font, new Rectangle(textLeft, bounds.Y, bounds.Right - textLeft, bounds.Height), ForeColor, TextFormatFlags.VerticalCenter);
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        int index = GetHeaderAt(e.Location);
        if (index >= 0)
        {
            // A click on a header goes through the same path as a call from code, so TabSelecting
            // can veto it.
            setSelectedTab(items[index]);
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        int index = GetHeaderAt(e.Location);
        string text = index >= 0 ? items[index].ToolTipText : null;
        // GetToolTip answers an empty string when no tip is set, so null is compared as empty. The
        // tip is set again only when the header under the pointer changes, not on every mouse
        // move.
        if (toolTip.GetToolTip(this) != (text ?? string.Empty))
        {
            toolTip.SetToolTip(this, text);
        }
    }
}

/// <summary>
/// The pages of a TabPanel: adding an item adds its page to the panel, removing it takes it away.
/// </summary>
public sealed class TabPageModel : NotifyingCollection
{
    /// <summary>
    /// Pages added through the model are docked into the given panel, and pages removed from it are
    /// taken out of the panel.
    /// </summary>
    public TabPageModel(Control panel)
    {
        // One hook empties the panel's child controls when the collection is cleared; the others
        // handle an inserted or a removed item.
        SetHooks(null, delegate { panel.Controls.Clear(); }, null, delegate(int index, object value)
        {
            ExTabItem item = (ExTabItem)value;
            item.Dock = DockStyle.Fill;
            // A page added unselected stays hidden until setSelectedTab picks it.
            item.Visible = item.Selected;
            panel.Controls.Add(item);
        }, null, delegate(int index, object value) { panel.Controls.Remove((Control)value); });
    }

    public ExTabItem this[int index]
    {
        // The cast throws if a stored value is not an ExTabItem.
        get { return (ExTabItem)List[index]; }
    }

    public void AddRange(ExTabItem[] items)
    {
        foreach (ExTabItem item in items)
        {
            // Items are added one at a time through List, so each one goes through the same path
            // as a single add.
            List.Add(item);
        }
    }

    public int IndexOf(ExTabItem item)
    {
        return List.IndexOf(item);
    }
}
