/*
 * Paints a strip BannerHeight pixels tall across the panel's top. The strip holds the stretched
 * watermark or white, the image at the right, three lines of text and a dark bottom line. Setting
 * BannerHeight also sets the top Padding, which is what pushes docked children below the strip.
 * The other properties are plain auto-properties, so a change shows only at the next paint.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A panel under a white banner that shows a title, a subtitle, a detail line and an image. Child
/// controls docked to fill stay below the banner.
/// </summary>
public sealed class HeaderBanner : Panel
{
    private int bannerHeight;

    public string Title { get; set; }
    public string Subtitle { get; set; }
    public string DetailCaption { get; set; }
    public string DetailText { get; set; }
    public Image Image { get; set; }
    public bool ShowImage { get; set; }
    public Image Watermark { get; set; }
    public bool ShowWatermark { get; set; }

    public int BannerHeight
    {
        get { return bannerHeight; }
        set
        {
            bannerHeight = value;
            // This sets left, right and bottom padding to zero, replacing any Padding set before.
            Padding = new Padding(0, value, 0, 0);
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Rectangle banner = new Rectangle(0, 0, Width, bannerHeight);
        if (ShowWatermark && Watermark != null)
        {
            e.Graphics.DrawImage(Watermark, banner);
        }
        else
        {
            e.Graphics.FillRectangle(Brushes.White, banner);
        }
        if (ShowImage && Image != null)
        {
            // The image sits 10 pixels from the right edge and is centred vertically; for a
            // 60-pixel banner and a 32-pixel image, y = (60 - 32) / 2 = 14.
            e.Graphics.DrawImage(Image, Width - Image.Width - 10, (bannerHeight - Image.Height) / 2);
        }
        using (Font bold = new Font(Font, FontStyle.Bold))
        {
            e.Graphics.DrawString(Title ?? string.Empty, bold, Brushes.Black, 10, 8);
        }
        e.Graphics.DrawString(Subtitle ?? string.Empty, Font, Brushes.Black, 20, 26);
        // A null part concatenates as empty, and Trim drops the joining space when either part is
        // missing.
        e.Graphics.DrawString((DetailCaption + " " + DetailText).Trim(), Font, Brushes.Gray, 20, 44);
        // Drawn on the banner's last row, so it stays inside the strip.
        e.Graphics.DrawLine(SystemPens.ControlDark, 0, bannerHeight - 1, Width, bannerHeight - 1);
    }
}
