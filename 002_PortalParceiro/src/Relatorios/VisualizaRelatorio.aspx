<%@ Page Language="C#" MasterPageFile="~/Web/Library/MasterPages/Consulta.Master" Inherits="PortalParceiro.Relatorios.VisualizaRelatorio" %>
<asp:Content ContentPlaceHolderID="ConsultaToolbar" runat="server">
    <dx:ASPxMenu ID="PageToolbar" runat="server" OnItemClick="PageToolbar_ItemClick">
        <Items>
            <dx:MenuItem Name="Voltar" Text="Voltar" />
        </Items>
    </dx:ASPxMenu>
</asp:Content>
<asp:Content ContentPlaceHolderID="ConsultaContent" runat="server">
    <dx:ASPxFormLayout ID="ASPxFormLayoutCad" runat="server">
        <dx:ASPxWebDocumentViewer ID="DV" runat="server" />
    </dx:ASPxFormLayout>
</asp:Content>
