/*
 * Code-behind for a page that shows product information matched to the current license state. It
 * applies the user's interface language, uses the shell's shared master page and adds two
 * stylesheets to the page head, while InfoUrl picks the address that the markup links to.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using EPiServer.Shell;
using EPiServer.modules.DorvoRix.Data;

namespace EPiServer.modules.DorvoRix
{
    public class DorvoRixInfo : TemplatePage
    {
        protected HtmlForm form1;

        /// <summary>
        /// Demo is tested before premium, so the demo key gets the demo address. With no key at
        /// all, the general address is returned without the language suffix from
        /// Util.GetUserFullLang.
        /// </summary>
        protected string InfoUrl
        {
            get
            {
                if(PluginSettings.Settings.DemoLicense)
                {
                    return "http://productinfo.example/freemium/" + Util.GetUserFullLang();
                }
                if (PluginSettings.Settings.PremiumLicense)
                {
                    return "http://productinfo.example/premium/" + Util.GetUserFullLang();
                }
                return "http://productinfo.example/";
            }
        }


        #region Control events.
        #region Init
        /// <summary>
        /// The culture has to be set before the master page and controls load, so that translated
        /// resources follow the user's profile language.
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            string language = EPiServer.Personalization.EPiServerProfile.Current.Language;
            EPiServer.Globalization.UserInterfaceLanguage.Instance.SetCulture(language);

            MasterPageFile = Paths.ToShellResource("Views/Shared/Site.master");

            base.OnPreInit(e);
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            AddStyleSheet();
        }

        #endregion

        #region Main Form
        /// <summary>
        /// Needs a server-side head in the master page, because the links are added to Page.Header.
        /// One stylesheet is local and one comes from the product information site.
        /// </summary>
        private void AddStyleSheet()
        {
            HtmlLink CSSLink = new HtmlLink();
            CSSLink.Href = "/modules/dorvorix/resources/dorvorixinfo.css";
            CSSLink.Attributes["rel"] = "stylesheet";
            CSSLink.Attributes["type"] = "text/css";
            CSSLink.Attributes["media"] = "all";
            this.Page.Header.Controls.Add(CSSLink);

            HtmlLink CSSLink2 = new HtmlLink();
            CSSLink2.Href = "http://productinfo.example/style.css";
            CSSLink2.Attributes["rel"] = "stylesheet";
            CSSLink2.Attributes["type"] = "text/css";
            CSSLink2.Attributes["media"] = "all";
            this.Page.Header.Controls.Add(CSSLink2);
        }


        #endregion
        #endregion
    }
}
