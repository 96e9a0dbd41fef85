/*
 * Typed DataSet for user rows. USUARIODataTable declares nine columns, with length limits on the
 * text ones. Its overrides make each created row a USUARIORow, whose read-only accessors cast each
 * column to its .NET type.
 */
using System;
using System.Data;

namespace PortalParceiro.Data.DataSets
{
    /// <summary>
    /// DataSet tipado da tabela USUARIO; a ordem das colunas é a dos parâmetros de spMntUSUARIO.
    /// </summary>
    public class DsUsuario : DataSet
    {
        public class USUARIODataTable : TypedTableBase<USUARIORow>
        {
            public USUARIODataTable()
            {
                TableName = "USUARIO";
                Columns.Add("IDUSUARIO", typeof(decimal));
                // MaxLength makes the table reject longer strings with an exception; e.g. a
                // 31-character login is refused.
                Columns.Add("LOGIN", typeof(string)).MaxLength = 30;
                Columns.Add("NOMECOMPLETO", typeof(string)).MaxLength = 100;
                Columns.Add("SENHA", typeof(string)).MaxLength = 50;
                Columns.Add("SITUACAO", typeof(decimal));
                Columns.Add("ALTSENHAPRXLOGIN", typeof(decimal));
                Columns.Add("TIPOACESSO", typeof(decimal));
                // 14 fits a CPF written with its separators: 11 digits plus two dots and a dash.
                Columns.Add("CPF", typeof(string)).MaxLength = 14;
                Columns.Add("EMAIL", typeof(string)).MaxLength = 100;
            }

            protected override Type GetRowType()
            {
                return typeof(USUARIORow);
            }

            /// <summary>
            /// Called when the table creates a row, so every row of this table is a USUARIORow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new USUARIORow(builder);
            }
        }

        public class USUARIORow : DataRow
        {
            internal USUARIORow(DataRowBuilder builder) : base(builder)
            {
            }

            public decimal IDUSUARIO
            {
                // Casts throw InvalidCastException on DBNull, and this row has no IsNull helpers,
                // so a nullable column has to be checked with IsNull before it is read.
                get { return (decimal)this["IDUSUARIO"]; }
            }

            public string LOGIN
            {
                get { return (string)this["LOGIN"]; }
            }

            public string NOMECOMPLETO
            {
                get { return (string)this["NOMECOMPLETO"]; }
            }

            public string SENHA
            {
                get { return (string)this["SENHA"]; }
            }

            public decimal SITUACAO
            {
                get { return (decimal)this["SITUACAO"]; }
            }

            public decimal ALTSENHAPRXLOGIN
            {
                get { return (decimal)this["ALTSENHAPRXLOGIN"]; }
            }

            public decimal TIPOACESSO
            {
                get { return (decimal)this["TIPOACESSO"]; }
            }

            public string CPF
            {
                get { return (string)this["CPF"]; }
            }

            public string EMAIL
            {
                get { return (string)this["EMAIL"]; }
            }
        }
    }
}
