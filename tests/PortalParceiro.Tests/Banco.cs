/*
 * Gives the tests direct access to the test database: helpers insert a user with its stores, sales
 * and billets as fixed-shape rows, run arbitrary SQL, and read single values back to check what
 * the portal wrote. Every call opens its own connection from the configured connection string, so
 * nothing is shared between calls. Passwords are stored as the output of Hash, the same form the
 * tests pass to the services when logging in.
 */
using System.Configuration;
using System.Globalization;
using System.Text;
using System.Web.Security;
using Npgsql;

namespace PortalParceiro.Tests
{
    /// <summary>
    /// Acesso direto ao banco de teste, para criar as linhas de cada teste e conferir o que foi gravado.
    /// </summary>
    internal static class Banco
    {
        internal static string ConnectionString
        {
            // Read again on every access; if the entry is missing from the test configuration, the
            // indexer returns null and this line throws NullReferenceException.
            get { return ConfigurationManager.ConnectionStrings["ConnectionStringOracleProvider"].ConnectionString; }
        }

        internal static void Executar(string sql)
        {
            // The text may hold several statements separated by semicolons, as CriarUsuario
            // builds, and Npgsql sends them in one command.
            using (var cnx = new NpgsqlConnection(ConnectionString))
            using (var cmd = new NpgsqlCommand(sql, cnx))
            {
                cnx.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Um usuário (senha guardada como o hash MD5 do portal) ligado a uma loja por código.
        /// </summary>
        internal static void CriarUsuario(int id, string login, string senha, int altSenhaPrxLogin, params int[] lojas)
        {
            var sql = new StringBuilder();
            sql.AppendFormat("INSERT INTO usuario VALUES ({0}, '{1}', 'Ana Maria {1} Souza', '{2}', 1, {3}, 1, '12345678901', '{1}@example.com');", id, login, Hash(senha), altSenhaPrxLogin);
            // The person, legal-entity and agent rows of a store can be shared by several users,
            // so ON CONFLICT DO NOTHING lets a later user reuse a store code; only the user-store
            // link is new per user.
            foreach (var loja in lojas)
            {
                sql.AppendFormat("INSERT INTO pessoa VALUES ({0}, 'Pessoa {0}') ON CONFLICT DO NOTHING;", loja);
                sql.AppendFormat("INSERT INTO pessoajuridica VALUES ({0}, 'Loja {0}') ON CONFLICT DO NOTHING;", loja);
                sql.AppendFormat("INSERT INTO posagente VALUES ({0}, {0}) ON CONFLICT DO NOTHING;", loja);
                sql.AppendFormat("INSERT INTO posagentevenda VALUES ({0}, {0}) ON CONFLICT DO NOTHING;", loja);
                sql.AppendFormat("INSERT INTO posagenteusuarioportal VALUES ({0}, {1});", id, loja);
            }
            Executar(sql.ToString());
        }

        /// <summary>
        /// Venda confirmada (status 1) de uma loja, há tantos dias, de um boleto ou de nenhum.
        /// </summary>
        internal static void CriarVenda(int id, int loja, int diasAtras, decimal valor, int? boleto, int status = 1)
        {
            // InvariantCulture keeps the F2 amount with a dot whatever the thread culture is, e.g.
            // 10m becomes 10.00. The sale is stamped at 10:00 on the day diasAtras days before
            // today, and a null billet is written as SQL NULL.
            Executar(string.Format(CultureInfo.InvariantCulture,
                "INSERT INTO snw_cuiaba_verifone.vw_snw_transaction VALUES ({0}, 1, current_date - {2} + time '10:00', NULL, 1, 1, {1}, 1, 1, 1, 1, 'C{0}', {3:F2}, 0.50, {5}, 'SAM', {4})",
                id, loja, diasAtras, valor, boleto.HasValue ? boleto.ToString() : "NULL", status));
        }

        internal static void CriarBoleto(int id, int loja, int diasAtras, decimal valor, string situacaoPedido)
        {
            // The second column is the id followed by "000", so billet 6201 gets 6201000, the
            // number the tests expect to see. It is issued at 08:00 diasAtras days ago, falls due
            // five days from today and carries a fee of 2.50.
            Executar(string.Format(CultureInfo.InvariantCulture,
                "INSERT INTO snw_cuiaba_verifone.vw_snw_billet VALUES ({0}, {0}000, 1, 1, 1, {1}, 1, current_date - {2} + time '08:00', current_date + 5, {3:F2}, 2.50, '{4}', 'Emitido', 1, NULL, NULL)",
                id, loja, diasAtras, valor, situacaoPedido));
        }

        internal static string Hash(string senha)
        {
            // Yields a hex string; the tests compare it as text with the stored password column.
            return FormsAuthentication.HashPasswordForStoringInConfigFile(senha, "MD5");
        }

        internal static object Valor(string sql)
        {
            using (var cnx = new NpgsqlConnection(ConnectionString))
            using (var cmd = new NpgsqlCommand(sql, cnx))
            {
                cnx.Open();
                // Returns the first column of the first row, null when no row comes back, and
                // DBNull for a SQL NULL.
                return cmd.ExecuteScalar();
            }
        }
    }
}
