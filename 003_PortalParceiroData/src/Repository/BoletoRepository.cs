/*
 * Reads the boletos of a set of stores issued within a day range from an Oracle view reached
 * through a database link, and maps each row into a Boletos entity. The store ids are joined into
 * an IN list. The issue-date range goes to Pesquisar as a Between search field. The typed
 * BoletoDataTable that Pesquisar fills is then read row by row. Any failure surfaces as a plain
 * Exception carrying the original message.
 */
using PortalParceiro.Business.Contracts;
using PortalParceiro.Business.Entities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using static Utils.Classes.READ;

namespace PortalParceiro.Data.Repository
{
    public class BoletoRepository: IBoletoRepository
    {

        /// <summary>
        /// Returns boletos newest issue first. Only the date part of dataHoraIni and dataHoraFim is
        /// used, so both end days count in full.
        /// </summary>
        public IEnumerable<Boletos> Obter(List<UsuarioLojas> loja, DateTime dataHoraIni, DateTime dataHoraFim)
        {
            try
            {
                string idLojas = null;
                foreach (var item in loja)
                {
                    // Builds a comma list: stores 10, 20 and 30 give "10,20,30". With an empty
                    // list idLojas stays null.
                    idLojas = string.IsNullOrEmpty(idLojas) ? item.IdLoja.ToString() : idLojas + "," + item.IdLoja.ToString();
                }

                using (var dt = new DataSets.DsBoleto.BoletoDataTable())
                {
                    // A single search field: the issue date, truncated to the day so it compares
                    // whole days against the two bounds.
                    var camposPesq = new CamposPesq2(1);
                    camposPesq.ListaCampos[0].NomeCampo = "TRUNC(B.DATA_EMISSAO)";
                    camposPesq.ListaCampos[0].NomeParametro = "dataemissao";
                    camposPesq.ListaCampos[0].TipoCampo = Utils.Classes.READ.DomTipoCampo.Data;
                    camposPesq.ListaCampos[0].TipoPesquisa = DomTipoPesq.Between;
                    camposPesq.ListaCampos[0].ValorPesquisa = dataHoraIni.ToString("dd/MM/yyyy");
                    camposPesq.ListaCampos[0].ValorPesquisaFinal = dataHoraFim.ToString("dd/MM/yyyy");

                    var campos = new StringBuilder();
                    // ValorVenda sums the linked transactions with STATUS_TRANSACAO = 1, and NVL
                    // makes it 0 when none exist. The aliases must match the BoletoDataTable
                    // column names read below.
                    campos.Append("DISTINCT B.ID_BOLETO as IdBoleto, B.NN_BOLETO as NossoNumero, B.NUM_PEDIDO as NumeroPedido, " +
                                  "B.ID_REDE_VENDAS as IdRedeVenda, B.ID_CREDENCIADO as IdCredenciado, B.ID_LOJA as IdLoja, " +
                                    "B.ID_TERMINAL as IdTerminal, " +
                                  "B.DATA_EMISSAO as DataHoraEmissao, B.DATA_VENCIMENTO as DataVencimento, " +
                                  "(SELECT NVL(SUM(V.VALOR_TRANSACAO),0) FROM SNW_CUIABA_VERIFONE.VW_SNW_TRANSACTION@NETSALES V WHERE V.ID_BOLETO = B.ID_BOLETO AND V.STATUS_TRANSACAO = 1) as ValorVenda, " +
                                  "B.VALOR_BOLETO as ValorBoleto, B.VALOR_COMISSAO as ValorComissao, B.SITUACAO_PEDIDO as SituacaoPedido, " +
                                  "B.SITUACAO_BOLETO as SituacaoBoleto, B.STATUS_BOLETO as StatusBoleto, B.VALOR_PAGO as ValorPago, B.DATA_PAGAMENTO as DataPagamento ");
                    var tabelas = new StringBuilder();
                    tabelas.Append("SNW_CUIABA_VERIFONE.VW_SNW_BILLET@NETSALES B ");
                    // With no stores the clause becomes IN (NULL), which matches no rows, so the
                    // result is empty. Rows whose SITUACAO_PEDIDO is 'I' or NULL are left out,
                    // since a NULL never satisfies <>.
                    var where = new StringBuilder();
                    where.Append("B.ID_LOJA IN (" + (idLojas ?? "NULL") + ") AND B.SITUACAO_PEDIDO <> 'I'");
                    Utils.Classes.READ.Pesquisar(dt, tabelas.ToString(), camposPesq, campos.ToString(), "B.DATA_EMISSAO DESC", where.ToString(), ConfigurationManager.ConnectionStrings["ConnectionStringOracleProvider"].ConnectionString);

                    var retorno = new List<Boletos>();
                    foreach(DataSets.DsBoleto.BoletoRow row in dt)
                    {
                        // A null ValorPago becomes 0 and a null DataPagamento stays null.
                        // SituacaoPedidoDesc maps "A" to "Em Aberto", "P" to "Pago", and any other
                        // code, such as "X", to "Não Definida".
                        retorno.Add(new Boletos()
                        {
                            IdBoleto = row.IdBoleto,
                            NossoNumero = row.NossoNumero,
                            NumeroPedido = row.NumeroPedido,
                            IdRedeVenda = row.IdRedeVenda,
                            IdCredenciado = row.IdCredenciado,
                            IdLoja = row.IdLoja,
                            IdTerminal = row.IdTerminal,
                            DataHoraEmissao = row.DataHoraEmissao,
                            DataVencimento = row.DataVencimento,
                            ValorVenda = row.ValorVenda,
                            ValorBoleto = row.ValorBoleto,
                            ValorComissao = row.ValorComissao,
                            ValorPago = row.IsValorPagoNull() ? 0M : row.ValorPago,
                            SituacaoPedido = row.SituacaoPedido,
                            SituacaoPedidoDesc = (row.SituacaoPedido == "A" ? "Em Aberto" : (row.SituacaoPedido == "P" ? "Pago" : "Não Definida")),
                            SituacaoBoleto = row.SituacaoBoleto,
                            StatusBoleto = row.StatusBoleto,
                            DataPagamento = row.IsDataPagamentoNull() ? (DateTime?)null : row.DataPagamento
                        });
                    }
                    return retorno;
                }
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
