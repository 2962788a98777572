// Stand-in for EPiServer CMS: pages, their properties and the translated texts of the UI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using System.Xml.XPath;

namespace EPiServer.Core
{
    public class PageReference
    {
        public static readonly PageReference RootPage = new PageReference(1);

        public PageReference(int id)
        {
            ID = id;
        }

        public int ID { get; private set; }
    }

    public enum PropertyDataType
    {
        Boolean,
        Date,
        LongString,
        PageReference,
        String
    }

    public class PageData
    {
        public PageData()
        {
            Property = new List<PropertyData>();
        }

        public List<PropertyData> Property { get; private set; }
        public int PageTypeID { get; set; }
        public string PageTypeName { get; set; }
        public string LanguageID { get; set; }
        public PageReference PageLink { get; set; }
        public string LinkURL { get; set; }
        public Guid PageGuid { get; set; }
    }

    public class PropertyData
    {
        public string Name { get; set; }
        internal string Caption { get; set; }
        internal string HelpText { get; set; }
        public bool DisplayEditUI { get; set; }
        /// <summary>
        /// 0 for a built-in property, which has no definition.
        /// </summary>
        public int PageDefinitionID { get; set; }
        public PropertyDataType Type { get; set; }
        public string Value { get; set; }

        public string TranslateDisplayName()
        {
            return Caption ?? Name;
        }

        public string TranslateDescription()
        {
            return HelpText ?? "";
        }
    }

    /// <summary>
    /// Reads the XML language files in the site's lang/ folder.
    /// </summary>
    public class LanguageManager
    {
        public static readonly LanguageManager Instance = new LanguageManager();

        /// <summary>
        /// The text at the key's path in the UI language, else in English; the key itself where
        /// neither has it.
        /// </summary>
        public string Translate(string key)
        {
            foreach (string id in new[] { Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName, "en" })
            {
                foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang"), "*.xml"))
                {
                    XElement language = XDocument.Load(file).Root.Elements("language").FirstOrDefault(l => (string)l.Attribute("id") == id);
                    XElement text = language == null ? null : language.XPathSelectElement("." + key);
                    if (text != null)
                    {
                        return text.Value;
                    }
                }
            }
            return key;
        }
    }
}
