/*
 * Builds a DevExpress report whose data source is a list of BoletoVendasRel, one item per sale of
 * a boleto. The constructor sets the display name and the data source. It adds one label for the
 * user and one for the filter text. It then adds one table cell per column, each bound by
 * DataMember to a BoletoVendasRel property.
 */
using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using PortalParceiro.Business.Entities;

namespace PortalParceiro.Relatorios
{
    /// <summary>
    /// Relatório de boletos x vendas: título, usuário, filtro e uma linha por venda de cada boleto.
    /// </summary>
    public class RelBoletoVenda : XtraReport
    {
        public RelBoletoVenda(List<BoletoVendasRel> boletosVendas, string titulo, string usuario, string filtro)
        {
            DisplayName = titulo;
            // Each DataMember below has to match a property name of BoletoVendasRel for its cell
            // to find a value.
            DataSource = boletosVendas;
            Labels.Add(new XRLabel { Text = "Usuário: " + usuario });
            Labels.Add(new XRLabel { Text = filtro });

            Cells.Add(new XRTableCell { Text = "Loja", DataMember = "Loja" });
            Cells.Add(new XRTableCell { Text = "Nosso Número", DataMember = "NossoNumero" });
            // dd/MM/yyyy drops the time. N2 shows two decimals with the current culture's
            // separators, e.g. 1234.5 as 1,234.50 or 1.234,50.
            Cells.Add(new XRTableCell { Text = "Emissão", DataMember = "DataHoraEmissao", TextFormatString = "{0:dd/MM/yyyy}" });
            Cells.Add(new XRTableCell { Text = "Vencimento", DataMember = "DataVencimento", TextFormatString = "{0:dd/MM/yyyy}" });
            Cells.Add(new XRTableCell { Text = "Valor Boleto", DataMember = "ValorBoleto", TextFormatString = "{0:N2}" });
            Cells.Add(new XRTableCell { Text = "Comissão", DataMember = "ValorComissao", TextFormatString = "{0:N2}" });
            Cells.Add(new XRTableCell { Text = "Transação", DataMember = "IdTransacao" });
            Cells.Add(new XRTableCell { Text = "Data/Hora", DataMember = "DataHoraTransacao", TextFormatString = "{0:dd/MM/yyyy HH:mm}" });
            // The Valor Venda column reads ValorTransacao, the value of the sale itself.
            Cells.Add(new XRTableCell { Text = "Valor Venda", DataMember = "ValorTransacao", TextFormatString = "{0:N2}" });
        }
    }
}
