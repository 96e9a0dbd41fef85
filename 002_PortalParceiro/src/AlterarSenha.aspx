<%@ Page Language="C#" MasterPageFile="~/Web/Library/MasterPages/Cadastro.Master" Inherits="PortalParceiro.AlterarSenha" %>
<asp:Content ContentPlaceHolderID="CadastroMenuToolbar" runat="server">
    <dx:ASPxMenu ID="menuToolbar" runat="server" OnItemClick="menuToolbar_ItemClick">
        <Items>
            <dx:MenuItem Name="Confirmar" Text="Confirmar" />
            <dx:MenuItem Name="Voltar" Text="Voltar" />
        </Items>
    </dx:ASPxMenu>
</asp:Content>
<asp:Content ContentPlaceHolderID="CadastroContent" runat="server">
    <dx:ASPxFormLayout ID="frmCadastro" runat="server">
        <h1>Alterar Senha</h1>
        <p>Nova senha: <dx:ASPxButtonEdit ID="txtSenha" runat="server" TextMode="Password" /></p>
        <p>Confirmar: <dx:ASPxButtonEdit ID="txtConfirmar" runat="server" TextMode="Password" /></p>
        <dx:ASPxLabel ID="lbMessagePassword" runat="server" />
    </dx:ASPxFormLayout>
</asp:Content>
