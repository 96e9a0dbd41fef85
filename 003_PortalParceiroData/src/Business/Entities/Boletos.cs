/*
 * Boleto of one store as the boleto services return it; most fields match the columns of
 * DsBoleto.BoletoDataTable.
 */
using System;

namespace PortalParceiro.Business.Entities
{
    /// <summary>
    /// Boleto de uma loja.
    /// </summary>
    public class Boletos
    {
        public decimal IdBoleto { get; set; }

        public decimal NossoNumero { get; set; }

        public decimal NumeroPedido { get; set; }

        public decimal IdRedeVenda { get; set; }

        public decimal IdCredenciado { get; set; }

        /// <summary>
        /// An int, like UsuarioLojas.IdLoja, while the other ids here are decimal.
        /// </summary>
        public int IdLoja { get; set; }

        public decimal IdTerminal { get; set; }

        public DateTime DataHoraEmissao { get; set; }

        public DateTime DataVencimento { get; set; }

        public decimal ValorVenda { get; set; }

        public decimal ValorBoleto { get; set; }

        public decimal ValorComissao { get; set; }

        public decimal ValorPago { get; set; }

        public string SituacaoPedido { get; set; }

        /// <summary>
        /// Has no column in DsBoleto.BoletoDataTable.
        /// </summary>
        public string SituacaoPedidoDesc { get; set; }

        public string SituacaoBoleto { get; set; }

        public decimal StatusBoleto { get; set; }

        /// <summary>
        /// Nullable, in line with IsDataPagamentoNull on BoletoRow.
        /// </summary>
        public DateTime? DataPagamento { get; set; }
    }
}
