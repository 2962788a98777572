// Stand-in for EPiServer CMS: reads the site's content file, App_Data/content.xml, in place of
// the CMS database. Page 1 is the root page.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EPiServer.Core;

namespace EPiServer
{
    internal static class Content
    {
        /// <summary>
        /// The built-in properties of every page: name, type and whether the edit UI shows it.
        /// </summary>
        private static readonly Tuple<string, PropertyDataType, bool>[] BuiltIns =
        {
            Tuple.Create("PageLink", PropertyDataType.PageReference, false),
            Tuple.Create("PageName", PropertyDataType.String, true),
            Tuple.Create("PageURLSegment", PropertyDataType.String, true),
            Tuple.Create("PageExternalURL", PropertyDataType.String, true),
            Tuple.Create("PageStartPublish", PropertyDataType.Date, true),
            Tuple.Create("PageVisibleInMenu", PropertyDataType.Boolean, true)
        };

        private static XDocument document;

        internal static XElement Root
        {
            get
            {
                if (document == null)
                {
                    document = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "content.xml"));
                }
                return document.Root;
            }
        }

        internal static XElement Find(string element, int id)
        {
            return Root.Descendants(element).FirstOrDefault(e => (int)e.Attribute("id") == id);
        }

        internal static PageData NewPage(int pageTypeId)
        {
            XElement type = Find("pageType", pageTypeId);
            PageData page = new PageData { PageTypeID = pageTypeId, PageTypeName = (string)type.Attribute("name") };
            foreach (Tuple<string, PropertyDataType, bool> builtIn in BuiltIns)
            {
                page.Property.Add(new PropertyData { Name = builtIn.Item1, Type = builtIn.Item2, DisplayEditUI = builtIn.Item3 });
            }
            foreach (XElement definition in type.Elements("definition"))
            {
                string typeName = (string)definition.Attribute("type");
                page.Property.Add(new PropertyData
                {
                    Name = (string)definition.Attribute("name"),
                    Caption = (string)definition.Attribute("caption"),
                    HelpText = (string)definition.Attribute("helpText"),
                    PageDefinitionID = (int)definition.Attribute("id"),
                    // XHTML strings are long strings whose definition names their editor.
                    Type = typeName == "XhtmlString" ? PropertyDataType.LongString : (PropertyDataType)Enum.Parse(typeof(PropertyDataType), typeName),
                    DisplayEditUI = true
                });
            }
            return page;
        }

        internal static PageData GetPage(int id)
        {
            XElement element = Find("page", id);
            PageData page = NewPage((int)element.Attribute("type"));
            page.PageLink = new PageReference(id);
            page.LanguageID = (string)element.Attribute("language");
            page.PageGuid = (Guid)element.Attribute("guid");
            page.LinkURL = "/Templates/Page.aspx?id=" + id;
            page.Property.First(p => p.Name == "PageName").Value = (string)element.Attribute("name");
            page.Property.First(p => p.Name == "PageURLSegment").Value = (string)element.Attribute("segment");
            foreach (XElement value in element.Elements("value"))
            {
                page.Property.First(p => p.Name == (string)value.Attribute("name")).Value = value.Value;
            }
            return page;
        }

        /// <summary>
        /// The URL segments of the page and its ancestors below the root, e.g. "news/item".
        /// </summary>
        internal static string FriendlyPath(int id)
        {
            return string.Join("/", Find("page", id).AncestorsAndSelf("page").Reverse()
                .Select(p => (string)p.Attribute("segment")).Where(s => !string.IsNullOrEmpty(s)));
        }
    }
}
