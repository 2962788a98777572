<%-- Part of a stand-in for an EPiServer CMS site: the admin start page. --%>
<%@ Page Language="C#" Inherits="EPiServer.UI.SystemPageBase" MasterPageFile="~/ui/MasterPages/EPiServerUI.Master" %>
<asp:Content ContentPlaceHolderID="MainRegion" runat="server">
    <p>Choose a tool in the admin menu.</p>
</asp:Content>
