<%@ Page Language="C#" MasterPageFile="~/Web/Library/MasterPages/Consulta.Master" Inherits="PortalParceiro.Pages.Boleto.ConBoleto" %>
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
            <h1>Consulta de Boletos</h1>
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
                <dx:GridViewDataColumn FieldName="NossoNumero" Caption="Nosso Número" />
                <dx:GridViewDataColumn FieldName="DataHoraEmissao" Caption="Emissão" />
                <dx:GridViewDataColumn FieldName="DataVencimento" Caption="Vencimento" />
                <dx:GridViewDataColumn FieldName="ValorVenda" Caption="Vendas" />
                <dx:GridViewDataColumn FieldName="ValorBoleto" Caption="Valor" />
                <dx:GridViewDataColumn FieldName="ValorComissao" Caption="Comissão" />
                <dx:GridViewDataColumn FieldName="SituacaoPedidoDesc" Caption="Situação" />
                <dx:GridViewDataColumn FieldName="DataPagamento" Caption="Pagamento" />
            </Columns>
        </dx:ASPxGridView>
    </dx:ASPxSplitter>
</asp:Content>
