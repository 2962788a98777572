<%-- Part of a stand-in for an EPiServer CMS site: sign-in against the users in web.config. --%>
<%@ Page Language="C#" %>
<script runat="server">
    protected void SignIn(object sender, EventArgs e)
    {
        if (FormsAuthentication.Authenticate(UserName.Text, Password.Text))
        {
            FormsAuthentication.SetAuthCookie(UserName.Text, false);
            // Mono does not read defaultUrl, so the admin start page is named here.
            Response.Redirect(Request.QueryString["ReturnUrl"] ?? "~/ui/admin/Default.aspx");
        }
        Message.Text = "Wrong user name or password.";
    }
</script>
<html>
<head><title>Sign in</title></head>
<body>
    <form runat="server">
        User name <asp:TextBox ID="UserName" runat="server" />
        Password <asp:TextBox ID="Password" TextMode="Password" runat="server" />
        <asp:Button ID="SignInButton" Text="Sign in" OnClick="SignIn" runat="server" />
        <asp:Label ID="Message" runat="server" />
    </form>
</body>
</html>
