using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using HtmlAgilityPack;

/// <summary>
/// Stand-in for the browser engine, a renderer that is not rebuilt here (Mono's WebBrowser has no
/// engine). It parses DocumentText, or the page of a file: or http: Url, with HtmlAgilityPack and
/// raises DocumentCompleted once the load is back on the message loop. It draws no page and runs
/// no script.
/// </summary>
public class WebBrowser : Control
{
    private readonly Timer completion = new Timer();
    private readonly BrowserActiveX activeX = new BrowserActiveX();
    private HtmlDocument document;
    private Uri url;

    public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

    public WebBrowser()
    {
        completion.Interval = 1;
        completion.Tick += delegate
        {
            completion.Stop();
            if (DocumentCompleted != null)
            {
                DocumentCompleted(this, new WebBrowserDocumentCompletedEventArgs(url));
            }
        };
    }

    public bool AllowNavigation { get; set; }
    public bool AllowWebBrowserDrop { get; set; }
    public bool IsWebBrowserContextMenuEnabled { get; set; }
    public bool WebBrowserShortcutsEnabled { get; set; }
    public bool ScriptErrorsSuppressed { get; set; }
    public bool ScrollBarsEnabled { get; set; }
    public object ObjectForScripting { get; set; }

    public object ActiveXInstance
    {
        get { return activeX; }
    }

    public HtmlDocument Document
    {
        get { return document; }
    }

    public string DocumentText
    {
        set { Load(value, new Uri("about:blank")); }
    }

    /// <summary>
    /// The page is read here, so a missing file or a failed download throws to the caller.
    /// </summary>
    public Uri Url
    {
        get { return url; }
        set
        {
            if (value.IsFile)
            {
                Load(File.ReadAllText(value.LocalPath), value);
            }
            else
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    Load(client.DownloadString(value), value);
                }
            }
        }
    }

    public void Stop()
    {
        completion.Stop();
    }

    private void Load(string html, Uri address)
    {
        document = new HtmlDocument(html, address);
        url = address;
        completion.Start();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            completion.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The engine's object: it only keeps the client site handed to it.
    /// </summary>
    private sealed class BrowserActiveX : wsrss.html.IOleObject
    {
        private object clientSite;

        public void SetClientSite(object clientSite)
        {
            this.clientSite = clientSite;
        }
    }
}

/// <summary>
/// Stand-in for the loaded document of the browser engine.
/// </summary>
public sealed class HtmlDocument
{
    private readonly HtmlAgilityPack.HtmlDocument page = new HtmlAgilityPack.HtmlDocument();

    public HtmlDocument(string html, Uri url)
    {
        page.LoadHtml(html);
        Url = url;
    }

    public Uri Url { get; private set; }

    public string Title
    {
        get
        {
            HtmlNode title = page.DocumentNode.SelectSingleNode("//title");
            return title == null ? string.Empty : HtmlEntity.DeEntitize(title.InnerText).Trim();
        }
    }

    public HtmlElement Body
    {
        get { return new HtmlElement(page.DocumentNode.SelectSingleNode("//body") ?? page.DocumentNode); }
    }

    public HtmlElement GetElementById(string id)
    {
        foreach (HtmlNode node in page.DocumentNode.Descendants())
        {
            if (node.GetAttributeValue("id", null) == id)
            {
                return new HtmlElement(node);
            }
        }
        return null;
    }

    /// <summary>
    /// No script runs without an engine: the call does nothing and answers null.
    /// </summary>
    public object InvokeScript(string name, object[] args)
    {
        return null;
    }
}

/// <summary>
/// Stand-in for an element of the loaded document.
/// </summary>
public sealed class HtmlElement
{
    private readonly HtmlNode node;

    internal HtmlElement(HtmlNode node)
    {
        this.node = node;
    }

    public string TagName
    {
        get { return node.Name.ToUpperInvariant(); }
    }

    public string InnerText
    {
        get { return HtmlEntity.DeEntitize(node.InnerText); }
    }

    public string GetAttribute(string name)
    {
        return HtmlEntity.DeEntitize(node.GetAttributeValue(name, string.Empty));
    }

    public HtmlElement Parent
    {
        get { return node.ParentNode == null || node.ParentNode.NodeType == HtmlNodeType.Document ? null : new HtmlElement(node.ParentNode); }
    }

    public List<HtmlElement> Children
    {
        get
        {
            List<HtmlElement> children = new List<HtmlElement>();
            foreach (HtmlNode child in node.ChildNodes)
            {
                if (child.NodeType == HtmlNodeType.Element)
                {
                    children.Add(new HtmlElement(child));
                }
            }
            return children;
        }
    }
}
