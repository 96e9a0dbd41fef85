using System.Configuration;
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
            get { return ConfigurationManager.ConnectionStrings["ConnectionStringOracleProvider"].ConnectionString; }
        }

        internal static void Executar(string sql)
        {
            using (var cnx = new NpgsqlConnection(ConnectionString))
            using (var cmd = new NpgsqlCommand(sql, cnx))
            {
                cnx.Open();
                cmd.ExecuteNonQuery();
            }
        }

        internal static object Valor(string sql)
        {
            using (var cnx = new NpgsqlConnection(ConnectionString))
            using (var cmd = new NpgsqlCommand(sql, cnx))
            {
                cnx.Open();
                return cmd.ExecuteScalar();
            }
        }
    }
}
