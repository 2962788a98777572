<%-- Part of a stand-in for an EPiServer CMS site: the edit panel, a row for each property shown in the edit UI. Saving is left out. --%>
<%@ Page Language="C#" Inherits="EPiServer.PageBase" %>
<%@ Import Namespace="EPiServer.Core" %>
<html>
<head runat="server"><title>Edit</title></head>
<body>
    <form runat="server">
        <h1>Edit page <%= CurrentPage.PageLink.ID %></h1>
        <% foreach (PropertyData property in CurrentPage.Property) { if (property.DisplayEditUI) { %>
        <% if (property.Type == PropertyDataType.LongString) { %>
        <div id="<%= property.Name %>Row2"><label><%= property.TranslateDisplayName() %></label><br /><textarea name="<%= property.Name %>" rows="4" cols="60"><%= HttpUtility.HtmlEncode(property.Value) %></textarea></div>
        <% } else { %>
        <div id="<%= property.Name %>Row"><label><%= property.TranslateDisplayName() %></label><br /><input name="<%= property.Name %>" value="<%= HttpUtility.HtmlAttributeEncode(property.Value) %>" /></div>
        <% } } } %>
    </form>
</body>
</html>
