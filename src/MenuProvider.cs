/*
 * Adds one shell navigation item that opens the module's information page. The item is offered
 * only to users with edit access and has sort index 10.
 */
using EPiServer.Shell.Navigation;
using System.Collections.Generic;
using System.Security;
using EPiServer.Web;
using EPiServer.Security;
using System.Web.Routing;
using System.Collections;

namespace EPiServer.modules.DorvoRix
{
    [MenuProvider]
    public class MenuProvider : IMenuProvider
    {   
        public IEnumerable<MenuItem> GetMenuItems()
        {
            var urlMenu = new UrlMenuItem("DorvoRix", "/global/cms/dorvorixinfo",
                "/modules/dorvorix/DorvoRixInfo.aspx")
            {
                IsAvailable = request => { return PrincipalInfo.HasEditAccess; },
                SortIndex = 10
            };
            return new MenuItem[] { urlMenu };
        }
    }
}
