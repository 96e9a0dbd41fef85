<%@ Page Language="C#" MasterPageFile="~/Web/Library/MasterPages/Menu.Master" Inherits="PortalParceiro.Default" %>
<asp:Content ContentPlaceHolderID="MenuContent" runat="server">
    <h1>Portal do Parceiro</h1>
    <p>Escolha uma consulta no menu.</p>
</asp:Content>
