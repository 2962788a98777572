using System.Text.RegularExpressions;
using Xunit;

namespace DorvoRix.Tests
{
    /// <summary>
    /// The admin plug-in page, signed in as the editor: page-type list, generic settings, licence
    /// and page-type settings.
    /// </summary>
    [Collection("Site")]
    public class PlugInTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test signs in afresh.
        /// </summary>
        private readonly Browser editor;

        public PlugInTests(SiteFixture site)
        {
            editor = Browser.SignIn(site, "editor");
        }

        /// <summary>
        /// Stores the key through the plug-in's licence form.
        /// </summary>
        public static void SaveLicense(Browser browser, string key)
        {
            // The licence form is opened from the plug-in page, and its save button posts the key
            // as tbLicenseKey.
            browser.Open("/modules/dorvorix/DorvoRixPlugIn.aspx");
            browser.Click("btnLicenseInfo");
            browser.Click("btnSaveLicenseInfo", "tbLicenseKey=" + key);
        }

        [Fact]
        public void ListShowsEachPageTypeAsGeneric()
        {
            editor.Open("/modules/dorvorix/DorvoRixPlugIn.aspx");

            // The names and descriptions come from the page types in the content file, and \s*
            // lets any whitespace sit between the cells. A page type counts as Generic while it is
            // not in the non-generic list.
            Assert.Matches("<td>Standard page</td>\\s*<td>A page with a title, a heading and a body.</td>\\s*<td>Generic</td>", editor.Html);
            Assert.Matches("<td>News page</td>\\s*<td>A news item with a teaser.</td>\\s*<td>Generic</td>", editor.Html);
        }

        [Fact]
        public void SavedGenericNamesComeBackAndTheEditPanelFollowsThem()
        {
            SaveLicense(editor, "DEMO-LICENSE-KEY");
            editor.Click("btnGenericSettings");
            // MainBody and SecondaryBody are the rich-text names the form shows when the test
            // reaches it.
            Assert.Equal("MainBody,SecondaryBody", editor.Value("tbSEOTinyMce"));
            editor.Click("btnSaveGenericSettings", "tbSEORichContent=Teaser, PageLink ");
            editor.Click("btnGenericSettings");
            Assert.Equal("Teaser, PageLink", editor.Value("tbSEORichContent"));
            editor.Click("btnCancelGenericSettings");
            // Cancel closes the form and shows the page-type list again.
            Assert.Contains("News page", editor.Html);

            editor.Open("/ui/edit/EditPanel.aspx?id=4");
            // Teaser, now a rich-content name, appears in page 4's panel as a "links" entry with
            // its row's textarea selector.
            Assert.Contains("{contentfield: \"links\",fieldType: \"input\",selector:\"#TeaserRow2 textarea|0\"", editor.Html);
            // PageLink is not shown in the edit UI, so it gets no entry.
            Assert.DoesNotContain("PageLinkRow", editor.Html);
        }

        [Fact]
        public void LicenceFormStoresTheTrimmedKeyAndShowsTheDemoButtonOnlyWithoutOne()
        {
            // An empty key leaves no licence, so the demo button appears.
            SaveLicense(editor, "");
            editor.Click("btnLicenseInfo");
            Assert.Contains("btnDemo", editor.Html);
            Assert.Contains("dorvorix-premium", editor.Html);

            editor.Click("btnDemo");
            Assert.Equal("DEMO-LICENSE-KEY", editor.Value("tbLicenseKey"));
            editor.Click("btnSaveLicenseInfo");
            editor.Click("btnLicenseInfo");
            Assert.DoesNotContain("btnDemo", editor.Html);
            Assert.Contains("dorvorix-premium", editor.Html);

            // This key is not stored: the form stays open, and after cancelling, the stored key is
            // still the demo key.
            editor.Click("btnSaveLicenseInfo", "tbLicenseKey=DDS_UPDATE");
            Assert.Contains("btnSaveLicenseInfo", editor.Html);
            editor.Click("btnCancelLicenseInfo");
            editor.Click("btnLicenseInfo");
            Assert.Equal("DEMO-LICENSE-KEY", editor.Value("tbLicenseKey"));

            // The spaces around the key are trimmed before it is stored.
            editor.Click("btnSaveLicenseInfo", "tbLicenseKey= PREMIUM-KEY ");
            editor.Click("btnLicenseInfo");
            Assert.Equal("PREMIUM-KEY", editor.Value("tbLicenseKey"));
            Assert.DoesNotContain("btnDemo", editor.Html);
            Assert.DoesNotContain("dorvorix-premium", editor.Html);
        }

        [Fact]
        public void CustomPageTypeKeepsItsRolesUntilUnticked()
        {
            SaveLicense(editor, "DEMO-LICENSE-KEY");
            editor.Open("/modules/dorvorix/DorvoRixPlugIn.aspx");
            OpenPageType("News page");
            // The heading shows the type's name, NewsPage, and not its localized name.
            Assert.Contains("<h2>NewsPage</h2>", editor.Html);
            // Ticking the custom box lists every property, the date NewsDate and the built-in
            // PageLink among them.
            editor.Click("cbCustomPageTypeSettings");
            Assert.Contains("<td>NewsDate</td>", editor.Html);
            Assert.Contains("<td>PageLink</td>", editor.Html);

            // The string filter drops NewsDate and PageLink but keeps the XhtmlString property.
            editor.Click("cbOnlyString");
            Assert.DoesNotContain("<td>NewsDate</td>", editor.Html);
            Assert.DoesNotContain("<td>PageLink</td>", editor.Html);
            Assert.Contains("<td>XhtmlString</td>", editor.Html);
            // This filter hides PageStartPublish and keeps PageURLSegment.
            editor.Click("cbOnlySelectedBuiltIn");
            Assert.DoesNotContain("<td>PageStartPublish</td>", editor.Html);
            Assert.Contains("<td>PageURLSegment</td>", editor.Html);

            // The save posts Keywords as the value of the role list in SEOTitle's row.
            editor.Click("btnSavePageTypeSettings", RoleOf("SEOTitle") + "=Keywords");
            Assert.Matches("<td>News page</td>\\s*<td>[^<]*</td>\\s*<td>Custom</td>", editor.Html);
            OpenPageType("News page");
            // The match runs from SEOTitle's cell to the first closing select, so only that row's
            // list is checked.
            Assert.Contains("<option selected=\"selected\" value=\"Keywords\">", Regex.Match(editor.Html, "<td>SEOTitle</td>.*?</select>", RegexOptions.Singleline).Value);
            editor.Open("/ui/edit/EditPanel.aspx?id=4");
            Assert.Contains("{contentfield: \"metakeywords\",fieldType: \"input\",selector:\"#SEOTitleRow input|0\"", editor.Html);
            // In a custom type only the stored roles count, so MainBody loses its generic
            // rich-text entry.
            Assert.DoesNotContain("#MainBodyRow2 textarea|0", editor.Html);

            editor.Open("/modules/dorvorix/DorvoRixPlugIn.aspx");
            OpenPageType("News page");
            // Unticking and saving makes the type Generic again, and SEOTitle falls back to its
            // generic title role.
            editor.Click("cbCustomPageTypeSettings");
            editor.Click("btnSavePageTypeSettings");
            Assert.Matches("<td>News page</td>\\s*<td>[^<]*</td>\\s*<td>Generic</td>", editor.Html);
            editor.Open("/ui/edit/EditPanel.aspx?id=4");
            Assert.Contains("{contentfield: \"title\",fieldType: \"input\",selector:\"#SEOTitleRow input|0\"", editor.Html);
        }

        private void OpenPageType(string localizedName)
        {
            // The match takes the first __doPostBack after the localized name. Its quote is
            // HTML-encoded as &#39;, and group 1 holds the postback target that Click sends.
            editor.Click(Regex.Match(editor.Html, localizedName + ".*?__doPostBack\\(&#39;([^&]+)", RegexOptions.Singleline).Groups[1].Value);
        }

        /// <summary>
        /// The name of the role list in the page-type form's row of the property.
        /// </summary>
        private string RoleOf(string property)
        {
            // Singleline lets .*? cross lines, so this finds the first select after the property's
            // cell. Where nothing matches, Groups[1].Value is an empty string.
            return Regex.Match(editor.Html, "<td>" + property + "</td>.*?<select name=\"([^\"]+)\"", RegexOptions.Singleline).Groups[1].Value;
        }
    }
}
