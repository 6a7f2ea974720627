/*
 * Holds a channel's display settings and the rules that turn a parsed page into records, and
 * converts them to and from one XML element. ToXml writes every field as an attribute, each of the
 * seven field rules as a child "rule" element, and any linked channel as a nested "channel"
 * element; the XElement constructor reads them back in the same order. Clone makes a full copy
 * through that round trip. Scan finds the parent node named by the item pattern, walks its
 * children over the Start, EndOffset and Step range, and uses the field rules to fill one
 * ChannelRecord per child, reporting progress to an optional listener.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

/// <summary>
/// Flag values can be combined; a combination is written to XML as its enum text, for example TITLE
/// | LINK as "TITLE, LINK", which Enum.Parse reads back.
/// </summary>
[Flags]
public enum ChannelAdvertItem
{
    NONE = 0,
    TITLE = 1,
    AUTHOR = 2,
    LINK = 4,
    CATEGORY = 8,
    COMMENTS = 16,
    DESCRIPTION = 32
}

namespace wsrss
{
    /// <summary>
    /// A channel: how it is shown, and the rules that turn its page into records. It is stored as
    /// one XML element, in the configuration file and in an exported .confrsschan file alike.
    /// </summary>
    public sealed class ConfigChannel
    {
        public string channelName;
        public string channelAdvert;
        public string channelFontFamily;
        public bool channelFullText;
        public ChannelAdvertItem channelAdvertItems;
        public string Title;
        public string Url;
        public string Description;
        /// <summary>
        /// The options and page rules are readonly and built with the channel, so reading code
        /// fills them in place and never replaces them.
        /// </summary>
        public readonly ChannelOptions Options = new ChannelOptions();

        public ConfigChannel()
        {
        }

        /// <summary>
        /// The reader must be positioned on a channel element; XElement.Load reads it whole,
        /// including any nested linked channel.
        /// </summary>
        public ConfigChannel(XmlReader reader) : this(XElement.Load(reader))
        {
        }

        internal ConfigChannel(XElement element)
        {
            channelName = (string)element.Attribute("name");
            channelAdvert = (string)element.Attribute("advert");
            channelFontFamily = (string)element.Attribute("fontFamily");
            // The int and bool casts and Enum.Parse need their attributes to be present. ToXml
            // always writes them, because value types are never null.
            channelFullText = (bool)element.Attribute("fullText");
            channelAdvertItems = (ChannelAdvertItem)Enum.Parse(typeof(ChannelAdvertItem), (string)element.Attribute("advertItems"));
            Title = (string)element.Attribute("title");
            Url = (string)element.Attribute("url");
            Description = (string)element.Attribute("description");
            Options.Category = (string)element.Attribute("category");
            Options.Editor = (string)element.Attribute("editor");
            Options.Language = (string)element.Attribute("language");
            Options.ImageUrl = (string)element.Attribute("imageUrl");
            Options.Copyright = (string)element.Attribute("copyright");
            Options.WebMaster = (string)element.Attribute("webMaster");
            Options.TimeToLive = (int)element.Attribute("timeToLive");
            PageRules rules = Options.PageRules;
            rules.SetPathPattern((string)element.Attribute("pattern"));
            rules.Start = (int)element.Attribute("start");
            rules.EndOffset = (int)element.Attribute("endOffset");
            rules.Step = (int)element.Attribute("step");
            int index = 0;
            // The rule elements are assigned by position, so their order must match GetRules:
            // title, author, category, description, guid, link, date. ToXml writes them in that
            // same order.
            foreach (XElement rule in element.Elements("rule"))
            {
                rules.GetRules()[index++].Read(rule);
            }
            // Only the first nested channel element is read; it is built by recursion, so a linked
            // channel may have a linked channel of its own.
            XElement linked = element.Element("channel");
            rules.LinkedChannel = linked == null ? null : new ConfigChannel(linked);
        }

        public void export(XmlWriter writer)
        {
            ToXml().WriteTo(writer);
        }

        internal XElement ToXml()
        {
            PageRules rules = Options.PageRules;
            // Null attributes from the Attribute helper are left out by XElement, so only strings
            // that are set appear in the output.
            XElement element = new XElement("channel",
                Attribute("name", channelName), Attribute("advert", channelAdvert), Attribute("fontFamily", channelFontFamily),
                Attribute("fullText", channelFullText), Attribute("advertItems", channelAdvertItems),
                Attribute("title", Title), Attribute("url", Url), Attribute("description", Description),
                Attribute("category", Options.Category), Attribute("editor", Options.Editor), Attribute("language", Options.Language),
                Attribute("imageUrl", Options.ImageUrl), Attribute("copyright", Options.Copyright), Attribute("webMaster", Options.WebMaster),
                Attribute("timeToLive", Options.TimeToLive), Attribute("pattern", rules.GetPathPattern()),
                Attribute("start", rules.Start), Attribute("endOffset", rules.EndOffset), Attribute("step", rules.Step));
            // The rules are written in GetRules order, which is the order the reading constructor
            // expects.
            foreach (ChannelOption rule in rules.GetRules())
            {
                element.Add(rule.ToXml());
            }
            if (rules.LinkedChannel != null)
            {
                element.Add(rules.LinkedChannel.ToXml());
            }
            return element;
        }

        /// <summary>
        /// A null value writes no attribute, so it reads back as null.
        /// </summary>
        private static XAttribute Attribute(string name, object value)
        {
            return value == null ? null : new XAttribute(name, value);
        }

        public ConfigChannel Clone()
        {
            // The copy goes through XML, so it shares no objects with this channel, and the linked
            // channel and the rules are rebuilt as well. Every field is written by ToXml, so
            // nothing is lost in the copy.
            return new ConfigChannel(ToXml());
        }

        /// <summary>
        /// The item pattern names a parent (the path before the wildcard) whose children from Start
        /// to the count less EndOffset, every Step, are the items; each field rule's path, relative
        /// to its item, gives one field of the item's record.
        /// </summary>
        public ChannelScanResult Scan(ConfigNode root, IScanListener listener)
        {
            ChannelScanResult result = new ChannelScanResult();
            PageRules rules = Options.PageRules;
            string pattern = rules.GetPathPattern();
            // The pattern must end with this wildcard string. The part before it names the parent
            // node whose children are the items.
            string wildcard = StringResolver.Get(671398008);
            ConfigNode parent = null;
            if (root != null && pattern != null && pattern.EndsWith(wildcard))
            {
                // The wildcard is cut off the end, and the remaining prefix is looked up from the
                // root.
                parent = root.Find(pattern.Substring(0, pattern.Length - wildcard.Length));
            }
            // A missing root or pattern, a pattern without the wildcard, or a prefix that finds no
            // node all end here with an empty result.
            if (parent == null)
            {
                if (listener != null)
                {
                    listener.Report("No node matches the item pattern " + pattern, root);
                }
                return result;
            }
            // Indices run from Start up to, but not including, the child count less EndOffset, and
            // a Step below 1 counts as 1. Example: 10 children with Start 1, EndOffset 2 and Step
            // 3 give items 1, 4 and 7.
            for (int index = rules.Start; index < parent.Children.Count - rules.EndOffset; index += Math.Max(1, rules.Step))
            {
                ConfigNode item = parent.Children[index];
                ChannelRecord record = new ChannelRecord();
                record.Title = record.Take(rules.TitleRule, item, listener);
                record.Author = record.Take(rules.AuthorRule, item, listener);
                record.Category = record.Take(rules.CategoryRule, item, listener);
                record.Description = record.Take(rules.DescriptionRule, item, listener);
                record.Guid = record.Take(rules.GuidRule, item, listener);
                record.Link = record.Take(rules.LinkRule, item, listener);
                record.DateText = record.Take(rules.DateRule, item, listener);
                DateTime date;
                // Text that does not parse as a date leaves Date at DateTime.MinValue, while
                // DateText keeps the raw text.
                record.Date = DateTime.TryParse(record.DateText, out date) ? date : DateTime.MinValue;
                if (listener != null)
                {
                    // Field values are reported in this order: title, link, description, author,
                    // category, guid, date text. This differs from the order they are assigned
                    // above.
                    listener.Report(new List<string> { record.Title, record.Link, record.Description, record.Author, record.Category, record.Guid, record.DateText }, item);
                }
                result.Channel.Records.Add(record);
            }
            if (listener != null)
            {
                // An empty range is reported together with the parent and the pattern; otherwise
                // all the record titles are reported at once.
                if (result.Channel.Records.Count == 0)
                {
                    listener.Report("No item in range", parent, pattern);
                }
                else
                {
                    listener.ReportResults(result.Channel.Records.ConvertAll(record => record.Title), parent);
                }
            }
            return result;
        }

        public sealed class ChannelOptions
        {
            public string Category;
            public string Editor;
            public string Language;
            public string ImageUrl;
            public string Copyright;
            public string WebMaster;
            public int TimeToLive;
            public readonly PageRules PageRules = new PageRules();
        }

        public sealed class PageRules
        {
            private string pathPattern;
            public int Start;
            public int EndOffset;
            /// <summary>
            /// A step of 1 takes every child in range. Scan also treats any value below 1 as 1.
            /// </summary>
            public int Step = 1;
            public readonly ChannelOption TitleRule = new ChannelOption();
            public readonly ChannelOption AuthorRule = new ChannelOption();
            public readonly ChannelOption CategoryRule = new ChannelOption();
            public readonly ChannelOption DescriptionRule = new ChannelOption();
            public readonly ChannelOption GuidRule = new ChannelOption();
            public readonly ChannelOption LinkRule = new ChannelOption();
            public readonly ChannelOption DateRule = new ChannelOption();
            /// <summary>
            /// Channel used for the pages that the records' links lead to; it is null when there is
            /// none.
            /// </summary>
            public ConfigChannel LinkedChannel;

            public string GetPathPattern()
            {
                return pathPattern;
            }

            public void SetPathPattern(string pathPattern)
            {
                this.pathPattern = pathPattern;
            }

            internal ChannelOption[] GetRules()
            {
                // Each call builds a new array holding the same seven rule objects, so changes
                // made through it reach the rules themselves. The position of each rule fixes its
                // place in XML.
                return new ChannelOption[] { TitleRule, AuthorRule, CategoryRule, DescriptionRule, GuidRule, LinkRule, DateRule };
            }
        }

        /// <summary>
        /// One field rule: its path relative to the item, the type of value taken from the node found
        /// there, and the start and length of the part kept (a length of 0 keeps the rest).
        /// </summary>
        public sealed class ChannelOption
        {
            private string pattern;
            private string type;
            public string Title { get; set; }
            public int Start { get; set; }
            public int Length { get; set; }

            public string GetPattern()
            {
                return pattern;
            }

            public void SetPattern(string pattern)
            {
                this.pattern = pattern;
            }

            public ListItemOption GetTypeOption()
            {
                // Null when no type is set; otherwise the factory builds the option from the
                // stored type name.
                return type == null ? null : OptionFactory.Create(type);
            }

            public void SetType(string type)
            {
                this.type = type;
            }

            /// <summary>
            /// All five settings are copied, including the private pattern and type.
            /// </summary>
            public void CopyFrom(ChannelOption other)
            {
                Title = other.Title;
                pattern = other.pattern;
                type = other.type;
                Start = other.Start;
                Length = other.Length;
            }

            /// <summary>
            /// The link type takes the node's link, any other its text. Null when no node is found.
            /// </summary>
            internal string Extract(ConfigNode item)
            {
                // The pattern is looked up relative to the item node, not from the page root.
                ConfigNode node = item.Find(pattern);
                if (node == null)
                {
                    return null;
                }
                // Only the type named by this resolver string reads the node's link; any other
                // type, or no type, reads its text.
                string value = type == StringResolver.Get(671395935) ? node.Link : node.Text;
                // A Start at or past the end gives an empty string. For example, "Hello world"
                // with Start 6 becomes "world".
                value = Start < value.Length ? value.Substring(Start) : string.Empty;
                // Length 0, or a length that reaches the end, keeps the rest of the string;
                // "world" with Length 3 gives "wor".
                return Length > 0 && Length < value.Length ? value.Substring(0, Length) : value;
            }

            internal XElement ToXml()
            {
                return new XElement("rule", Attribute("title", Title), Attribute("pattern", pattern), Attribute("type", type),
                    Attribute("start", Start), Attribute("length", Length));
            }

            /// <summary>
            /// Start and length must be present, and ToXml always writes them; the string
            /// attributes read back as null when they are absent.
            /// </summary>
            internal void Read(XElement element)
            {
                Title = (string)element.Attribute("title");
                pattern = (string)element.Attribute("pattern");
                type = (string)element.Attribute("type");
                Start = (int)element.Attribute("start");
                Length = (int)element.Attribute("length");
            }
        }
    }
}
