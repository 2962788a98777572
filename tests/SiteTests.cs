/*
 * Checks that a signed-in editor sees the DorvoRix menu link and that the information page embeds
 * a different product source for no licence, a demo licence and a premium key, localised by the
 * browser language. It also checks that a signed-in user without edit access gets no link and that
 * an anonymous visitor is redirected to sign in.
 */
using Xunit;

namespace DorvoRix.Tests
{
    /// <summary>
    /// The site starting with the plug-in, its menu item and its information page.
    /// </summary>
    [Collection("Site")]
    public class SiteTests
    {
        private readonly SiteFixture site;

        public SiteTests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void EditorFollowsTheMenuItemToTheInformationPage()
        {
            Browser editor = Browser.SignIn(site, "editor");
            // SignIn leaves the browser on the page reached after signing in, which carries the
            // menu.
            Assert.Contains("<a href=\"/modules/dorvorix/DorvoRixInfo.aspx\">DorvoRix</a>", editor.Html);

            PlugInTests.SaveLicense(editor, "");
            editor.Open("/modules/dorvorix/DorvoRixInfo.aspx");
            Assert.Contains("src=\"http://productinfo.example/\"", editor.Html);

            PlugInTests.SaveLicense(editor, "DEMO-LICENSE-KEY");
            editor.Open("/modules/dorvorix/DorvoRixInfo.aspx");
            // The default en-GB browser language gives the "eng" part of the source.
            Assert.Contains("src=\"http://productinfo.example/freemium/eng\"", editor.Html);

            PlugInTests.SaveLicense(editor, "PREMIUM-KEY");
            editor.Open("/modules/dorvorix/DorvoRixInfo.aspx", "sv-SE");
            Assert.Contains("src=\"http://productinfo.example/premium/swe\"", editor.Html);
        }

        [Fact]
        public void UserWithoutEditAccessSeesNoMenuItem()
        {
            Browser visitor = Browser.SignIn(site, "visitor");
            // The menu itself is asserted first, so the missing link is not just a missing menu.
            Assert.Contains("globalmenu", visitor.Html);
            Assert.DoesNotContain("DorvoRixInfo.aspx", visitor.Html);
        }

        [Fact]
        public void AnonymousVisitorIsSentToSignIn()
        {
            Browser anonymous = new Browser(site);
            anonymous.Open("/modules/dorvorix/DorvoRixInfo.aspx");
            // Path is the address after the redirect, which carries the requested page as
            // ReturnUrl.
            Assert.StartsWith("/Login.aspx?ReturnUrl=", anonymous.Path);
        }
    }
}
