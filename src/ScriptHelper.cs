using System.Collections.Generic;
using System.Web.UI;
using EPiServer.modules.DorvoRix.Data;

namespace EPiServer.modules.DorvoRix
{
    /// <summary>
    /// Writes the page details, field mappings and licence key into the page as global JavaScript
    /// variables, then adds the client analysis script.
    /// </summary>
    public class ScriptHelper
    {
        public static void RenderDorvoRixScripts(PageBase pageBase, List<PropertyInfo> propertyInfos, bool ope)
        {
            var userFullLang = Util.GetUserFullLang();
            var currentPageLang = pageBase.CurrentPage.LanguageID;
            var currentPageFriendlyUrl = Util.GetFriendlyURL(pageBase.CurrentPage.PageLink, pageBase.CurrentPage.LinkURL);
            
            var script = "";
            if (!ope)
            {
                script += "var DorvoRixSelectors = [";

                var selectors = "";
                foreach (var propertyInfo in propertyInfos)
                {
                    var vals = propertyInfo.GetScriptMappings();
                    foreach (var item in vals)
                    {
                        // Each mapping ends with a comma. It is trimmed first so that joining
                        // always leaves exactly one comma between entries.
                        selectors += item.Trim(',') + ',';
                    }
                }
                // Removes the last comma so the array literal is valid. With no mappings the
                // result is an empty array.
                script += selectors.Trim().Trim(',').Trim();

                script += "]; " + System.Environment.NewLine;

                // Puts a line break after the comma that ends each entry; a comma inside a selector
                // or name string is left alone.
                script = script.Replace("},", "}," + System.Environment.NewLine);
                
            }
            else //OpE-specific scripts
            {
                //To handle cached selectors we use the input selector, but will do the real selection do in js on client
                script += "var DorvoRixSelectors = [];" + System.Environment.NewLine;

                script += "var DorvoRixPropertyData = [" + System.Environment.NewLine;

                var selectors = "";
                foreach (var propertyInfo in propertyInfos)
                {
                    var vals = propertyInfo.GetScriptMappings();
                    foreach (var item in vals)
                    {
                        selectors += item.Trim(',') + ',';
                    }
                }
                script += selectors.Trim().Trim(',').Trim();

                script += "];" + System.Environment.NewLine;
            }
            
            // Values are concatenated with no escaping, so a quote in any of them would end the
            // string literal early.
            script += "var DorvoRixLicenseKey = '" + PluginSettings.Settings.LicenseKey +"';" + System.Environment.NewLine;
            script += "var DorvoRixPageID=\"" + pageBase.CurrentPage.PageGuid + "\";" + System.Environment.NewLine;
            script += "var DorvoRixPageLanguage=\"" + currentPageLang + "\";" + System.Environment.NewLine;
            // The friendly URL is wrapped in leading and trailing slashes, so "news/item" becomes
            // "/news/item/".
            script += "var DorvoRixPageExternalUrl=\"/" + currentPageFriendlyUrl + "/\";" + System.Environment.NewLine;
            script += "var DorvoRixUILanguage=\"" + userFullLang + "\";" + System.Environment.NewLine;

            script += "var DorvoRixPageType=\"" + pageBase.CurrentPage.PageTypeName + "\";" + System.Environment.NewLine;

            // The key "dorvorix" together with the type is registered only once per page, so a
            // second call adds no second block.
            pageBase.ClientScript.RegisterClientScriptBlock(typeof(string), "dorvorix", script, true);
            pageBase.RegisterClientScriptFile("/modules/dorvorix/resources/dorvorix.js");
        }
    }
}
