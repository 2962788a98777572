/*
 * Static helpers that gather page and user data for the client script and the settings screens.
 * GetPropertyInfo decides a property's role from its stored setting, or, for generic page types,
 * by matching its name against the plugin settings. It then attaches a selector for the editor
 * field. GetPageTypeData lists every page type and whether it is configured individually.
 * GetFriendlyURL and GetUserFullLang supply values that ScriptHelper writes into script variables,
 * and InEdit tells whether a URL points at the edit panel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using EPiServer.Configuration;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.modules.DorvoRix.Data;
using EPiServer.Personalization;

namespace EPiServer.modules.DorvoRix
{
    public class Util
    {
        /// <summary>
        /// Row for the page type list; Custom is true when the plugin settings treat the page type
        /// as non-generic, so its properties are read from the store.
        /// </summary>
        public struct PageTypeData
        {
            public int Id { get; set; }
            public string LocalizedName { get; set; }
            public bool Custom { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// Computed on first read and then reused for every later InEdit call, so later changes to
        /// the setting are not picked up.
        /// </summary>
        private static string _uiUrl;
        private static string UiUrl
        {
            get
            {
                if (_uiUrl == null)
                {
                    // A leading or trailing tilde is stripped and the text lowercased; for a UI
                    // URL of ~/ui/ this gives /ui/edit/editpanel.aspx.
                    _uiUrl = Settings.Instance.UIUrl.ToString().ToLower().Trim('~') + "edit/editpanel.aspx";
                }
                return _uiUrl;
            }
        }

        /// <summary>
        /// Get a friendly url 
        /// </summary>
        public static string GetFriendlyURL(PageReference PageLink, string URL)
        {
            UrlBuilder urlb = new UrlBuilder(URL);
            // The rewrite provider converts the builder in place to the external, friendly form
            // using UTF-8; ScriptHelper then wraps the result in slashes.
            Global.UrlRewriteProvider.ConvertToExternal(urlb, PageLink, System.Text.Encoding.UTF8);
            return urlb.ToString();
        }

        public static PropertyInfo GetPropertyInfo(int pageTypeId, string propertyName, string displayName, bool ope)
        {
            PropertyInfo pInfo = new PropertyInfo();
            pInfo.PropertyName = propertyName;
            pInfo.DisplayName = displayName;
            pInfo.Ope = ope;

            // Non-generic page types use the per-property record from the store, which comes back
            // with role None if nothing was saved.
            if (PluginSettings.Settings.IsNonGenericPageType(pageTypeId))
            {
                var ddsFactory = new DdsFactory();
                pInfo.PropertySetting = ddsFactory.GetPropertySetting(pageTypeId, propertyName);    
            }
            else
            {
                pInfo.PropertySetting = new PropertySetting(pageTypeId, propertyName);
                // Generic page types get an unsaved setting whose role comes from the first name
                // check that matches, in the order below; no match leaves None.
                if (PluginSettings.Settings.IsGenericSeoTitelName(propertyName))
                {
                    pInfo.PropertySetting.PropertySettingType = PropertySettingType.PageTitle;
                }
                else if (PluginSettings.Settings.IsGenericSeoDescriptionName(propertyName))
                {
                    pInfo.PropertySetting.PropertySettingType = PropertySettingType.PageDescription;
                }
                else if (PluginSettings.Settings.IsGenericSeoKeywordsName(propertyName))
                {
                    pInfo.PropertySetting.PropertySettingType = PropertySettingType.Keywords;
                }
                else if (PluginSettings.Settings.IsGenericSeoContentName(propertyName))
                {
                    pInfo.PropertySetting.PropertySettingType = PropertySettingType.PlainContent;
                }
                else if (PluginSettings.Settings.IsGenericSeoRichContentName(propertyName))
                {
                    pInfo.PropertySetting.PropertySettingType = PropertySettingType.RichContent;
                }
                else if (PluginSettings.Settings.IsGenericSeoTinyMceName(propertyName))
                {
                    pInfo.PropertySetting.PropertySettingType = PropertySettingType.TinyMceContent;
                }
                else if (PluginSettings.Settings.IsGenericSeoHeaderH1Name(propertyName))
                {
                    pInfo.PropertySetting.PropertySettingType = PropertySettingType.HeaderH1;
                }
                else if (PluginSettings.Settings.IsGenericSeoHeaderH2Name(propertyName))
                {
                    pInfo.PropertySetting.PropertySettingType = PropertySettingType.HeaderH2;
                }
                else if (PluginSettings.Settings.IsGenericSeoHeaderH3Name(propertyName))
                {
                    pInfo.PropertySetting.PropertySettingType = PropertySettingType.HeaderH3;
                }
                else if (PluginSettings.Settings.IsGenericSeoUrlName(propertyName))
                {
                    pInfo.PropertySetting.PropertySettingType = PropertySettingType.Url;
                }
            }

            // Rich and TinyMce properties are edited in a textarea inside the Row2 element, all
            // others in an input inside the Row element, e.g. MainBody as RichContent gives
            // #MainBodyRow2 textarea|0.
            if (pInfo.PropertySetting.PropertySettingType == PropertySettingType.TinyMceContent || pInfo.PropertySetting.PropertySettingType == PropertySettingType.RichContent)
            {
                pInfo.Selector = "#" + propertyName + "Row2 textarea|0"; //ugly hack to have two selectors for OpE
            }
            else
            {
                pInfo.Selector = "#" + propertyName + "Row input|0";    //ugly hack to have two selectors for OpE    
            }

            return pInfo;
        }

        public static List<PageTypeData> GetPageTypeData()
        {
            List<PageTypeData> pageTypeData = new List<PageTypeData>();

            foreach (PageType pageType in PageType.List())
            {
                pageTypeData.Add(new PageTypeData
                                     {
                                         Id = pageType.ID,
                                         LocalizedName = pageType.LocalizedName,
                                         Description = pageType.Description,
                                         Custom = PluginSettings.Settings.IsNonGenericPageType(pageType.ID)
                                     });
            }

            return pageTypeData;
        }

        public static string GetUserFullLang()
        {
            string userLang = EPiServerProfile.Current.Language;
            
            // An empty profile language falls back to the current thread culture, e.g. sv-SE gives
            // sv; a null language skips this fallback.
            if (userLang == "")
            {
                CultureInfo ci = Thread.CurrentThread.CurrentCulture;
                userLang = ci.TwoLetterISOLanguageName;
            }

            var result = "";
            // Only Swedish and Danish map to their own codes; every other language, including
            // null, yields eng.
            switch (userLang)
            {
                //Scandinavian languages
                case "sv":
                    result = "swe";
                    break;
                case "da":
                    result = "dan";
                    break;
                default:
                    result = "eng";
                    break;

            }
            return result;
        }

        public static bool InEdit(Uri url)
        {
            // Case-insensitive because both sides are lowercased; any URL containing the edit
            // panel path, even in its query string, counts as in edit.
            return url.ToString().ToLower().Contains(UiUrl); 
        }
    }
}
