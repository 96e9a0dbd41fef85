/*
 * Builds a DevExpress report over a list of Vendas. It sets the display name and data source, a
 * user label and a filter label, and seven cells, each bound by DataMember to a Vendas property.
 */
using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using PortalParceiro.Business.Entities;

namespace PortalParceiro.Relatorios
{
    /// <summary>
    /// Relatório de vendas: título, usuário, filtro e uma linha por venda.
    /// </summary>
    public class RelVenda : XtraReport
    {
        public RelVenda(List<Vendas> vendas, string titulo, string usuario, string filtro)
        {
            DisplayName = titulo;
            DataSource = vendas;
            Labels.Add(new XRLabel { Text = "Usuário: " + usuario });
            Labels.Add(new XRLabel { Text = filtro });

            Cells.Add(new XRTableCell { Text = "Loja", DataMember = "Loja" });
            Cells.Add(new XRTableCell { Text = "Transação", DataMember = "IdTransacao" });
            // Keeps hours and minutes in 24-hour form, e.g. 14:05.
            Cells.Add(new XRTableCell { Text = "Data/Hora", DataMember = "DataHoraTransacao", TextFormatString = "{0:dd/MM/yyyy HH:mm}" });
            // Cartão and Boleto bind string properties, so they get no format string; NossoNumero
            // is text in Vendas, unlike in BoletoVendasRel.
            Cells.Add(new XRTableCell { Text = "Cartão", DataMember = "NumeroCartaoTransporte" });
            Cells.Add(new XRTableCell { Text = "Valor", DataMember = "ValorTransacao", TextFormatString = "{0:N2}" });
            Cells.Add(new XRTableCell { Text = "Taxa", DataMember = "ValorTaxa", TextFormatString = "{0:N2}" });
            Cells.Add(new XRTableCell { Text = "Boleto", DataMember = "NossoNumero" });
        }
    }
}
