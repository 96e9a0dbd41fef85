<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Base.Master" Inherits="PortalParceiro.Login" %>
<asp:Content ContentPlaceHolderID="body" runat="server">
    <dx:ASPxFormLayout ID="FormLayout" runat="server">
        <h1>Portal do Parceiro</h1>
        <p>Usuário: <dx:ASPxLabel ID="lblLogin" runat="server" /><dx:ASPxTextBox ID="txtLogin" runat="server" />
            <asp:LinkButton ID="TrocarLogin" runat="server" Text="trocar login" OnClick="TrocarLogin_Click" /></p>
        <p>Senha: <dx:ASPxButtonEdit ID="txtSenha" runat="server" TextMode="Password" /></p>
        <p><dx:ASPxCheckBox ID="RememberMeCheckBox" runat="server" Text="Lembrar meu login" /></p>
        <div id="GeneralErrorDiv" runat="server" visible="false"></div>
        <p><dx:ASPxButton ID="SignInButton" runat="server" Text="Entrar" OnClick="SignInButton_Click" />
            <asp:LinkButton ID="btnEsqueciSenha" runat="server" Text="Esqueci a senha" OnClick="btnEsqueciSenha_Click" /></p>
    </dx:ASPxFormLayout>
</asp:Content>
