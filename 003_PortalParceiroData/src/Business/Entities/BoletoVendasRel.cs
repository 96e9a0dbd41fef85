/*
 * Flat row for the boleto x sales report, putting boleto fields and sale fields side by side for
 * RelBoletoVenda to bind.
 */
using System;

namespace PortalParceiro.Business.Entities
{
    /// <summary>
    /// Linha do relatório de boletos x vendas: uma venda de um boleto.
    /// </summary>
    public class BoletoVendasRel
    {
        public int IdLoja { get; set; }

        public string Loja { get; set; }

        public decimal IdBoleto { get; set; }

        /// <summary>
        /// A number here, while Vendas holds NossoNumero as text.
        /// </summary>
        public decimal NossoNumero { get; set; }

        public DateTime DataHoraEmissao { get; set; }

        public DateTime DataVencimento { get; set; }

        public decimal ValorBoleto { get; set; }

        public decimal ValorComissao { get; set; }

        /// <summary>
        /// Same name as Boletos.ValorVenda; the report's Valor Venda column reads ValorTransacao
        /// instead.
        /// </summary>
        public decimal ValorVenda { get; set; }

        public decimal IdTransacao { get; set; }

        public decimal TipoTransacao { get; set; }

        public DateTime DataHoraTransacao { get; set; }

        /// <summary>
        /// The only nullable field of the row.
        /// </summary>
        public DateTime? DataHoraConfirmacao { get; set; }

        public decimal IdSessao { get; set; }

        public decimal IdTipoTerminal { get; set; }

        public decimal IdProduto { get; set; }

        public string NumeroCartaoTransporte { get; set; }

        public decimal ValorTransacao { get; set; }

        public decimal ValorTaxa { get; set; }

        public decimal Status { get; set; }

        public string NumeroSAM { get; set; }
    }
}
