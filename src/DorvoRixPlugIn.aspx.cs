/*
 * Admin-menu plugin page that edits the module's settings in four panels: the page type list, the
 * generic SEO name lists, the license key and the per-property settings of one page type. Each
 * button handler sets panel visibility by hand and then either copies text boxes into the shared
 * PluginSettings.Settings object and saves it, or binds a repeater. The page type being edited is
 * kept in ViewState between postbacks. GetPropertySettings rebuilds that type's property list
 * whenever a filter checkbox changes, and Page_PreRender sets CSS classes and shows license
 * controls to match the license state.
 */
using System;
using System.Web;
using EPiServer;
using EPiServer.Configuration;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Globalization;
using EPiServer.Personalization;
using EPiServer.PlugIn;
using EPiServer.Security;
using EPiServer.UI;
using EPiServer.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using System.Collections.Generic;
using System.Linq;

using EPiServer.modules.DorvoRix.Data;

namespace EPiServer.modules.DorvoRix
{
    /// <summary>
    /// Registers the page in the admin menu; its display strings are looked up under the given
    /// language path.
    /// </summary>
    [GuiPlugIn(DisplayName = "DorvoRix", Description = "", Area = PlugInArea.AdminMenu, Url = "~/modules/dorvorix/DorvoRixPlugIn.aspx", LanguagePath = "/admin/dorvorix")]
    public class DorvoRixPlugIn : SystemPageBase
    {
        protected Panel panelPageTypes;
        protected Button btnLicenseInfo;
        protected Button btnGenericSettings;
        protected Repeater repPageTypes;
        protected Panel panelGenericSettings;
        protected TextBox tbSEOTitles;
        protected TextBox tbSEODescription;
        protected TextBox tbSEOContent;
        protected TextBox tbSEORichContent;
        protected TextBox tbSEOTinyMce;
        protected TextBox tbSEOHeaderH1;
        protected TextBox tbSEOHeaderH2;
        protected TextBox tbSEOHeaderH3;
        protected TextBox tbSEOUrl;
        protected TextBox tbSEOKeywords;
        protected Button btnDemo;
        protected Button btnSaveGenericSettings;
        protected Button btnCancelGenericSettings;
        protected Panel panelLicenseInfo;
        protected Label lblPremiumLink;
        protected Label lblDemoButton;
        protected TextBox tbLicenseKey;
        protected Button btnSaveLicenseInfo;
        protected Label lblSavePageTypeSettings;
        protected Button btnCancelLicenseInfo;
        protected Panel panelPageType;
        protected Panel panelPageTypeForm;
        protected Literal litName;
        protected Repeater repPageDefinitions;
        protected Button btnCancelPageTypeSettings;
        protected CheckBox cbCustomPageTypeSettings;
        protected CheckBox cbOnlySelectedBuiltIn;
        protected CheckBox cbOnlyString;

        /// <summary>
        /// Built-in properties that stay listed when the "only selected built-in" filter is ticked.
        /// </summary>
        private List<string> selectedBuiltInProperties = new List<string>() { "PageName", "PageExternalURL", "PageURLSegment" };

        /// <summary>
        /// Host name of the configured site URL, HTML-encoded so that the markup can write it out
        /// directly.
        /// </summary>
        public string Domain
        {
            get
            {
                Uri siteUrl = Settings.Instance.SiteUrl;
                return HttpUtility.HtmlEncode(siteUrl.Host);
            }
        }
        /// <summary>
        /// Kept in ViewState so the chosen page type survives postbacks from its panel; -1 means no
        /// type has been chosen.
        /// </summary>
        private int CurrentPageTypeId
        {
            get
            {
                if (ViewState["CurrentPageTypeId"] != null)
                {
                    return (int)ViewState["CurrentPageTypeId"];
                }
                return -1;
            }
            set
            {
                ViewState["CurrentPageTypeId"] = value;
            }
        }

        #region Control events.
        #region Init
        /// <summary>
        /// Sets the UI culture from the user's profile, then switches to the EPiServer UI master
        /// page and fills the system message heading and description from the language files, all
        /// before the base PreInit runs.
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            string language = EPiServerProfile.Current.Language;
            UserInterfaceLanguage.Instance.SetCulture(language);

            string uiUrl = Settings.Instance.UIUrl + "MasterPages/EPiServerUI.Master";

            if (!uiUrl.Equals(string.Empty))
            {
                MasterPageFile = uiUrl;

                // Setup SystemMessageContainer for the Page
                SystemMessageContainer messageContainer = ((ISystemMessageSink)Page).SystemMessageContainer;
                messageContainer.Heading = LanguageManager.Instance.Translate("/admin/dorvorix/heading");
                messageContainer.Description = LanguageManager.Instance.Translate("/admin/dorvorix/description");
                messageContainer.HelpFile = "";
            }
            base.OnPreInit(e);
        }

        /// <summary>
        /// The page type list is bound only on the first request; after a save it is bound again in
        /// btnPageTypeSettingsSave_Click.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                repPageTypes.DataSource = Util.GetPageTypeData();
                repPageTypes.DataBind();
            }

            AddStyleSheet();
        }

        /// <summary>
        /// Runs after the event handlers, so dropdowns created by a rebind in those handlers also
        /// get the CSS class. With no license, both the demo button and the premium link show. With
        /// the demo key, only the premium link shows, and with a premium key both are hidden.
        /// </summary>
        protected void Page_PreRender(object sender, System.EventArgs e)
        {
            SetDropDownCss("episize300");
            tbLicenseKey.CssClass = "episize300";
            tbSEOContent.CssClass = "episize300";
            tbSEODescription.CssClass = "episize300";
            tbSEOTinyMce.CssClass = "episize300";
            tbSEOHeaderH1.CssClass = "episize300";
            tbSEOHeaderH2.CssClass = "episize300";
            tbSEOHeaderH3.CssClass = "episize300";
            tbSEOKeywords.CssClass = "episize300";
            tbSEORichContent.CssClass = "episize300";
            tbSEOTitles.CssClass = "episize300";
            tbSEOUrl.CssClass = "episize300";

            lblPremiumLink.Visible = true;
            if(!PluginSettings.Settings.Active)
            {
                lblDemoButton.Visible = true;
                return;
            }
            lblDemoButton.Visible = false;
            if (PluginSettings.Settings.PremiumLicense)
            {
                lblPremiumLink.Visible = false;
            }
        }

        #endregion
        #region Main Form
        /// <summary>
        /// Copies the stored lists into the text boxes each time the panel opens, so unsaved edits
        /// from an earlier visit are dropped.
        /// </summary>
        protected void btnGenericSettings_Click(object sender, EventArgs e)
        {
            tbSEOTitles.Text = PluginSettings.Settings.GenericSeoTitelNames;
            tbSEODescription.Text = PluginSettings.Settings.GenericSeoDescriptionNames;
            tbSEOKeywords.Text = PluginSettings.Settings.GenericSeoKeywordsNames;
            tbSEOContent.Text = PluginSettings.Settings.GenericSeoContentNames;
            tbSEORichContent.Text = PluginSettings.Settings.GenericSeoRichContentNames;
            tbSEOTinyMce.Text = PluginSettings.Settings.GenericSeoTinyMceNames;
            tbSEOHeaderH1.Text = PluginSettings.Settings.GenericSeoHeaderH1Names;
            tbSEOHeaderH2.Text = PluginSettings.Settings.GenericSeoHeaderH2Names;
            tbSEOHeaderH3.Text = PluginSettings.Settings.GenericSeoHeaderH3Names;
            tbSEOUrl.Text = PluginSettings.Settings.GenericSeoUrlNames;


            panelGenericSettings.Visible = true;
            panelLicenseInfo.Visible = false;
            panelPageTypes.Visible = false;
            panelPageType.Visible = false;
        }
        /// <summary>
        /// Only fills the text box; the demo key is stored when the license form is saved.
        /// </summary>
        protected void btnDemoLicense_Click(object sender, EventArgs e)
        {
            tbLicenseKey.Text = PluginSettings.DemoLicenseString;
        }
        protected void btnLicenseInfo_Click(object sender, EventArgs e)
        {
            tbLicenseKey.Text = PluginSettings.Settings.LicenseKey;
            panelGenericSettings.Visible = false;
            panelLicenseInfo.Visible = true;
            panelPageTypes.Visible = false;
            panelPageType.Visible = false;
        }
        #endregion
        #region Generic settings
        /// <summary>
        /// Values are trimmed only at the ends, and IsGenericName removes inner spaces later. The
        /// shared cached instance is changed before Save, so the new lists take effect at once in
        /// this app domain.
        /// </summary>
        protected void btnGenericSettingsSave_Click(object sender, EventArgs e)
        {
            PluginSettings.Settings.GenericSeoTitelNames = tbSEOTitles.Text.Trim();
            PluginSettings.Settings.GenericSeoDescriptionNames = tbSEODescription.Text.Trim();
            PluginSettings.Settings.GenericSeoKeywordsNames = tbSEOKeywords.Text.Trim();
            PluginSettings.Settings.GenericSeoContentNames = tbSEOContent.Text.Trim();
            PluginSettings.Settings.GenericSeoRichContentNames = tbSEORichContent.Text.Trim();
            PluginSettings.Settings.GenericSeoTinyMceNames = tbSEOTinyMce.Text.Trim();
            PluginSettings.Settings.GenericSeoHeaderH1Names = tbSEOHeaderH1.Text.Trim();
            PluginSettings.Settings.GenericSeoHeaderH2Names = tbSEOHeaderH2.Text.Trim();
            PluginSettings.Settings.GenericSeoHeaderH3Names = tbSEOHeaderH3.Text.Trim();
            PluginSettings.Settings.GenericSeoUrlNames = tbSEOUrl.Text.Trim();

            PluginSettings.Settings.Save();

            panelGenericSettings.Visible = false;
            panelLicenseInfo.Visible = false;
            panelPageTypes.Visible = true;
            panelPageType.Visible = false;
        }
        #endregion
        #region License info
        protected void btnLicenseInfoSave_Click(object sender, EventArgs e)
        {
            // Entering the literal DDS_UPDATE as the key runs the store update routines for the
            // general and property settings instead of saving a key, and leaves the panels as they
            // are. Any other text, empty included, replaces the key, and an empty key makes the
            // settings inactive.
            if(tbLicenseKey.Text == "DDS_UPDATE")
            {
                DdsFactory ddsFactory = new DdsFactory();
                ddsFactory.UpdateGeneralSettingDds();
                ddsFactory.UpdatePropertySettingDds();
                return;
            }

            PluginSettings.Settings.LicenseKey = tbLicenseKey.Text.Trim();
            PluginSettings.Settings.Save();
            panelGenericSettings.Visible = false;
            panelLicenseInfo.Visible = false;
            panelPageTypes.Visible = true;
            panelPageType.Visible = false;
        }
        #endregion
        #region Page type
        /// <summary>
        /// Saves one property setting for each dropdown in the property repeater. It reads the
        /// property name from the dropdown's DataValueField and the setting type from its selected
        /// value. This happens whether or not the custom settings checkbox is ticked, because the
        /// checkbox only adds the page type ID to the non-generic list or removes it. The settings
        /// are then saved and the page type list is bound again to show the new state.
        /// </summary>
        protected void btnPageTypeSettingsSave_Click(object sender, EventArgs e)
        {
            DdsFactory ddsFactory = new DdsFactory();

            // Repeater items are scanned only one level deep, so a dropdown nested in another
            // container of the item template is not found.
            foreach(Control row in repPageDefinitions.Controls)
            {
                foreach(Control c in row.Controls)
                {
                    DropDownList ddl = c as DropDownList;
                    if (ddl != null)
                    {
                        string pName = ddl.DataValueField;
                        PropertySetting ps = ddsFactory.GetPropertySetting(CurrentPageTypeId, pName);
                        ps.SetPropertySettingType(ddl.SelectedValue);
                        ddsFactory.SavePropertySetting(ps);
                    }
                }
            }

            PluginSettings.Settings.SetNonGenericPageType(CurrentPageTypeId, cbCustomPageTypeSettings.Checked);
            PluginSettings.Settings.Save();
            repPageTypes.DataSource = Util.GetPageTypeData();
            repPageTypes.DataBind();
            panelGenericSettings.Visible = false;
            panelLicenseInfo.Visible = false;
            panelPageTypes.Visible = true;
            panelPageType.Visible = false;
        }
        #endregion

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            panelGenericSettings.Visible = false;
            panelLicenseInfo.Visible = false;
            panelPageTypes.Visible = true;
            panelPageType.Visible = false;
        }

        /// <summary>
        /// CommandArgument carries the page type ID as text, and a value that does not parse leaves
        /// the page unchanged. The form and the save label are shown only when the type is already
        /// in the non-generic list.
        /// </summary>
        protected void btnPageType_Click(object sender, CommandEventArgs e)
        {
            string id = e.CommandArgument as string;
            int pageTypeId = -1;
            if (int.TryParse(id, out pageTypeId))
            {
                CurrentPageTypeId = pageTypeId;
                cbCustomPageTypeSettings.Checked = PluginSettings.Settings.IsNonGenericPageType(CurrentPageTypeId);
                panelPageTypeForm.Visible = PluginSettings.Settings.IsNonGenericPageType(CurrentPageTypeId);
                lblSavePageTypeSettings.Visible = PluginSettings.Settings.IsNonGenericPageType(CurrentPageTypeId);
                repPageDefinitions.DataSource = GetPropertySettings(pageTypeId);
                repPageDefinitions.DataBind();
                panelGenericSettings.Visible = false;
                panelPageTypes.Visible = false;
                panelPageType.Visible = true;
            }
        }

        /// <summary>
        /// The change is not stored here. It only shows or hides the form, and it shows the save
        /// label so the change can be saved with the page type settings.
        /// </summary>
        protected void cbCustomPageTypeSettings_Click(object sender, EventArgs e)
        {
            if (cbCustomPageTypeSettings.Checked)
            {
                panelPageTypeForm.Visible = true;
            }
            else
            {
                panelPageTypeForm.Visible = false;
            }
            lblSavePageTypeSettings.Visible = true;
        }

        /// <summary>
        /// Both filter checkboxes rebuild the list from the stored settings, so dropdown choices
        /// that are not yet saved are lost.
        /// </summary>
        protected void cbOnlySelectedBuiltIn_Click(object sender, EventArgs e)
        {
            repPageDefinitions.DataSource = GetPropertySettings(CurrentPageTypeId);
            repPageDefinitions.DataBind();
        }

        protected void cbOnlyString_Click(object sender, EventArgs e)
        {
            repPageDefinitions.DataSource = GetPropertySettings(CurrentPageTypeId);
            repPageDefinitions.DataBind();
        }
        #endregion

        /// <summary>
        /// Lists a page type's properties by creating default page data under the root page, which
        /// yields both built-in and defined properties. Properties without a page definition are
        /// marked built-in. When cbOnlySelectedBuiltIn is ticked, they are kept only if named in
        /// selectedBuiltInProperties. With cbOnlyString ticked, only the types String, LongString
        /// and XhtmlString are kept. Each kept property's stored setting is fetched and given its
        /// description, type name and built-in flag.
        /// </summary>
        private List<PropertySetting> GetPropertySettings(int pageTypeId)
        {
            DdsFactory ddsFactory = new DdsFactory();

            PageType pt = PageType.Load(pageTypeId);

            // Side effect: the panel heading is set to the type name every time the list is
            // rebuilt.
            litName.Text = pt.Name;

            List<PropertySetting> list = new List<PropertySetting>();

            PageData pd = DataFactory.Instance.GetDefaultPageData(PageReference.RootPage, pt.ID);
            foreach(PropertyData pDef in pd.Property)
            {
                string pName = null;
                string pDescription = null;
                string pType = null;
                bool builtin = false;

                PageDefinition p = PageDefinition.Load(pDef.PageDefinitionID);
                if(p == null)
                {
                    builtin = true;
                    if(!cbOnlySelectedBuiltIn.Checked || selectedBuiltInProperties.Contains(pDef.Name))
                    {
                        pName = pDef.Name;
                        pDescription = pDef.TranslateDescription();
                        // Built-in types are named from the property's type enum and defined ones
                        // from the definition's type name, and both forms are compared by the
                        // string filter below.
                        pType = pDef.Type.ToString();
                    }
                }
                else
                {
                    pName = p.Name;
                    pDescription = p.HelpText;
                    pType = p.Type.Name;
                }
                if (!string.IsNullOrEmpty(pName))
                {
                    if(!cbOnlyString.Checked || pType.Equals("String") || pType.Equals("LongString") || pType.Equals("XhtmlString"))
                    {
                        PropertySetting ps = ddsFactory.GetPropertySetting(pageTypeId, pName);
                        ps.Description = pDescription;
                        ps.TypeName = pType;
                        ps.BuiltIn = builtin;
                        // The selection flag is cleared on every rebuild.
                        ps.Selected = false;
                        list.Add(ps);
                    }
                }
            }
            return list;
        }

        private void AddStyleSheet()
        {
            HtmlLink CSSLink = new HtmlLink();
            CSSLink.Href = "/modules/dorvorix/resources/dorvorix.css";
            CSSLink.Attributes["rel"] = "stylesheet";
            CSSLink.Attributes["type"] = "text/css";
            CSSLink.Attributes["media"] = "all";
            this.Page.Header.Controls.Add(CSSLink);
        }

        /// <summary>
        /// Uses the same one-level scan as the save handler; items without a dropdown are skipped.
        /// </summary>
        private void SetDropDownCss(string css)
        {
            foreach(Control row in repPageDefinitions.Controls)
            {
                foreach(Control c in row.Controls)
                {
                    DropDownList ddl = c as DropDownList;
                    if (ddl != null)
                    {
                        ddl.CssClass = css;
                    }
                }
            }
        }
    }
}
