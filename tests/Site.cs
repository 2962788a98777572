/*
 * Runs the site under test once for the Site test collection and gives tests a Browser that
 * replays ASP.NET WebForms postbacks by scraping the fields of the last page it received.
 * SiteFixture picks a free loopback port, finds the solution folder, starts the site's start
 * script with bash and polls the login page until it answers, then kills the process on dispose.
 * Each Browser keeps its cookies, the last URL and the last HTML; Click and Value work on that
 * HTML, so an Open or earlier Click must come first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace DorvoRix.Tests
{
    /// <summary>
    /// The stand-in site, started by its start command on a free loopback port and stopped after the
    /// tests.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        private readonly Process process;

        public SiteFixture()
        {
            // Port 0 asks the system for any free port; the listener is stopped again so the site
            // can bind that port itself.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            BaseAddress = new Uri("http://127.0.0.1:" + port + "/");

            // The search starts in the test binaries' folder and walks up until the folder holding
            // DorvoRix.slnx.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "DorvoRix.slnx")))
            {
                // The base directory ends with a separator, and without TrimEnd GetDirectoryName
                // would return the same folder and the loop would not move up.
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            process = Process.Start(new ProcessStartInfo("bash", Path.Combine(root, "stubs", "site", "start") + " " + port) { UseShellExecute = false });

            using (HttpClient client = new HttpClient())
            {
                // Up to 120 tries 500 ms apart, about a minute in all.
                for (int i = 0; i < 120; i++)
                {
                    try
                    {
                        // Blocking on Result wraps a refused connection in AggregateException,
                        // which is ignored while the server is not yet listening; a non-success
                        // status also just waits and retries.
                        if (client.GetAsync(BaseAddress + "Login.aspx").Result.IsSuccessStatusCode)
                        {
                            return;
                        }
                    }
                    catch (AggregateException)
                    {
                    }
                    Thread.Sleep(500);
                }
            }
            // The started process is stopped before throwing, so a failed start leaves no server
            // running.
            Dispose();
            throw new InvalidOperationException("The site did not start.");
        }

        public Uri BaseAddress { get; private set; }

        public void Dispose()
        {
            // SIGTERM, so the start command stops its servers too.
            Process.Start("kill", process.Id.ToString()).WaitForExit();
            // Waits up to ten seconds for the start command to exit after the signal.
            process.WaitForExit(10000);
        }
    }

    /// <summary>
    /// Every class marked with the "Site" collection shares this one SiteFixture, and xUnit runs
    /// those classes one after another rather than in parallel.
    /// </summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    /// <summary>
    /// A browser on the site: keeps its cookies and posts a page's form back with the fields a
    /// browser sends (hidden fields, text boxes, ticked boxes, chosen options).
    /// </summary>
    public class Browser
    {
        private readonly HttpClient client;
        /// <summary>
        /// The final URL of the last response, after any redirects; Click posts back to it and Path
        /// reports it.
        /// </summary>
        private Uri url;

        public Browser(SiteFixture site)
        {
            // The cookie container keeps the sign-in cookie across requests, and BaseAddress lets
            // callers pass site-relative paths.
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = site.BaseAddress };
        }

        public string Html { get; private set; }

        public string Path
        {
            get { return url.PathAndQuery; }
        }

        /// <summary>
        /// Each test account's password is the same as its user name.
        /// </summary>
        public static Browser SignIn(SiteFixture site, string user)
        {
            Browser browser = new Browser(site);
            browser.Open("/Login.aspx");
            browser.Click("SignInButton", "UserName=" + user, "Password=" + user);
            return browser;
        }

        public string Open(string path, string language = "en-GB")
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, path);
            request.Headers.Add("Accept-Language", language);
            return Send(request);
        }

        /// <summary>
        /// Clicks the button, link or auto-postback box whose id is given, with the fields
        /// ("id=value") typed in first.
        /// </summary>
        public string Click(string id, params string[] fields)
        {
            // The form is rebuilt from the current Html on every click, so it reflects the page
            // exactly as last received.
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input [^>]*>"))
            {
                string type = Attribute(input.Value, "type");
                // Submit buttons are skipped so that only the clicked one is sent, and unticked
                // boxes are left out; a ticked box without a value attribute sends "on".
                if (type != "submit" && (type != "checkbox" || input.Value.Contains("checked")))
                {
                    form[Attribute(input.Value, "name")] = Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : "");
                }
            }
            // A select without a selected option sends its first option's value; the pattern only
            // finds selects whose name is the first attribute.
            foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]+)\".*?</select>", RegexOptions.Singleline))
            {
                Match selected = Regex.Match(select.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                form[select.Groups[1].Value] = selected.Success ? selected.Groups[1].Value : Regex.Match(select.Value, "<option[^>]* value=\"([^\"]*)\"").Groups[1].Value;
            }
            foreach (string field in fields)
            {
                // Splitting into at most two parts keeps any further '=' inside the value; typed
                // fields override the scraped ones.
                string[] pair = field.Split(new[] { '=' }, 2);
                form[Name(pair[0])] = pair[1];
            }
            string button = Name(id);
            // A submit button posts its own name with an empty value, while any other control is
            // posted as the __EVENTTARGET of a WebForms postback.
            if (Regex.IsMatch(Html, "<input type=\"submit\" name=\"" + Regex.Escape(button) + "\""))
            {
                form[button] = "";
            }
            else
            {
                // A box is ticked or unticked by the click that posts it back.
                if (Regex.IsMatch(Html, "type=\"checkbox\" name=\"" + Regex.Escape(button) + "\"") && !form.Remove(button))
                {
                    // Example: a box that was ticked is removed from the form, so it posts
                    // unticked; one that was not ticked is added as "on".
                    form[button] = "on";
                }
                form["__EVENTTARGET"] = button;
            }
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form) };
            return Send(request);
        }

        /// <summary>
        /// The value of the input whose id is given; null where it has none.
        /// </summary>
        public string Value(string id)
        {
            string name = Name(id);
            // First throws if no input carries that name, so asking for a missing id fails the
            // test.
            return Attribute(Regex.Matches(Html, "<input [^>]*>").Cast<Match>().First(input => Attribute(input.Value, "name") == name).Value, "value");
        }

        /// <summary>
        /// The full name of the control with the id, e.g. ctl00$MainRegion$tbLicenseKey.
        /// </summary>
        private string Name(string id)
        {
            // Names come from name attributes and from __doPostBack calls, whose quote may be raw
            // or encoded as &#39;; the first in page order that equals the id or ends with "$"
            // plus the id wins, and none found throws.
            return Regex.Matches(Html, "(?:name=\"|__doPostBack\\(&#39;|__doPostBack\\(')([^\"&']*)").Cast<Match>().Select(m => m.Groups[1].Value)
                .First(name => name == id || name.EndsWith("$" + id));
        }

        private static string Attribute(string tag, string name)
        {
            // The leading space keeps a search for "name" from matching inside a longer attribute
            // name; the value is HTML-decoded because the page encodes it.
            Match match = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
            return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
        }

        private string Send(HttpRequestMessage request)
        {
            HttpResponseMessage response = client.SendAsync(request).Result;
            // After redirects HttpClient reports the final address through the response's request
            // message, which is why Path can show where a redirect landed.
            url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            // Html is stored before the assertion, and the page text becomes the failure message.
            Assert.True(response.IsSuccessStatusCode, Html);
            return Html;
        }
    }
}
