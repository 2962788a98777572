<%-- Part of a stand-in for an EPiServer CMS site: the global menu, the items of every [MenuProvider] in bin/ that are available to the request. --%>
<%@ Control Language="C#" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="System.Reflection" %>
<%@ Import Namespace="System.Web.Compilation" %>
<%@ Import Namespace="System.Web.Routing" %>
<%@ Import Namespace="EPiServer.Shell.Navigation" %>
<script runat="server">
    protected IEnumerable<EPiServer.Shell.Navigation.MenuItem> Items
    {
        get
        {
            RequestContext request = new RequestContext(new HttpContextWrapper(Context), new RouteData());
            return BuildManager.GetReferencedAssemblies().Cast<Assembly>().SelectMany(assembly => assembly.GetTypes())
                .Where(type => type.IsDefined(typeof(MenuProviderAttribute), false) && typeof(IMenuProvider).IsAssignableFrom(type))
                .SelectMany(type => ((IMenuProvider)Activator.CreateInstance(type)).GetMenuItems())
                .Where(item => item.IsAvailable(request)).OrderBy(item => item.SortIndex);
        }
    }
</script>
<div class="globalmenu">
    <% foreach (EPiServer.Shell.Navigation.MenuItem item in Items) { %><a href="<%= ResolveUrl(item.Url) %>"><%= item.Text %></a> <% } %>
    <a href="<%= ResolveUrl("~/ui/admin/Default.aspx") %>">Admin</a>
</div>
