// Stand-in for EPiServer CMS: friendly URLs built from the pages' URL segments.
using System.Text;
using EPiServer.Core;

namespace EPiServer.Web
{
    public class UrlRewriteProvider
    {
        /// <summary>
        /// Turns the URL into the page's friendly path, e.g. "news/item".
        /// </summary>
        public bool ConvertToExternal(UrlBuilder url, PageReference pageLink, Encoding encoding)
        {
            url.Path = Content.FriendlyPath(pageLink.ID);
            return true;
        }
    }
}
