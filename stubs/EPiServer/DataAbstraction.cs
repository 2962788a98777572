// Stand-in for EPiServer CMS: page types and property definitions, read from the site's content file.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace EPiServer.DataAbstraction
{
    public class PageType
    {
        private PageType(XElement element)
        {
            ID = (int)element.Attribute("id");
            Name = (string)element.Attribute("name");
            LocalizedName = (string)element.Attribute("localizedName");
            Description = (string)element.Attribute("description");
        }

        public int ID { get; private set; }
        public string Name { get; private set; }
        public string LocalizedName { get; private set; }
        public string Description { get; private set; }

        public static List<PageType> List()
        {
            return Content.Root.Elements("pageType").Select(element => new PageType(element)).ToList();
        }

        public static PageType Load(int id)
        {
            return new PageType(Content.Find("pageType", id));
        }
    }

    public class PageDefinitionType
    {
        /// <summary>
        /// The type's name, e.g. String, LongString or XhtmlString.
        /// </summary>
        public string Name { get; set; }
    }

    public class PageDefinition
    {
        public string Name { get; private set; }
        public string HelpText { get; private set; }
        public PageDefinitionType Type { get; private set; }

        /// <summary>
        /// Null for a built-in property, which has no definition.
        /// </summary>
        public static PageDefinition Load(int id)
        {
            XElement element = Content.Find("definition", id);
            if (element == null)
            {
                return null;
            }
            return new PageDefinition
            {
                Name = (string)element.Attribute("name"),
                HelpText = (string)element.Attribute("helpText"),
                Type = new PageDefinitionType { Name = (string)element.Attribute("type") }
            };
        }
    }
}
