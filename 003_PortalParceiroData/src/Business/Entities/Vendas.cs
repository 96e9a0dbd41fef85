/*
 * One sale of a store, as IVendaRepository returns it and RelVenda shows it.
 */
using System;

namespace PortalParceiro.Business.Entities
{
    /// <summary>
    /// Venda (transação) de uma loja.
    /// </summary>
    public class Vendas
    {
        public decimal IdTransacao { get; set; }

        public decimal TipoTransacao { get; set; }

        public DateTime DataHoraTransacao { get; set; }

        /// <summary>
        /// Nullable, unlike DataHoraTransacao.
        /// </summary>
        public DateTime? DataHoraConfirmacao { get; set; }

        public decimal IdRedeVenda { get; set; }

        public decimal IdCredenciado { get; set; }

        public int IdLoja { get; set; }

        public string Loja { get; set; }

        public decimal IdTerminal { get; set; }

        public decimal IdSessao { get; set; }

        public decimal IdTipoTerminal { get; set; }

        public decimal IdProduto { get; set; }

        public string NumeroCartaoTransporte { get; set; }

        public decimal ValorTransacao { get; set; }

        public decimal ValorTaxa { get; set; }

        public decimal Status { get; set; }

        public string NumeroSAM { get; set; }

        /// <summary>
        /// Nullable, so a sale can exist without a boleto; Obter(idBoleto) lists the sales of one
        /// boleto.
        /// </summary>
        public decimal? IdBoleto { get; set; }

        /// <summary>
        /// Text, unlike the decimal NossoNumero of Boletos.
        /// </summary>
        public string NossoNumero { get; set; }
    }
}
