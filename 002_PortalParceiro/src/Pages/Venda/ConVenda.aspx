<%@ Page Language="C#" MasterPageFile="~/Web/Library/MasterPages/Consulta.Master" Inherits="PortalParceiro.Pages.Venda.ConVenda" %>
<asp:Content ContentPlaceHolderID="ConsultaToolbar" runat="server">
    <dx:ASPxMenu ID="PageToolbar" runat="server" OnItemClick="PageToolbar_ItemClick">
        <Items>
            <dx:MenuItem Name="Atualizar" Text="Atualizar" />
            <dx:MenuItem Name="Imprimir" Text="Imprimir" Visible="false" />
        </Items>
    </dx:ASPxMenu>
</asp:Content>
<asp:Content ContentPlaceHolderID="ConsultaContent" runat="server">
    <dx:ASPxSplitter ID="splitter" runat="server">
        <dx:ASPxFormLayout ID="frmFiltro" runat="server">
            <h1>Consulta de Vendas</h1>
            <p>Data inicial: <dx:ASPxDateEdit ID="txtDataIni" runat="server" OnButtonClick="txtDataIni_ButtonClick" />
               Data final: <dx:ASPxDateEdit ID="txtDataFin" runat="server" OnButtonClick="txtDataFin_ButtonClick" /></p>
            <p>Loja(s): <dx:ASPxGridLookup ID="ddlLoja" runat="server" KeyFieldName="IdLoja" TextFormatString="{1}" OnButtonClick="ddlLoja_ButtonClick">
                <Columns>
                    <dx:GridViewDataColumn FieldName="IdLoja" Caption="Código" />
                    <dx:GridViewDataColumn FieldName="Loja" Caption="Loja" />
                </Columns>
            </dx:ASPxGridLookup></p>
        </dx:ASPxFormLayout>
        <dx:ASPxGridView ID="grdConsulta" runat="server" OnCustomColumnDisplayText="grdConsulta_CustomColumnDisplayText">
            <Columns>
                <dx:GridViewDataColumn FieldName="IdLoja" Caption="Loja" />
                <dx:GridViewDataColumn FieldName="IdTransacao" Caption="Transação" />
                <dx:GridViewDataColumn FieldName="DataHoraTransacao" Caption="Data/Hora" />
                <dx:GridViewDataColumn FieldName="NumeroCartaoTransporte" Caption="Cartão" />
                <dx:GridViewDataColumn FieldName="ValorTransacao" Caption="Valor" />
                <dx:GridViewDataColumn FieldName="ValorTaxa" Caption="Taxa" />
                <dx:GridViewDataColumn FieldName="NossoNumero" Caption="Boleto" />
            </Columns>
        </dx:ASPxGridView>
    </dx:ASPxSplitter>
</asp:Content>
