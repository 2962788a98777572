// Stand-in for EPiServer CMS: the page base classes, page data access and the site's application.
using System;
using System.Web;
using System.Web.UI;
using EPiServer.Core;
using EPiServer.Framework.Initialization;
using EPiServer.Web;

namespace EPiServer
{
    public delegate void PageSetupEventHandler(PageBase sender, PageSetupEventArgs e);

    public class PageSetupEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A page of the site; every new one is announced through PageSetup.
    /// </summary>
    public class PageBase : Page
    {
        public static event PageSetupEventHandler PageSetup;

        public PageBase()
        {
            PageSetupEventHandler handler = PageSetup;
            if (handler != null)
            {
                handler(this, new PageSetupEventArgs());
            }
        }

        /// <summary>
        /// The page named by the request's id.
        /// </summary>
        public PageData CurrentPage
        {
            get { return Content.GetPage(int.Parse(Request["id"])); }
        }

        public void RegisterClientScriptFile(string url)
        {
            ClientScript.RegisterClientScriptInclude(typeof(PageBase), url, url);
        }
    }

    public class TemplatePage : PageBase
    {
    }

    public class DataFactory
    {
        public static readonly DataFactory Instance = new DataFactory();

        /// <summary>
        /// A new, unsaved page of the type with all its properties, built-in and defined, empty.
        /// </summary>
        public PageData GetDefaultPageData(PageReference parentPageLink, int pageTypeID)
        {
            return Content.NewPage(pageTypeID);
        }
    }

    public class UrlBuilder
    {
        public UrlBuilder(string url)
        {
            Path = url;
        }

        public string Path { get; set; }

        public override string ToString()
        {
            return Path;
        }
    }

    /// <summary>
    /// The site's application: runs the initialization modules in bin/ while it lives.
    /// </summary>
    public class Global : HttpApplication
    {
        public static UrlRewriteProvider UrlRewriteProvider = new UrlRewriteProvider();

        private static InitializationEngine engine;

        protected void Application_Start(object sender, EventArgs e)
        {
            engine = new InitializationEngine();
            engine.Initialize();
        }

        protected void Application_End(object sender, EventArgs e)
        {
            engine.Uninitialize();
        }
    }
}
