using System.Drawing;
using System.Windows.Forms;

namespace wsrss.controls
{
    /// <summary>
    /// A page of a TabPanel; the panel draws its header from Title and Image when IsDrawn.
    /// </summary>
    public class ExTabItem : Panel
    {
        public string Title { get; set; }
        public string ToolTipText { get; set; }
        public Image Image { get; set; }
        public bool IsDrawn { get; set; }
        public bool Selected { get; set; }
    }
}
