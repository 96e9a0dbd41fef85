// Stand-in for System.Data.OracleClient. No Oracle server or client can be had here, so each
// call hands on to PostgreSQL through Npgsql: command text keeps its :name binds, a database link
// written after a table (@NETSALES) names this same database, and a stored procedure runs as
// SELECT * FROM name(...) whose row fills the Output and InputOutput parameters. Values go as
// untyped text, so PostgreSQL converts them to the column or argument type as Oracle does.
// Only the members that the portal calls.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace System.Data.OracleClient
{
  public enum OracleType
  {
    Blob,
    Char,
    Number,
    VarChar
  }

  public sealed class OracleConnection : IDisposable
  {
    internal readonly NpgsqlConnection Conexao;

    public OracleConnection(string connectionString)
    {
      Conexao = new NpgsqlConnection(connectionString);
    }

    public ConnectionState State
    {
      get { return Conexao.State; }
    }

    public void Open()
    {
      Conexao.Open();
    }

    public void Close()
    {
      Conexao.Close();
    }

    public OracleTransaction BeginTransaction()
    {
      return new OracleTransaction(Conexao.BeginTransaction());
    }

    public void Dispose()
    {
      Conexao.Dispose();
    }
  }

  public sealed class OracleTransaction
  {
    internal readonly NpgsqlTransaction Transacao;

    internal OracleTransaction(NpgsqlTransaction transacao)
    {
      Transacao = transacao;
    }

    public void Commit()
    {
      Transacao.Commit();
    }

    public void Rollback()
    {
      Transacao.Rollback();
    }
  }

  public sealed class OracleParameter
  {
    /// <summary>
    /// This stub drops the OracleType, and the Add overload with a size drops the size too.
    /// System.Data.OracleClient uses both to type and size the parameter.
    /// </summary>
    public OracleParameter(string parameterName, OracleType oracleType)
    {
      ParameterName = parameterName;
    }

    public OracleParameter(string parameterName, object value)
    {
      ParameterName = parameterName;
      Value = value;
    }

    public string ParameterName { get; set; }

    public object Value { get; set; }

    public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
  }

  public sealed class OracleParameterCollection
  {
    private readonly List<OracleParameter> lista = new List<OracleParameter>();

    public int Count
    {
      get { return lista.Count; }
    }

    public OracleParameter this[int index]
    {
      get { return lista[index]; }
    }

    public OracleParameter this[string parameterName]
    {
      // Here a missing name throws InvalidOperationException from First, whereas
      // System.Data.OracleClient throws IndexOutOfRangeException.
      get { return lista.First(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase)); }
    }

    public OracleParameter Add(OracleParameter value)
    {
      lista.Add(value);
      return value;
    }

    public OracleParameter Add(string parameterName, OracleType dataType)
    {
      return Add(new OracleParameter(parameterName, dataType));
    }

    public OracleParameter Add(string parameterName, OracleType dataType, int size)
    {
      return Add(new OracleParameter(parameterName, dataType));
    }

    public OracleParameter AddWithValue(string parameterName, object value)
    {
      return Add(new OracleParameter(parameterName, value));
    }

    public void Clear()
    {
      lista.Clear();
    }

    internal IEnumerable<OracleParameter> Itens
    {
      get { return lista; }
    }
  }

  public sealed class OracleCommand : IDisposable
  {
    private static readonly Regex LinkBanco = new Regex(@"(?<=[\w""])@\w+");

    public OracleCommand()
    {
      CommandType = CommandType.Text;
      Parameters = new OracleParameterCollection();
    }

    public string CommandText { get; set; }

    public CommandType CommandType { get; set; }

    public OracleConnection Connection { get; set; }

    public OracleTransaction Transaction { get; set; }

    public OracleParameterCollection Parameters { get; private set; }

    public int ExecuteNonQuery()
    {
      using (var cmd = Criar())
      {
        if (CommandType != CommandType.StoredProcedure)
          return cmd.ExecuteNonQuery();

        using (var leitor = cmd.ExecuteReader())
        {
          if (leitor.Read())
          {
            foreach (var parametro in Parameters.Itens.Where(p => p.Direction != ParameterDirection.Input))
            {
              int coluna = Enumerable.Range(0, leitor.FieldCount).First(i => string.Equals(leitor.GetName(i), parametro.ParameterName, StringComparison.OrdinalIgnoreCase));
              parametro.Value = leitor.GetValue(coluna);
            }
          }
          return -1;
        }
      }
    }

    public IDataReader ExecuteReader()
    {
      return Criar().ExecuteReader();
    }

    public void Dispose()
    {
    }

    private NpgsqlCommand Criar()
    {
      var cmd = new NpgsqlCommand();
      cmd.Connection = Connection.Conexao;
      cmd.Transaction = Transaction?.Transacao;

      if (CommandType == CommandType.StoredProcedure)
      {
        var argumentos = new List<string>();
        foreach (var parametro in Parameters.Itens.Where(p => p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput))
        {
          // Arguments are passed by position, in the order they were added, and their names are
          // dropped, while System.Data.OracleClient binds procedure parameters by name.
          string nome = "p" + argumentos.Count;
          argumentos.Add(":" + nome);
          cmd.Parameters.Add(Converter(nome, parametro.Value));
        }
        cmd.CommandText = "SELECT * FROM " + CommandText + "(" + string.Join(", ", argumentos) + ")";
      }
      else
      {
        cmd.CommandText = LinkBanco.Replace(CommandText, string.Empty);
        foreach (var parametro in Parameters.Itens)
          cmd.Parameters.Add(Converter(parametro.ParameterName.TrimStart(':'), parametro.Value));
      }

      return cmd;
    }

    private static NpgsqlParameter Converter(string nome, object valor)
    {
      if (valor is byte[])
        return new NpgsqlParameter(nome, NpgsqlDbType.Bytea) { Value = valor };

      var parametro = new NpgsqlParameter(nome, NpgsqlDbType.Unknown);
      if (valor == null || valor == DBNull.Value)
        parametro.Value = DBNull.Value;
      else if (valor is DateTime)
        parametro.Value = ((DateTime)valor).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
      else
        parametro.Value = Convert.ToString(valor, CultureInfo.InvariantCulture);
      return parametro;
    }
  }
}
