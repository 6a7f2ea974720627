using System.Drawing;

/// <summary>
/// Gives the windows their icon by name; every name gets the same blank placeholder.
/// </summary>
public static class IconLoader
{
    private static Icon blank;

    public static Icon Load(string name)
    {
        if (blank == null)
        {
            blank = Icon.FromHandle(new Bitmap(16, 16).GetHicon());
        }
        return blank;
    }
}
