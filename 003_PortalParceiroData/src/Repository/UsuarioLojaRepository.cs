/*
 * Lists the stores linked to one portal user by joining the user, agent, agent-sales, person and
 * legal-person tables. The user id is the only search field passed to Pesquisar. Each row becomes
 * a UsuarioLojas whose IdLoja is the store code that the boleto and sales queries put in their IN
 * lists.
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
    public class UsuarioLojaRepository : IUsuarioLojaRepository
    {
        public IEnumerable<UsuarioLojas> Obter(decimal idUsuario)
        {
            try
            {
                using (var dt = new DataSets.DsUsuarioLoja.USUARIOLOJADataTable())
                {
                    var camposPesq = new CamposPesq2(1);
                    camposPesq.ListaCampos[0].NomeCampo = "PAUP.IDUSUARIO";
                    camposPesq.ListaCampos[0].NomeParametro = "idUsuario";
                    camposPesq.ListaCampos[0].TipoCampo = Utils.Classes.READ.DomTipoCampo.Numerico;
                    camposPesq.ListaCampos[0].TipoPesquisa = DomTipoPesq.Igual;
                    camposPesq.ListaCampos[0].ValorPesquisa = idUsuario.ToString();

                    var campos = new StringBuilder();
                    // CODINTLOJA is returned as IDLOJA. The display name is NOMEFANTASIA, falling
                    // back to NOMEPESSOA when there is no fantasy name or no legal-person row.
                    campos.Append("PAUP.IDUSUARIO, PAV.CODINTLOJA AS IDLOJA, NVL(PJ.NOMEFANTASIA,P.NOMEPESSOA) AS LOJA ");
                    var tabelas = new StringBuilder();
                    tabelas.Append("POSAGENTEUSUARIOPORTAL PAUP ");
                    tabelas.Append("INNER JOIN POSAGENTEVENDA PAV ON PAUP.IDAGENTE = PAV.IDAGENTE ");
                    tabelas.Append("INNER JOIN POSAGENTE PA ON PAV.IDAGENTE = PA.IDAGENTE ");
                    tabelas.Append("INNER JOIN PESSOA P ON PA.IDPESSOA = P.IDPESSOA ");
                    // The LEFT JOIN keeps agents whose person has no PESSOAJURIDICA row. The inner
                    // joins drop user links without a matching agent or person.
                    tabelas.Append("LEFT JOIN PESSOAJURIDICA PJ ON P.IDPESSOA = PJ.IDPESSOA ");
                    // There is no extra where clause, so the user id field is the only filter.
                    // Rows come ordered by user, then by store code.
                    Utils.Classes.READ.Pesquisar(dt, tabelas.ToString(), camposPesq, campos.ToString(), "PAUP.IDUSUARIO, PAV.CODINTLOJA", null, ConfigurationManager.ConnectionStrings["ConnectionStringOracleProvider"].ConnectionString);

                    var retorno = new List<UsuarioLojas>();
                    foreach (DataSets.DsUsuarioLoja.USUARIOLOJARow row in dt)
                    {
                        retorno.Add(new UsuarioLojas()
                        {
                            IdUsuario = row.IDUSUARIO,
                            IdLoja = row.IDLOJA,
                            Loja = row.LOJA
                        });
                    }
                    return retorno;
                }
            }
            catch (Exception ex)
            {
                // Errors surface as a plain Exception with the same message.
                throw new Exception(ex.Message);
            }
        }
    }
}
