/*
 * Holds the stored SEO role of one page-type property and turns it into the client-side field
 * mappings for the page script. PropertySetting is the Dynamic Data Store record, identified by
 * page type id plus property name, whose PropertySettingType says which content field the property
 * feeds. PropertyInfo pairs such a setting with the property's display name, CSS selector and an
 * Ope flag. Its GetScriptMappings emits one JavaScript object literal per content field for that
 * role, and ScriptHelper joins these into the DorvoRixSelectors or DorvoRixPropertyData arrays.
 */
using System.Collections.Generic;
using EPiServer.Data;
using EPiServer.Data.Dynamic;

namespace EPiServer.modules.DorvoRix.Data
{
    /// <summary>
    /// With AutomaticallyRemapStore set, the store definition is remapped to this class's
    /// properties when the type changes.
    /// </summary>
    [EPiServerDataStore(AutomaticallyRemapStore = true)]
    public class PropertySetting : IDynamicData
    {
        /// <summary>
        /// Set by the store on save; a setting built by either constructor has none until saved, as
        /// with the one DdsFactory.GetPropertySetting returns when no record matches.
        /// </summary>
        public Identity Id { get; set; }
        public string PropertyName { get; set; }
        public int PageTypeId { get; set; }
        public PropertySettingType PropertySettingType { get; set; }

        private string _typeName;
        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private bool _selected;
        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }
        
        private bool _builtin;
        public bool BuiltIn
        {
            get { return _builtin; }
            set { _builtin = value; }
        }

        /// <summary>
        /// Both constructors start at None, so a setting nobody configured produces an empty
        /// mapping list.
        /// </summary>
        public PropertySetting()
        {
            PropertySettingType = PropertySettingType.None;
        }

        public PropertySetting(int pageTypeId, string propertyName)
        {
            PageTypeId = pageTypeId;
            PropertyName = propertyName;
            PropertySettingType = PropertySettingType.None;
        }

        /// <summary>
        /// Compares the string against enum names with case-sensitive ordinal equality, e.g.
        /// "HeaderH2" sets HeaderH2, but "headerh2", an empty string or null all fall through to
        /// None.
        /// </summary>
        public void SetPropertySettingType(string propertySettingTypeString)
        {
            if (propertySettingTypeString == PropertySettingType.PageTitle.ToString())
            {
                PropertySettingType = PropertySettingType.PageTitle;
            }
            else if (propertySettingTypeString == PropertySettingType.PageDescription.ToString())
            {
                PropertySettingType = PropertySettingType.PageDescription;
            }
            else if (propertySettingTypeString == PropertySettingType.Keywords.ToString())
            {
                PropertySettingType = PropertySettingType.Keywords;
            }
            else if (propertySettingTypeString == PropertySettingType.PlainContent.ToString())
            {
                PropertySettingType = PropertySettingType.PlainContent;
            }
            else if (propertySettingTypeString == PropertySettingType.RichContent.ToString())
            {
                PropertySettingType = PropertySettingType.RichContent;
            }
            else if (propertySettingTypeString == PropertySettingType.TinyMceContent.ToString())
            {
                PropertySettingType = PropertySettingType.TinyMceContent;
            }
            else if (propertySettingTypeString == PropertySettingType.HeaderH1.ToString())
            {
                PropertySettingType = PropertySettingType.HeaderH1;
            }
            else if (propertySettingTypeString == PropertySettingType.HeaderH2.ToString())
            {
                PropertySettingType = PropertySettingType.HeaderH2;
            }
            else if (propertySettingTypeString == PropertySettingType.HeaderH3.ToString())
            {
                PropertySettingType = PropertySettingType.HeaderH3;
            }
            else if (propertySettingTypeString == PropertySettingType.Url.ToString())
            {
                PropertySettingType = PropertySettingType.Url;
            }
            else
            {
                PropertySettingType = PropertySettingType.None;
            }
        }
    }

    public class PropertyInfo
    {
        public string PropertyName { get; set; }
        public string Selector { get; set; }
        public PropertySetting  PropertySetting { get; set; }
        /// <summary>
        /// When true, ConvertToScriptMapping emits the propertyName form; when false, the form
        /// carrying Selector and DisplayName.
        /// </summary>
        public bool Ope { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// Starts with a None setting so GetScriptMappings returns an empty list rather than
        /// failing when no setting has been assigned.
        /// </summary>
        public PropertyInfo()
        {
            PropertySetting = new PropertySetting();
        }

        /// <summary>
        /// Rich and TinyMce roles each add four entries (content, headers, images, links) that
        /// differ only in field type; every other role adds one, and None adds none. Entries come
        /// out in the order of the Add calls.
        /// </summary>
        public List<string> GetScriptMappings()
        {
            var pMappings = new List<string>();
            switch (PropertySetting.PropertySettingType)
            {
                //Title
                case PropertySettingType.PageTitle:
                    pMappings.Add(ConvertToScriptMapping("title", "input"));
                    break;
                //Meta description
                case PropertySettingType.PageDescription:
                    pMappings.Add(ConvertToScriptMapping("metadescription", "input"));
                    break;
                //Meta keywords
                case PropertySettingType.Keywords:
                    pMappings.Add(ConvertToScriptMapping("metakeywords", "input"));
                    break;
                //Plain content
                case PropertySettingType.PlainContent:
                    pMappings.Add(ConvertToScriptMapping("content", "input"));
                    break;
                //Rich content
                case PropertySettingType.RichContent:
                    pMappings.Add(ConvertToScriptMapping("content", "input"));
                    pMappings.Add(ConvertToScriptMapping("headers", "input"));
                    pMappings.Add(ConvertToScriptMapping("images", "input"));
                    pMappings.Add(ConvertToScriptMapping("links", "input"));
                    break;
                //TinyMce content
                case PropertySettingType.TinyMceContent:
                    pMappings.Add(ConvertToScriptMapping("content", "tinyMCE"));
                    pMappings.Add(ConvertToScriptMapping("headers", "tinyMCE"));
                    pMappings.Add(ConvertToScriptMapping("images", "tinyMCE"));
                    pMappings.Add(ConvertToScriptMapping("links", "tinyMCE"));
                    break;
                //h1
                case PropertySettingType.HeaderH1:
                    pMappings.Add(ConvertToScriptMapping("headers", "input_h1"));
                    break;
                //h2
                case PropertySettingType.HeaderH2:
                    pMappings.Add(ConvertToScriptMapping("headers", "input_h2"));
                    break;
                //h3
                case PropertySettingType.HeaderH3:
                    pMappings.Add(ConvertToScriptMapping("headers", "input_h3"));
                    break;
                //Friendly URL
                case PropertySettingType.Url:
                    pMappings.Add(ConvertToScriptMapping("url", "input"));
                    break;
                //None
                case PropertySettingType.None:
                    break;
            }
            return pMappings;
        }

        /// <summary>
        /// Each literal ends with a comma that ScriptHelper trims and re-adds when joining. Example
        /// with Ope false, HeaderH1, PropertyName and DisplayName "Heading", Selector "#HeadingRow
        /// input|0": {contentfield: "headers",fieldType: "input_h1",selector:"#HeadingRow
        /// input|0",name: "Heading"},
        /// </summary>
        private string ConvertToScriptMapping(string contentField, string fieldType)
        {
            if (Ope) //OpE
            {
                return "{propertyName: \"" + PropertyName + "\",fieldType: \"" + fieldType + "\",contentfield: \"" + contentField + "\"},";
            }

            return "{contentfield: \"" + contentField + "\",fieldType: \"" + fieldType + "\",selector:\"" + Selector + "\",name: \"" + DisplayName + "\"},";
        }
    }
}
