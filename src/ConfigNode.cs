using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// One element of a loaded page. A node's path is its child indices from the root (the page's
/// body), joined by the same separator as the item patterns.
/// </summary>
public sealed class ConfigNode
{
    private readonly ConfigNode parent;
    private readonly List<ConfigNode> children = new List<ConfigNode>();
    private readonly string tagName;

    private ConfigNode(HtmlElement element, ConfigNode parent)
    {
        this.parent = parent;
        tagName = element.TagName.ToLowerInvariant();
        Text = Regex.Replace(element.InnerText, @"\s+", " ").Trim();
        Link = element.GetAttribute("href");
        if (Link.Length == 0)
        {
            Link = element.GetAttribute("src");
        }
        foreach (HtmlElement child in element.Children)
        {
            children.Add(new ConfigNode(child, this));
        }
    }

    public static ConfigNode Parse(WebBrowser browser)
    {
        return new ConfigNode(browser.Document.Body, null);
    }

    public ConfigNode Parent
    {
        get { return parent; }
    }

    public List<ConfigNode> Children
    {
        get { return children; }
    }

    /// <summary>The element's text, its white space folded.</summary>
    public string Text { get; private set; }

    /// <summary>The element's href, else its src, else empty.</summary>
    public string Link { get; private set; }

    public string GetPath()
    {
        if (parent == null)
        {
            return string.Empty;
        }
        string index = parent.children.IndexOf(this).ToString();
        return parent.parent == null ? index : parent.GetPath() + StringResolver.Get(671398536) + index;
    }

    /// <summary>
    /// The node at a path relative to this one; this node for an empty path, null when a segment
    /// is not the index of a child.
    /// </summary>
    public ConfigNode Find(string path)
    {
        ConfigNode node = this;
        foreach (string segment in Split(path))
        {
            int index;
            if (!int.TryParse(segment, out index) || index < 0 || index >= node.children.Count)
            {
                return null;
            }
            node = node.children[index];
        }
        return node;
    }

    internal static string[] Split(string path)
    {
        return path.Split(new string[] { StringResolver.Get(671398536) }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// The page rebuilt for the preview browser: each element carries its path as its id, and the
    /// page script hands a clicked or hovered element to the control set as ObjectForScripting.
    /// </summary>
    public string GetHtml()
    {
        StringBuilder html = new StringBuilder("<html><head><script>"
            + "document.onclick=function(e){window.external.jsElementSelected(e.target.id);return false;};"
            + "document.onmouseover=function(e){window.external.jsHoverElement(e.target.tagName,e.target.id);};"
            + "function " + StringResolver.Get(671396970) + "(id,color){document.getElementById(id).style.background=color;}"
            + "function " + StringResolver.Get(671396987) + "(id){var e=document.getElementById(id);if(e)e.style.background='';}"
            + "</script></head>");
        AppendHtml(html, "body");
        return html.Append("</html>").ToString();
    }

    private void AppendHtml(StringBuilder html, string tag)
    {
        html.Append('<').Append(tag);
        if (parent != null)
        {
            html.Append(" id=\"").Append(GetPath()).Append('"');
        }
        html.Append('>');
        if (children.Count == 0)
        {
            html.Append(WebUtility.HtmlEncode(Text));
        }
        foreach (ConfigNode child in children)
        {
            child.AppendHtml(html, child.tagName);
        }
        html.Append("</").Append(tag).Append('>');
    }
}
