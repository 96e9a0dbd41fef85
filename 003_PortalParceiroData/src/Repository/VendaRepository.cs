/*
 * Reads sales transactions with status 1 from an Oracle view reached through a database link and
 * maps each row into a Vendas entity. One overload filters by a set of stores and a day range and
 * adds each transaction's boleto number. The other lists the transactions tied to one boleto. Both
 * hand Pesquisar a search-field list, a select list, an order and a where clause; Pesquisar fills
 * a typed VendaDataTable, which is read row by row. Failures surface as a plain Exception with the
 * original message.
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
    public class VendaRepository : IVendaRepository
    {

        /// <summary>
        /// Returns transactions with STATUS_TRANSACAO = 1 for the given stores whose transaction
        /// day falls between the two dates, newest first. The time parts of both dates are dropped.
        /// </summary>
        public IEnumerable<Vendas> Obter(List<UsuarioLojas> loja, DateTime dataHoraIni, DateTime dataHoraFim)
        {
            try
            {
                string idLojas = null;
                foreach (var item in loja)
                {
                    // Same list building as for boletos: stores 5 and 8 give "5,8", and an empty
                    // list leaves idLojas null.
                    idLojas = string.IsNullOrEmpty(idLojas) ? item.IdLoja.ToString() : idLojas + "," + item.IdLoja.ToString();
                }

                using (var dt = new DataSets.DsVenda.VendaDataTable())
                {
                    var camposPesq = new CamposPesq2(2);
                    // TRUNC compares whole days, so a transaction late on the end day is still
                    // inside the range.
                    camposPesq.ListaCampos[0].NomeCampo = "TRUNC(V.DATAHORA_TRANSACAO)";
                    camposPesq.ListaCampos[0].NomeParametro = "dataTransacao";
                    camposPesq.ListaCampos[0].TipoCampo = Utils.Classes.READ.DomTipoCampo.Data;
                    camposPesq.ListaCampos[0].TipoPesquisa = DomTipoPesq.Between;
                    camposPesq.ListaCampos[0].ValorPesquisa = dataHoraIni.ToString("dd/MM/yyyy");
                    camposPesq.ListaCampos[0].ValorPesquisaFinal = dataHoraFim.ToString("dd/MM/yyyy");
                    // Second search field: only status 1 is read, the same status the boleto query
                    // sums as ValorVenda.
                    camposPesq.ListaCampos[1].NomeCampo = "V.STATUS_TRANSACAO";
                    camposPesq.ListaCampos[1].NomeParametro = "status";
                    camposPesq.ListaCampos[1].TipoCampo = Utils.Classes.READ.DomTipoCampo.Numerico;
                    camposPesq.ListaCampos[1].TipoPesquisa = DomTipoPesq.Igual;
                    camposPesq.ListaCampos[1].ValorPesquisa = "1";

                    var campos = new StringBuilder();
                    // The aliases must match the VendaDataTable column names. For transactions
                    // without a boleto, NossoNumero reads 'Não Gerado' and the other boleto
                    // columns are NULL. TO_CHAR makes the boleto number text, so both CASE
                    // branches share a type. Each scalar subquery has to return one value per
                    // boleto; DISTINCT only merges identical rows.
                    campos.Append("V.ID_TRANSACAO as IdTransacao, V.TIPO_TRANSACAO as TipoTransacao, V.DATAHORA_TRANSACAO as DataHoraTransacao, " +
                                  "V.DATAHORA_CONFIRMACAO as DataHoraConfirmacao, V.ID_REDE_VENDAS as IdRedeVenda, V.ID_CREDENCIADO as IdCredenciado, " +
                                  "V.ID_LOJA as IdLoja, V.ID_TERMINAL as IdTerminal, V.ID_SESSAO as IdSessao, V.ID_TIPOTERMINAL as IdTipoTerminal, " +
                                  "V.ID_PRODUTO as IdProduto, V.NUM_CARTOTRANSP as NumeroCartaoTransporte, V.VALOR_TRANSACAO as ValorTransacao, " +
                                  "V.VALOR_TAXA as ValorTaxa, V.STATUS_TRANSACAO as Status, V.NUMERO_SAM as NumeroSAM, V.ID_BOLETO as IdBoleto, " +
                                  "CASE WHEN V.ID_BOLETO IS NULL THEN 'Não Gerado' ELSE " +
                                  "(SELECT DISTINCT TO_CHAR(B.NN_BOLETO) FROM VW_SNW_BILLET@NETSALES B WHERE B.ID_BOLETO = V.ID_BOLETO) " +
                                  "END as NossoNumero, " +
                                  "CASE WHEN V.ID_BOLETO IS NULL THEN NULL ELSE " +
                                  "(SELECT DISTINCT B.DATA_EMISSAO FROM VW_SNW_BILLET@NETSALES B WHERE B.ID_BOLETO = V.ID_BOLETO) " +
                                  "END as DataEmissao, " +
                                  "CASE WHEN V.ID_BOLETO IS NULL THEN NULL ELSE " +
                                  "(SELECT DISTINCT B.DATA_VENCIMENTO FROM VW_SNW_BILLET@NETSALES B WHERE B.ID_BOLETO = V.ID_BOLETO) " +
                                  "END as DataVencimento, " +
                                  "CASE WHEN V.ID_BOLETO IS NULL THEN NULL ELSE " +
                                  "(SELECT DISTINCT B.VALOR_COMISSAO FROM VW_SNW_BILLET@NETSALES B WHERE B.ID_BOLETO = V.ID_BOLETO) " +
                                  "END as ValorComissao, " +
                                  "CASE WHEN V.ID_BOLETO IS NULL THEN NULL ELSE " +
                                  "(SELECT DISTINCT B.VALOR_BOLETO FROM VW_SNW_BILLET@NETSALES B WHERE B.ID_BOLETO = V.ID_BOLETO) " +
                                  "END as ValorBoleto ");
              
                    var tabelas = new StringBuilder();
                    tabelas.Append("SNW_CUIABA_VERIFONE.VW_SNW_TRANSACTION@NETSALES V ");

                    // With no stores this becomes IN (NULL), which matches no rows and gives an
                    // empty result.
                    var where = new StringBuilder();
                    where.Append("V.ID_LOJA IN (" + (idLojas ?? "NULL") + ")");
                    // Sorted by transaction time, newest first.
                    Utils.Classes.READ.Pesquisar(dt, tabelas.ToString(), camposPesq, campos.ToString(), "V.DATAHORA_TRANSACAO DESC", where.ToString(), ConfigurationManager.ConnectionStrings["ConnectionStringOracleProvider"].ConnectionString);

                    var retorno = new List<Vendas>();
                    foreach (DataSets.DsVenda.VendaRow row in dt)
                    {
                        // A null DataHoraConfirmacao or IdBoleto stays null, and a null ValorTaxa
                        // becomes 0. NossoNumero is null only when the subquery found no boleto
                        // row, since a missing boleto id yields 'Não Gerado'.
                        retorno.Add(new Vendas()
                        {
                            IdTransacao = row.IdTransacao,
                            TipoTransacao = row.TipoTransacao,
                            DataHoraTransacao = row.DataHoraTransacao,
                            DataHoraConfirmacao = row.IsDataHoraConfirmacaoNull() ? (DateTime?)null : row.DataHoraConfirmacao,
                            IdRedeVenda = row.IdRedeVenda,
                            IdCredenciado = row.IdCredenciado,
                            IdLoja = row.IdLoja,
                            IdTerminal = row.IdTerminal,
                            IdSessao = row.IdSessao,
                            IdTipoTerminal = row.IdTipoTerminal,
                            IdProduto = row.IdProduto,
                            NumeroCartaoTransporte = row.NumeroCartaoTransporte,
                            ValorTransacao = row.ValorTransacao,
                            ValorTaxa = row.IsValorTaxaNull() ? 0M : row.ValorTaxa,
                            Status = row.Status,
                            NumeroSAM = row.NumeroSAM,
                            IdBoleto = row.IsIdBoletoNull() ? (decimal?)null : row.IdBoleto,
                            NossoNumero = row.IsNossoNumeroNull() ? null : row.NossoNumero
                        });
                    }
                    return retorno;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Lists the status 1 transactions linked to one boleto, newest first, without the boleto
        /// columns.
        /// </summary>
        public IEnumerable<Vendas> Obter(decimal idBoleto)
        {
            try
            {
                using (var dt = new DataSets.DsVenda.VendaDataTable())
                {
                    var camposPesq = new CamposPesq2(1);
                    // The status search field is the only one; the boleto id goes into the where
                    // clause instead.
                    camposPesq.ListaCampos[0].NomeCampo = "V.STATUS_TRANSACAO";
                    camposPesq.ListaCampos[0].NomeParametro = "status";
                    camposPesq.ListaCampos[0].TipoCampo = Utils.Classes.READ.DomTipoCampo.Numerico;
                    camposPesq.ListaCampos[0].TipoPesquisa = DomTipoPesq.Igual;
                    camposPesq.ListaCampos[0].ValorPesquisa = "1";

                    var campos = new StringBuilder();
                    // NULL as NossoNumero keeps a NossoNumero column in the select list for the
                    // same VendaDataTable the other overload fills.
                    campos.Append("V.ID_TRANSACAO as IdTransacao, V.TIPO_TRANSACAO as TipoTransacao, V.DATAHORA_TRANSACAO as DataHoraTransacao, " +
                                  "V.DATAHORA_CONFIRMACAO as DataHoraConfirmacao, V.ID_REDE_VENDAS as IdRedeVenda, V.ID_CREDENCIADO as IdCredenciado, " +
                                  "V.ID_LOJA as IdLoja, V.ID_TERMINAL as IdTerminal, V.ID_SESSAO as IdSessao, V.ID_TIPOTERMINAL as IdTipoTerminal, " +
                                  "V.ID_PRODUTO as IdProduto, V.NUM_CARTOTRANSP as NumeroCartaoTransporte, V.VALOR_TRANSACAO as ValorTransacao, " +
                                  "V.VALOR_TAXA as ValorTaxa, V.STATUS_TRANSACAO as Status, V.NUMERO_SAM as NumeroSAM, V.ID_BOLETO as IdBoleto, " +
                                  "NULL as NossoNumero ");

                    var tabelas = new StringBuilder();
                    tabelas.Append("SNW_CUIABA_VERIFONE.VW_SNW_TRANSACTION@NETSALES V ");

                    // The id is written into the clause as text from decimal.ToString. A boleto
                    // with no transactions gives an empty list.
                    var where = new StringBuilder();
                    where.Append("V.ID_BOLETO = " + idBoleto.ToString());
                    Utils.Classes.READ.Pesquisar(dt, tabelas.ToString(), camposPesq, campos.ToString(), "V.DATAHORA_TRANSACAO DESC", where.ToString(), ConfigurationManager.ConnectionStrings["ConnectionStringOracleProvider"].ConnectionString);

                    var retorno = new List<Vendas>();
                    foreach (DataSets.DsVenda.VendaRow row in dt)
                    {
                        // IdBoleto and NossoNumero are not copied here, so they keep the Vendas
                        // defaults. The other null checks match the overload above.
                        retorno.Add(new Vendas()
                        {
                            IdTransacao = row.IdTransacao,
                            TipoTransacao = row.TipoTransacao,
                            DataHoraTransacao = row.DataHoraTransacao,
                            DataHoraConfirmacao = row.IsDataHoraConfirmacaoNull() ? (DateTime?)null : row.DataHoraConfirmacao,
                            IdRedeVenda = row.IdRedeVenda,
                            IdCredenciado = row.IdCredenciado,
                            IdLoja = row.IdLoja,
                            IdTerminal = row.IdTerminal,
                            IdSessao = row.IdSessao,
                            IdTipoTerminal = row.IdTipoTerminal,
                            IdProduto = row.IdProduto,
                            NumeroCartaoTransporte = row.NumeroCartaoTransporte,
                            ValorTransacao = row.ValorTransacao,
                            ValorTaxa = row.IsValorTaxaNull() ? 0M : row.ValorTaxa,
                            Status = row.Status,
                            NumeroSAM = row.NumeroSAM
                        });
                    }
                    return retorno;
                }
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception with the original message.
                throw new Exception(ex.Message);
            }
        }

    }
}
