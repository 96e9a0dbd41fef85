/*
 * Reads portal users and changes a user's data through stored procedures on an Oracle connection.
 * AlterarSenha opens a connection and records an audit entry through
 * SetarParametrosAuditoriaOracle on that same connection. It then opens a transaction, calls
 * SPMNTUSUARIO with every field of the given Usuarios and commits, rolling back on failure. Obter
 * looks users up by id, login and password through Pesquisar and maps each row into a Usuarios.
 * Failures reach callers as a plain Exception with the original message.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.OracleClient;
using System.Text;
using PortalParceiro.Business.Contracts;
using PortalParceiro.Business.Entities;
using PortalParceiro.Data.DataSets;
using static Utils.Classes.READ;

namespace PortalParceiro.Data.Repository
{
    public class UsuarioRepository : IUsuarioRepository
    {
        /// <summary>
        /// The first five arguments describe the acting session and go only to the audit call. The
        /// row written comes wholly from usuario, whose IdUsuario picks the user that is changed.
        /// </summary>
        public void AlterarSenha(int idEmpresa, int idUsuario, string siglaModulo, string estacaoTrabalho, string url, Usuarios usuario)
        {
            // The using block closes the connection on every path, including after a rollback or
            // rethrow.
            using (var cnx = new OracleConnection(ConfigurationManager.ConnectionStrings["ConnectionStringOracleProvider"].ConnectionString))
            {
                // Stays null until BeginTransaction succeeds, so the outer catch can tell whether
                // there is anything to roll back.
                OracleTransaction oracleTransation = null;
                try
                {
                    //Inicia conexao
                    cnx.Open();

                    //Faz Auditoria
                    const int idFuncionalidade = 6; //Alterar Senha
                    // Runs before BeginTransaction, so the audit call is not part of the
                    // transaction that the Rollback below ends. idFuncionalidade 6 is marked as
                    // password change, and "s" is passed as the audit flag.
                    SetarParametrosAuditoriaOracle(idEmpresa.ToString(), idUsuario.ToString(), siglaModulo, estacaoTrabalho, url, "s", cnx, idFuncionalidade);

                    //Abre uma transacao
                    oracleTransation = cnx.BeginTransaction();

                    //Command para executar a procedure de manutencao do usuario
                    var cmd = new OracleCommand();
                    cmd.CommandType = CommandType.StoredProcedure;
                    // vDML below tells the procedure which operation to run.
                    cmd.CommandText = "SPMNTUSUARIO";

                    //Associa a conexao ao command
                    cmd.Connection = cnx;
                    // Enlists the procedure call in the transaction, so Commit and Rollback cover
                    // it.
                    cmd.Transaction = oracleTransation;

                    try
                    {

                        cmd.Parameters.Clear();
                        // Parameters are declared in the procedure's argument order and then
                        // filled by position, so adding or moving one shifts every index used
                        // below. vIDUSUARIO is input-output, and VRETORNO is output only, with
                        // room for 100 characters.
                        cmd.Parameters.Add("vDML", OracleType.Char, 1).Direction = ParameterDirection.Input;
                        cmd.Parameters.Add("vIDUSUARIO", OracleType.Number).Direction = ParameterDirection.InputOutput;
                        cmd.Parameters.Add("vLOGIN", OracleType.VarChar, 30).Direction = ParameterDirection.Input;
                        cmd.Parameters.Add("vNOMECOMPLETO", OracleType.VarChar, 100).Direction = ParameterDirection.Input;
                        cmd.Parameters.Add("vSENHA", OracleType.VarChar, 50).Direction = ParameterDirection.Input;
                        cmd.Parameters.Add("vSITUACAO", OracleType.Number).Direction = ParameterDirection.Input;
                        cmd.Parameters.Add("vALTSENHAPRXLOGIN", OracleType.Number).Direction = ParameterDirection.Input;
                        cmd.Parameters.Add("vTIPOACESSO", OracleType.Number).Direction = ParameterDirection.Input;
                        cmd.Parameters.Add("vCPF", OracleType.VarChar, 14).Direction = ParameterDirection.Input;
                        cmd.Parameters.Add("vEMAIL", OracleType.VarChar, 100).Direction = ParameterDirection.Input;
                        cmd.Parameters.Add("VRETORNO", OracleType.VarChar, 100).Direction = ParameterDirection.Output;

                        //DML
                        cmd.Parameters[0].Value = "A";
                        // Index 0 is vDML, set to "A" just above. Indexes 1 to 9 follow the
                        // declaration order, from vIDUSUARIO to vEMAIL.
                        cmd.Parameters[1].Value = usuario.IdUsuario;
                        cmd.Parameters[2].Value = usuario.Login;
                        cmd.Parameters[3].Value = usuario.NomeCompleto;
                        // The password goes to the procedure exactly as held in usuario.Senha,
                        // unchanged by this method.
                        cmd.Parameters[4].Value = usuario.Senha;
                        cmd.Parameters[5].Value = usuario.Situacao;
                        cmd.Parameters[6].Value = usuario.AltSenhaPrxLogin;
                        cmd.Parameters[7].Value = usuario.TipoAcesso;
                        cmd.Parameters[8].Value = usuario.Cpf;
                        cmd.Parameters[9].Value = usuario.Email;

                        //Executa a Query
                        cmd.ExecuteNonQuery();

                        //Grava banco de dados
                        oracleTransation.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the call or the commit is rethrown with its message, and
                        // the finally block still disposes the command.
                        throw new Exception(ex.Message);
                    }
                    finally
                    {
                        //Libera o recurso de memoria
                        cmd.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // Rolls back only when the transaction was opened. A failure in Open or in the
                    // audit call leaves it null and skips this.
                    oracleTransation?.Rollback();
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// Each argument becomes an equality filter on USUARIO.
        /// </summary>
        public IEnumerable<Usuarios> Obter(int? idUsuario, string login, string senha)
        {
            try
            {
                using (var dt = new DataSets.DsUsuario.USUARIODataTable())
                {
                    var camposPesq = new CamposPesq2(4);
                    camposPesq.ListaCampos[0].NomeCampo = "U.IDUSUARIO";
                    camposPesq.ListaCampos[0].NomeParametro = "idUsuario";
                    camposPesq.ListaCampos[0].TipoCampo = Utils.Classes.READ.DomTipoCampo.Numerico;
                    camposPesq.ListaCampos[0].TipoPesquisa = DomTipoPesq.Igual;
                    // A missing id is passed as a null value rather than a number.
                    camposPesq.ListaCampos[0].ValorPesquisa = idUsuario.HasValue ? idUsuario.Value.ToString() : null;
                    camposPesq.ListaCampos[1].NomeCampo = "U.LOGIN";
                    camposPesq.ListaCampos[1].NomeParametro = "login";
                    camposPesq.ListaCampos[1].TipoCampo = Utils.Classes.READ.DomTipoCampo.Texto;
                    camposPesq.ListaCampos[1].TipoPesquisa = DomTipoPesq.Igual;
                    camposPesq.ListaCampos[1].ValorPesquisa = login;
                    camposPesq.ListaCampos[2].NomeCampo = "U.SENHA";
                    camposPesq.ListaCampos[2].NomeParametro = "senha";
                    camposPesq.ListaCampos[2].TipoCampo = Utils.Classes.READ.DomTipoCampo.Texto;
                    camposPesq.ListaCampos[2].TipoPesquisa = DomTipoPesq.Igual;
                    // The password is matched with Igual against the stored U.SENHA value, as
                    // given.
                    camposPesq.ListaCampos[2].ValorPesquisa = senha;

                    var campos = new StringBuilder();
                    // DISTINCT applies to the whole selected row; the parentheses around
                    // U.IDUSUARIO do not limit it to that column.
                    campos.Append("DISTINCT(U.IDUSUARIO), U.LOGIN, U.NOMECOMPLETO, U.SENHA, U.SITUACAO, " +
                                  "U.ALTSENHAPRXLOGIN, U.TIPOACESSO, U.CPF, U.EMAIL ");
                    var tabelas = new StringBuilder();
                    tabelas.Append("USUARIO U ");
                    // Passes no extra where clause and orders the result by full name.
                    Utils.Classes.READ.Pesquisar(dt, tabelas.ToString(), camposPesq, campos.ToString(), "U.NOMECOMPLETO", null, ConfigurationManager.ConnectionStrings["ConnectionStringOracleProvider"].ConnectionString);

                    var retorno = new List<Usuarios>();
                    foreach (DataSets.DsUsuario.USUARIORow row in dt)
                    {
                        // Every user gets Direitos holding the single value 1, whatever row it
                        // came from.
                        retorno.Add(new Usuarios()
                        {
                            IdUsuario = row.IDUSUARIO,
                            Login = row.LOGIN,
                            NomeCompleto = row.NOMECOMPLETO,
                            Senha = row.SENHA,
                            Situacao = row.SITUACAO,
                            AltSenhaPrxLogin = row.ALTSENHAPRXLOGIN,
                            TipoAcesso = row.TIPOACESSO,
                            Cpf = row.CPF,
                            Email = row.EMAIL,
                            Direitos = new List<short?> { 1 }
                        });
                    }
                    return retorno;
                }
            }
            catch (Exception ex)
            {
                // Callers see a plain Exception with the original message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Runs the Auditar procedure on the caller's connection, opening it when needed, and sets
        /// no transaction on its command. Callers pass the ids as strings and the function id as an
        /// int.
        /// </summary>
        private void SetarParametrosAuditoriaOracle(string idEmpresa, string idUsuario, string siglaModulo, string estacaoTrabalho, string url, string auditar, OracleConnection cnx, int idFuncionalidade)
        {
            //Usa Command para executar a procedure de auditoria
            var cmd = new OracleCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "Auditar";

            //Associa a conexao ao command
            cmd.Connection = cnx;

            // AlterarSenha has already opened the connection, so this only opens it for callers
            // that pass a closed one.
            if (cnx.State != ConnectionState.Open)
                cnx.Open();

            try
            {
                //Parametros
                cmd.Parameters.Clear();
                // Each parameter is created by name, and the value given here is replaced by
                // position in the assignments below. The Add order must therefore match those
                // indexes.
                cmd.Parameters.AddWithValue("vIdEmpresa", OracleType.Char);
                cmd.Parameters.AddWithValue("vIdUsuario", OracleType.Char);
                cmd.Parameters.AddWithValue("vSiglaModulo", OracleType.Char);
                cmd.Parameters.AddWithValue("vEstacaoTrabalho", OracleType.Char);
                cmd.Parameters.AddWithValue("vURL", OracleType.Char);
                cmd.Parameters.AddWithValue("vAuditar", OracleType.Char);
                cmd.Parameters.AddWithValue("vIdFuncionalidade", OracleType.Char);

                cmd.Parameters[0].Value = idEmpresa;
                cmd.Parameters[1].Value = idUsuario;
                cmd.Parameters[2].Value = siglaModulo;
                cmd.Parameters[3].Value = estacaoTrabalho;
                cmd.Parameters[4].Value = url;
                cmd.Parameters[5].Value = auditar;
                // Index 6 receives the int idFuncionalidade, such as 6 from AlterarSenha.
                cmd.Parameters[6].Value = idFuncionalidade;

                //Executa a Query
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Failures are rethrown with their message after the finally block disposes the
                // command. The connection stays open for the caller to manage.
                throw new Exception(ex.Message);
            }
            finally
            {
                //Libera o recurso de memoria
                cmd.Dispose();
            }
        }

    }
}
