/*
 * Runs a parameterised Oracle SELECT into a DataTable. Callers size a CamposPesq2 and fill each
 * CampoPesq with a column, a bind name, a type, a search kind and values. Pesquisar turns each
 * filled field into a bind condition and joins them with AND. It then adds the free where and the
 * ORDER BY, and loads the rows.
 */
using System.Data;
using System.Data.OracleClient;
using System.Text;

namespace Utils.Classes
{
  /// <summary>
  /// Leitura: monta um SELECT com uma bind por campo de pesquisa preenchido e carrega o DataTable.
  /// </summary>
  public static class READ
  {
    public enum DomTipoCampo
    {
      Texto,
      Numerico,
      Data
    }

    public enum DomTipoPesq
    {
      Igual,
      Between
    }

    public class CampoPesq
    {
      public string NomeCampo { get; set; }

      public string NomeParametro { get; set; }

      public DomTipoCampo TipoCampo { get; set; }

      public DomTipoPesq TipoPesquisa { get; set; }

      public string ValorPesquisa { get; set; }

      public string ValorPesquisaFinal { get; set; }
    }

    public class CamposPesq2
    {
      public CampoPesq[] ListaCampos { get; private set; }

      /// <summary>
      /// Every slot gets a new CampoPesq, so callers can set properties without null checks; a slot
      /// left unfilled adds no condition.
      /// </summary>
      public CamposPesq2(int quantidade)
      {
        ListaCampos = new CampoPesq[quantidade];
        for (int i = 0; i < quantidade; i++)
          ListaCampos[i] = new CampoPesq();
      }
    }

    /// <summary>
    /// SELECT colunas FROM tabelas, com um filtro por campo que tem valor (um campo vazio não é
    /// condição), mais o where dado, ORDER BY ordem. Datas vêm em dd/MM/yyyy.
    /// </summary>
    public static void Pesquisar(DataTable dt, string tabelas, CamposPesq2 camposPesq, string colunas, string ordem, string where, string connectionString)
    {
      using (OracleConnection cnx = new OracleConnection(connectionString))
      using (OracleCommand cmd = new OracleCommand())
      {
        StringBuilder sql = new StringBuilder("SELECT " + colunas + " FROM " + tabelas);
        // Starts as WHERE and becomes AND after the first condition, so the extra where clause
        // also gets the right joining word.
        string ligacao = " WHERE ";

        foreach (CampoPesq campo in camposPesq.ListaCampos)
        {
          // A Between field whose start value is empty is skipped as well, even if
          // ValorPesquisaFinal is set.
          if (string.IsNullOrEmpty(campo.ValorPesquisa))
            continue;

          sql.Append(ligacao + campo.NomeCampo);
          if (campo.TipoPesquisa == DomTipoPesq.Between)
          {
            // The end bind is the name plus Final; e.g. NomeCampo VALOR, NomeParametro pV,
            // numeric, gives VALOR BETWEEN :pV AND :pVFinal.
            sql.Append(" BETWEEN " + Bind(campo, campo.NomeParametro) + " AND " + Bind(campo, campo.NomeParametro + "Final"));
            // Values are bound as strings; only Data fields get converted in the SQL, through
            // TO_DATE.
            cmd.Parameters.AddWithValue(campo.NomeParametro, campo.ValorPesquisa);
            cmd.Parameters.AddWithValue(campo.NomeParametro + "Final", campo.ValorPesquisaFinal);
          }
          else
          {
            sql.Append(" = " + Bind(campo, campo.NomeParametro));
            cmd.Parameters.AddWithValue(campo.NomeParametro, campo.ValorPesquisa);
          }
          ligacao = " AND ";
        }

        if (!string.IsNullOrEmpty(where))
          sql.Append(ligacao + "(" + where + ")");

        if (!string.IsNullOrEmpty(ordem))
          sql.Append(" ORDER BY " + ordem);

        cmd.CommandText = sql.ToString();
        cmd.Connection = cnx;
        cnx.Open();

        // Load fills dt from the reader without clearing the rows it already holds.
        using (IDataReader leitor = cmd.ExecuteReader())
          dt.Load(leitor);
      }
    }

    private static string Bind(CampoPesq campo, string nome)
    {
      // Texto and Numerico fields bind the raw value; only Data gets the TO_DATE wrapper.
      if (campo.TipoCampo == DomTipoCampo.Data)
        return "TO_DATE(:" + nome + ",'DD/MM/YYYY')";

      return ":" + nome;
    }
  }
}
