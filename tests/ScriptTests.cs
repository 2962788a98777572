/*
 * Checks which DorvoRix script variables the site writes into the edit panel and into a page
 * opened for on-page edit, depending on the licence saved beforehand. Each test saves a licence
 * through PlugInTests.SaveLicense, opens pages with the signed-in editor Browser and asserts on
 * the returned HTML. The site is shared by every class in the Site collection, so each test sets
 * the licence itself instead of relying on what an earlier test left.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace DorvoRix.Tests
{
    /// <summary>
    /// The scripts written into the edit panel and into a page in on-page edit, with the licence
    /// stored through the licence form.
    /// </summary>
    [Collection("Site")]
    public class ScriptTests
    {
        private readonly SiteFixture site;
        private readonly Browser editor;

        public ScriptTests(SiteFixture site)
        {
            this.site = site;
            // xUnit builds a new instance for each test, so each test gets a freshly signed-in
            // browser with its own cookies.
            editor = Browser.SignIn(site, "editor");
        }

        [Fact]
        public void EditPanelCarriesTheMappingsOnlyWithALicence()
        {
            PlugInTests.SaveLicense(editor, "");
            editor.Open("/ui/edit/EditPanel.aspx?id=2");
            // The field row is checked first so that the missing DorvoRix text below means no
            // script was written, not that the page failed to load.
            Assert.Contains("MainBodyRow2", editor.Html);
            Assert.DoesNotContain("DorvoRix", editor.Html);

            PlugInTests.SaveLicense(editor, "DEMO-LICENSE-KEY");
            // The sv-SE Accept-Language header is what makes the UI language come out as "swe" in
            // the variables asserted below.
            editor.Open("/ui/edit/EditPanel.aspx?id=4", "sv-SE");
            Assert.Contains("var DorvoRixSelectors = [{contentfield: \"headers\",fieldType: \"input_h1\",selector:\"#PageNameRow input|0\",name: \"PageName\"},\n", editor.Html);
            Assert.Contains("{contentfield: \"title\",fieldType: \"input\",selector:\"#SEOTitleRow input|0\",name: \"Title in search results\"},\n", editor.Html);
            // The same main body field is expected once under each of the four content roles.
            foreach (string role in new[] { "content", "headers", "images", "links" })
            {
                Assert.Contains("{contentfield: \"" + role + "\",fieldType: \"tinyMCE\",selector:\"#MainBodyRow2 textarea|0\",name: \"Main body, with pictures\"}", editor.Html);
            }
            // Only the selectors script block is searched, from DorvoRixSelectors up to the first
            // closing script tag; Singleline lets the match run across lines, and NewsDate may
            // still appear elsewhere on the page.
            Assert.DoesNotContain("NewsDate", Regex.Match(editor.Html, "DorvoRixSelectors.*?</script>", RegexOptions.Singleline).Value);
            Assert.Contains("var DorvoRixLicenseKey = 'DEMO-LICENSE-KEY';\n"
                + "var DorvoRixPageID=\"6b3c1a0e-1f0e-4d7e-9c1a-000000000004\";\n"
                + "var DorvoRixPageLanguage=\"sv\";\n"
                + "var DorvoRixPageExternalUrl=\"/news/summer-party/\";\n"
                + "var DorvoRixUILanguage=\"swe\";\n"
                + "var DorvoRixPageType=\"NewsPage\";", editor.Html);
            Assert.Contains("<script src=\"/modules/dorvorix/resources/dorvorix.js\"", editor.Html);
            Assert.Contains("DorvoRixSelectors", editor.Open("/modules/dorvorix/resources/dorvorix.js"));
        }

        [Fact]
        public void OnPageEditCarriesThePropertyDataEvenWithoutALicence()
        {
            PlugInTests.SaveLicense(editor, "");
            editor.Open("/Templates/Page.aspx?id=2");
            Assert.DoesNotContain("DorvoRix", editor.Html);
            // Posting back to OnPageEditControl with the Edit argument switches the page into
            // on-page edit.
            editor.Click("OnPageEditControl", "__EVENTARGUMENT=Edit");
            Assert.Contains("var DorvoRixSelectors = [];\nvar DorvoRixPropertyData = [\n];\nvar DorvoRixLicenseKey = '';", editor.Html);

            PlugInTests.SaveLicense(editor, "DEMO-LICENSE-KEY");
            editor.Open("/Templates/Page.aspx?id=2");
            editor.Click("OnPageEditControl", "__EVENTARGUMENT=Edit");
            Assert.Contains("var DorvoRixSelectors = [];\nvar DorvoRixPropertyData = [\n{propertyName: \"PageName\",fieldType: \"input_h1\",contentfield: \"headers\"},", editor.Html);
            Assert.Contains("{propertyName: \"SEOTitle\",fieldType: \"input\",contentfield: \"title\"},", editor.Html);

            // A browser that never signed in gets no DorvoRix script even in the edit postback.
            Browser anonymous = new Browser(site);
            anonymous.Open("/Templates/Page.aspx?id=2");
            anonymous.Click("OnPageEditControl", "__EVENTARGUMENT=Edit");
            Assert.DoesNotContain("DorvoRix", anonymous.Html);
        }
    }
}
