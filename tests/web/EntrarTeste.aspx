<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Base.Master" Inherits="PortalParceiro.Login" %>
<%-- Test only, never shipped: copied into the tests' copy of the site. It signs in through Login's
     own Logar, then does what SignInButton_Click does after the licence check. --%>
<script runat="server">
    protected void Entrar(object sender, EventArgs e)
    {
        var logar = typeof(PortalParceiro.Login).GetMethod("Logar", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        if (!(bool)logar.Invoke(this, null))
            return;

        if (RememberMeCheckBox.Checked || !txtLogin.Visible)
        {
            var cookie = new HttpCookie("__login", LoginAtual);
            cookie.Expires = DateTime.Now.AddDays(7);
            Response.Cookies.Add(cookie);
        }
        PortalParceiro.Classes.Seguranca.CriarCookieAutenticacao(Page, LoginAtual, 80, "login=" + LoginAtual);
        Response.Redirect(FormsAuthentication.GetRedirectUrl(LoginAtual, false), false);
    }
</script>
<asp:Content ContentPlaceHolderID="body" runat="server">
    <dx:ASPxFormLayout ID="FormLayout" runat="server">
        <dx:ASPxLabel ID="lblLogin" runat="server" /><dx:ASPxTextBox ID="txtLogin" runat="server" />
        <asp:LinkButton ID="TrocarLogin" runat="server" OnClick="TrocarLogin_Click" />
        <dx:ASPxButtonEdit ID="txtSenha" runat="server" TextMode="Password" />
        <dx:ASPxCheckBox ID="RememberMeCheckBox" runat="server" />
        <div id="GeneralErrorDiv" runat="server" visible="false"></div>
        <dx:ASPxButton ID="SignInButton" runat="server" Text="Entrar" OnClick="Entrar" />
        <asp:LinkButton ID="btnEsqueciSenha" runat="server" OnClick="btnEsqueciSenha_Click" />
    </dx:ASPxFormLayout>
</asp:Content>
