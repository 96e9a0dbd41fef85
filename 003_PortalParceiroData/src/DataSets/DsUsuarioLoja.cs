/*
 * Typed DataSet for a user's stores. Its one table holds user id, store id and store name. Its
 * rows are USUARIOLOJARow objects with read-only accessors that cast each column.
 */
using System;
using System.Data;

namespace PortalParceiro.Data.DataSets
{
    /// <summary>
    /// DataSet tipado das lojas de um usuário.
    /// </summary>
    public class DsUsuarioLoja : DataSet
    {
        public class USUARIOLOJADataTable : TypedTableBase<USUARIOLOJARow>
        {
            public USUARIOLOJADataTable()
            {
                TableName = "USUARIOLOJA";
                Columns.Add("IDUSUARIO", typeof(decimal));
                // An int, the same type as UsuarioLojas.IdLoja, while IDUSUARIO is decimal like
                // UsuarioLojas.IdUsuario.
                Columns.Add("IDLOJA", typeof(int));
                Columns.Add("LOJA", typeof(string));
            }

            protected override Type GetRowType()
            {
                return typeof(USUARIOLOJARow);
            }

            /// <summary>
            /// Called when the table creates a row, so every row of this table is a USUARIOLOJARow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new USUARIOLOJARow(builder);
            }
        }

        public class USUARIOLOJARow : DataRow
        {
            internal USUARIOLOJARow(DataRowBuilder builder) : base(builder)
            {
            }

            public decimal IDUSUARIO
            {
                // A DBNull in any of the three columns makes its accessor throw
                // InvalidCastException.
                get { return (decimal)this["IDUSUARIO"]; }
            }

            public int IDLOJA
            {
                get { return (int)this["IDLOJA"]; }
            }

            public string LOJA
            {
                get { return (string)this["LOJA"]; }
            }
        }
    }
}
