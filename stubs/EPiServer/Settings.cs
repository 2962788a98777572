// Stand-in for EPiServer CMS: the site's settings, user profiles and edit access, read from the
// appSettings of the site's web.config.
using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web;

namespace EPiServer.Configuration
{
    public class Settings
    {
        public static readonly Settings Instance = new Settings();

        public Uri UIUrl
        {
            get { return new Uri(ConfigurationManager.AppSettings["UIUrl"], UriKind.Relative); }
        }

        public Uri SiteUrl
        {
            get { return new Uri(ConfigurationManager.AppSettings["SiteUrl"]); }
        }
    }
}

namespace EPiServer.Personalization
{
    public class EPiServerProfile
    {
        public static EPiServerProfile Current
        {
            get { return new EPiServerProfile { Language = ConfigurationManager.AppSettings["Language." + HttpContext.Current.User.Identity.Name] ?? "" }; }
        }

        /// <summary>
        /// The user's language, empty where none is set.
        /// </summary>
        public string Language { get; private set; }
    }
}

namespace EPiServer.Globalization
{
    public class UserInterfaceLanguage
    {
        public static readonly UserInterfaceLanguage Instance = new UserInterfaceLanguage();

        /// <summary>
        /// An empty language leaves the UI culture as it is.
        /// </summary>
        public void SetCulture(string language)
        {
            if (!string.IsNullOrEmpty(language))
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(language);
            }
        }
    }
}

namespace EPiServer.Security
{
    public class PrincipalInfo
    {
        /// <summary>
        /// True for a signed-in user whom the EditAccess setting names.
        /// </summary>
        public static bool HasEditAccess
        {
            get
            {
                var identity = HttpContext.Current.User.Identity;
                return identity.IsAuthenticated && ConfigurationManager.AppSettings["EditAccess"].Split(',').Contains(identity.Name);
            }
        }
    }
}
