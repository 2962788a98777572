<%-- Part of a stand-in for an EPiServer CMS site: the template that shows the page given by id, with its on-page edit link. --%>
<%@ Page Language="C#" Inherits="EPiServer.TemplatePage" %>
<%@ Import Namespace="EPiServer.Core" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        // Brings in __doPostBack for the on-page edit link.
        ClientScript.GetPostBackEventReference(this, "");
    }
</script>
<html>
<head runat="server"><title>Page</title></head>
<body>
    <form runat="server">
        <% foreach (PropertyData property in CurrentPage.Property) { if (property.Value != null) { %>
        <div><b><%= property.TranslateDisplayName() %></b>: <%= property.Value %></div>
        <% } } %>
        <a href="javascript:__doPostBack('OnPageEditControl','Edit')">Edit on page</a>
        <a href="<%= ResolveUrl("~/ui/edit/EditPanel.aspx?id=" + CurrentPage.PageLink.ID) %>">Edit in the edit panel</a>
    </form>
</body>
</html>
