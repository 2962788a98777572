/*
 * Holds the module's persisted configuration as one Dynamic Data Store object: the license key,
 * comma-separated lists of property names that count as generic SEO fields of each kind, and a
 * comma-separated list of page type IDs. The static Settings property loads the object once
 * through DdsFactory and caches it, so callers read and edit the same instance, and changes reach
 * the store only when Save is called. Each IsGenericSeo…Name check and IsNonGenericPageType share
 * the list parsing in IsGenericName.
 */
using System;
using EPiServer;
using EPiServer.Data;
using EPiServer.Data.Dynamic;

using System.Linq;

namespace EPiServer.modules.DorvoRix.Data
{
    [EPiServerDataStore(AutomaticallyRemapStore = true)]
    public class PluginSettings : IDynamicData
    {
        public Identity Id { get; set; }

        public string LicenseKey { get; set; }
        public string GenericSeoTitelNames { get; set; }
        public string GenericSeoDescriptionNames { get; set; }
        public string GenericSeoKeywordsNames { get; set; }
        public string GenericSeoContentNames { get; set; }
        public string GenericSeoRichContentNames { get; set; }
        public string GenericSeoTinyMceNames { get; set; }
        public string GenericSeoHeaderH1Names { get; set; }
        public string GenericSeoHeaderH2Names { get; set; }
        public string GenericSeoHeaderH3Names { get; set; }
        public string GenericSeoUrlNames { get; set; }
        /// <summary>
        /// Comma-separated page type IDs, kept by SetNonGenericPageType and tested by
        /// IsNonGenericPageType.
        /// </summary>
        public string NonGenericPageTypeIds { get; set; }

        public const string DemoLicenseString = "DEMO-LICENSE-KEY";

        /// <summary>
        /// Defaults for a newly constructed instance. An empty list makes IsGenericName return
        /// false for every name.
        /// </summary>
        public PluginSettings()
        {
            GenericSeoTitelNames = "SEOTitle";
            GenericSeoDescriptionNames = "SEODescription";
            GenericSeoKeywordsNames = "";
            GenericSeoContentNames = "Heading";
            GenericSeoRichContentNames = "";
            GenericSeoTinyMceNames = "MainBody,SecondaryBody";
            GenericSeoHeaderH1Names = "PageName";
            GenericSeoHeaderH2Names = "";
            GenericSeoHeaderH3Names = "";
            GenericSeoUrlNames = "PageURLSegment,PageExternalURL";
        }

        /// <summary>
        /// Any non-empty key counts as active; the key is not checked any further here.
        /// </summary>
        public bool Active
        {
            get
            {
                return !string.IsNullOrEmpty(LicenseKey);
            }
        }

        /// <summary>
        /// Compares the key of the shared cached Settings instance, not of this instance, with the
        /// demo string.
        /// </summary>
        public bool DemoLicense
        {
            get
            {
                return Settings.LicenseKey == DemoLicenseString;
            }
        }
        /// <summary>
        /// Premium means any non-empty key other than the demo string.
        /// </summary>
        public bool PremiumLicense
        {
            get
            {
                return Active && !DemoLicense;
            }
        }

        private static PluginSettings _settings;

        /// <summary>
        /// Loaded on first access and then kept in a static field, so edits made through it stay in
        /// memory until Save writes them.
        /// </summary>
        public static PluginSettings Settings
        {
            get
            {
                if(_settings == null)
                {
                    DdsFactory ddsFactory = new DdsFactory();
                    _settings = ddsFactory.GetGeneralSetting();
                }
                return _settings;
            }
        }

        public bool IsNonGenericPageType(int id)
        {
            return IsGenericName(NonGenericPageTypeIds, id.ToString());
        }
        /// <summary>
        /// Adds or removes one ID. Adding does nothing if the ID already matches. Removing rebuilds
        /// the list from the entries that differ from the ID, so removing 7 from "3,7,12" gives "3"
        /// and then "3,12". Removing an ID that is not listed leaves the list unchanged.
        /// </summary>
        public void SetNonGenericPageType(int id, bool addValue)
        {
            var isNonGeneric = IsNonGenericPageType(id);
            string idStr = id.ToString();

            if (addValue && !isNonGeneric)
            {
                AddNonGenericPageTypeId(idStr);
                return;
            }

            if(!addValue)
            {
                if (isNonGeneric)
                {
                    string[] splitResult = string.IsNullOrEmpty(NonGenericPageTypeIds) ? new string[0] : NonGenericPageTypeIds.Split(',');
                    NonGenericPageTypeIds = "";
                    for(int i = 0; i < splitResult.Length; i++)
                    {
                        if(!splitResult[i].Equals(idStr))
                        {
                            AddNonGenericPageTypeId(splitResult[i]);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Trims whitespace and commas at both ends before appending, so "3," plus "7" gives "3,7"
        /// rather than "3,,7".
        /// </summary>
        private void AddNonGenericPageTypeId(string idStr)
        {
            if(string.IsNullOrEmpty(NonGenericPageTypeIds))
            {
                NonGenericPageTypeIds = idStr;
            }
            else
            {
                NonGenericPageTypeIds = NonGenericPageTypeIds.Trim().Trim(',') + "," + idStr;
            }
        }

        public bool IsGenericSeoTitelName(string name)
        {
            return IsGenericName(GenericSeoTitelNames, name);
        }
        public bool IsGenericSeoDescriptionName(string name)
        {
            return IsGenericName(GenericSeoDescriptionNames, name);
        }
        public bool IsGenericSeoKeywordsName(string name)
        {
            return IsGenericName(GenericSeoKeywordsNames, name);
        }
        public bool IsGenericSeoContentName(string name)
        {
            return IsGenericName(GenericSeoContentNames, name);
        }
        public bool IsGenericSeoRichContentName(string name)
        {
            return IsGenericName(GenericSeoRichContentNames, name);
        }
        public bool IsGenericSeoTinyMceName(string name)
        {
            return IsGenericName(GenericSeoTinyMceNames, name);
        }
        public bool IsGenericSeoHeaderH1Name(string name)
        {
            return IsGenericName(GenericSeoHeaderH1Names, name);
        }
        public bool IsGenericSeoHeaderH2Name(string name)
        {
            return IsGenericName(GenericSeoHeaderH2Names, name);
        }
        public bool IsGenericSeoHeaderH3Name(string name)
        {
            return IsGenericName(GenericSeoHeaderH3Names, name);
        }
        public bool IsGenericSeoUrlName(string name)
        {
            return IsGenericName(GenericSeoUrlNames, name);
        }

        /// <summary>
        /// Case-insensitive membership test. The source is lowercased, stripped of leading and
        /// trailing commas and of all spaces, then split. For the source "MainBody, SecondaryBody"
        /// and the name "secondarybody", the entries are "mainbody" and "secondarybody", so the
        /// result is true. The name itself is only lowercased, so a name that contains spaces never
        /// matches. Null or empty input on either side returns false.
        /// </summary>
        private bool IsGenericName(string source, string name)
        {
            if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(name))
            {
                return false;
            }

            string normalizedSource = source.ToLower().Trim(',').Replace(" ", "");
            string[] names = normalizedSource.Split(',');
            if (names.Contains(name.ToLower()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes this object through DdsFactory. The cached Settings instance is not reloaded.
        /// </summary>
        public void Save()
        {
            DdsFactory ddsFactory = new DdsFactory();
            ddsFactory.SaveGeneralSetting(this);
        }
    }
}
