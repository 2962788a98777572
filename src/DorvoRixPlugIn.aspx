<%@ Page Language="C#" AutoEventWireup="true" Inherits="EPiServer.modules.DorvoRix.DorvoRixPlugIn" %>
<asp:Content ContentPlaceHolderID="MainRegion" runat="server">
    <asp:Panel ID="panelPageTypes" runat="server">
        <asp:Button ID="btnLicenseInfo" runat="server" Text="License" OnClick="btnLicenseInfo_Click" />
        <asp:Button ID="btnGenericSettings" runat="server" Text="Generic settings" OnClick="btnGenericSettings_Click" />
        <asp:Repeater ID="repPageTypes" runat="server">
            <HeaderTemplate><table class="dorvorix-table"><tr><th>Page type</th><th>Description</th><th>Settings</th><th></th></tr></HeaderTemplate>
            <ItemTemplate>
                <tr>
                    <td><%# Eval("LocalizedName") %></td>
                    <td><%# Eval("Description") %></td>
                    <td><%# (bool)Eval("Custom") ? "Custom" : "Generic" %></td>
                    <td><asp:LinkButton ID="btnPageType" runat="server" Text="Edit" OnCommand="btnPageType_Click" CommandArgument='<%# Eval("Id") %>' /></td>
                </tr>
            </ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
    </asp:Panel>

    <asp:Panel ID="panelGenericSettings" runat="server" Visible="false">
        <p>Comma-separated property names for each role, used by every page type without custom settings.</p>
        <table class="dorvorix-table">
            <tr><td>Title</td><td><asp:TextBox ID="tbSEOTitles" runat="server" /></td></tr>
            <tr><td>Description</td><td><asp:TextBox ID="tbSEODescription" runat="server" /></td></tr>
            <tr><td>Keywords</td><td><asp:TextBox ID="tbSEOKeywords" runat="server" /></td></tr>
            <tr><td>Plain content</td><td><asp:TextBox ID="tbSEOContent" runat="server" /></td></tr>
            <tr><td>Rich content</td><td><asp:TextBox ID="tbSEORichContent" runat="server" /></td></tr>
            <tr><td>TinyMCE content</td><td><asp:TextBox ID="tbSEOTinyMce" runat="server" /></td></tr>
            <tr><td>Header H1</td><td><asp:TextBox ID="tbSEOHeaderH1" runat="server" /></td></tr>
            <tr><td>Header H2</td><td><asp:TextBox ID="tbSEOHeaderH2" runat="server" /></td></tr>
            <tr><td>Header H3</td><td><asp:TextBox ID="tbSEOHeaderH3" runat="server" /></td></tr>
            <tr><td>Friendly URL</td><td><asp:TextBox ID="tbSEOUrl" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSaveGenericSettings" runat="server" Text="Save" OnClick="btnGenericSettingsSave_Click" />
        <asp:Button ID="btnCancelGenericSettings" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </asp:Panel>

    <asp:Panel ID="panelLicenseInfo" runat="server" Visible="false">
        <p>License key <asp:TextBox ID="tbLicenseKey" runat="server" /></p>
        <asp:Label ID="lblDemoButton" runat="server"><asp:Button ID="btnDemo" runat="server" Text="Use the demo license" OnClick="btnDemoLicense_Click" /></asp:Label>
        <asp:Label ID="lblPremiumLink" runat="server"><a class="dorvorix-premium" href="http://productinfo.example/premium/?domain=<%= Domain %>">Get a premium license</a></asp:Label>
        <p>
            <asp:Button ID="btnSaveLicenseInfo" runat="server" Text="Save" OnClick="btnLicenseInfoSave_Click" />
            <asp:Button ID="btnCancelLicenseInfo" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
        </p>
    </asp:Panel>

    <asp:Panel ID="panelPageType" runat="server" Visible="false">
        <h2><asp:Literal ID="litName" runat="server" /></h2>
        <asp:CheckBox ID="cbCustomPageTypeSettings" runat="server" Text="Custom settings for this page type" AutoPostBack="true" OnCheckedChanged="cbCustomPageTypeSettings_Click" />
        <asp:Panel ID="panelPageTypeForm" runat="server">
            <asp:CheckBox ID="cbOnlySelectedBuiltIn" runat="server" Text="Only the selected built-in properties" AutoPostBack="true" OnCheckedChanged="cbOnlySelectedBuiltIn_Click" />
            <asp:CheckBox ID="cbOnlyString" runat="server" Text="Only string properties" AutoPostBack="true" OnCheckedChanged="cbOnlyString_Click" />
            <asp:Repeater ID="repPageDefinitions" runat="server">
                <HeaderTemplate><table class="dorvorix-table"><tr><th>Property</th><th>Type</th><th>Description</th><th></th><th>Role</th></tr></HeaderTemplate>
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("PropertyName") %></td>
                        <td><%# Eval("TypeName") %></td>
                        <td><%# Eval("Description") %></td>
                        <td><%# (bool)Eval("BuiltIn") ? "Built-in" : "" %></td>
                        <td>
                            <asp:DropDownList ID="ddlPropertySettingType" runat="server" DataValueField='<%# Eval("PropertyName") %>' SelectedValue='<%# Eval("PropertySettingType").ToString() %>'>
                                <asp:ListItem>None</asp:ListItem>
                                <asp:ListItem>PageTitle</asp:ListItem>
                                <asp:ListItem>PageDescription</asp:ListItem>
                                <asp:ListItem>Keywords</asp:ListItem>
                                <asp:ListItem>PlainContent</asp:ListItem>
                                <asp:ListItem>RichContent</asp:ListItem>
                                <asp:ListItem>TinyMceContent</asp:ListItem>
                                <asp:ListItem>Url</asp:ListItem>
                                <asp:ListItem>HeaderH1</asp:ListItem>
                                <asp:ListItem>HeaderH2</asp:ListItem>
                                <asp:ListItem>HeaderH3</asp:ListItem>
                            </asp:DropDownList>
                        </td>
                    </tr>
                </ItemTemplate>
                <FooterTemplate></table></FooterTemplate>
            </asp:Repeater>
        </asp:Panel>
        <asp:Label ID="lblSavePageTypeSettings" runat="server"><asp:Button ID="btnSavePageTypeSettings" runat="server" Text="Save" OnClick="btnPageTypeSettingsSave_Click" /></asp:Label>
        <asp:Button ID="btnCancelPageTypeSettings" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </asp:Panel>
</asp:Content>
