<%@ Page Language="C#" AutoEventWireup="true" Inherits="EPiServer.modules.DorvoRix.DorvoRixInfo" %>
<asp:Content ContentPlaceHolderID="FullRegion" runat="server">
    <form id="form1" runat="server">
        <iframe class="dorvorixinfo" src="<%= InfoUrl %>"></iframe>
    </form>
</asp:Content>
