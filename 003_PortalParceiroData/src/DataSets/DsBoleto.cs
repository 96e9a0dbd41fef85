/*
 * Typed DataSet for boletos. BoletoDataTable declares the columns, and its overrides make each row
 * it creates a BoletoRow. BoletoRow exposes read-only properties that cast each column to its .NET
 * type. Rows are built only by the table, since the BoletoRow constructor is internal.
 */
using System;
using System.Data;

namespace PortalParceiro.Data.DataSets
{
    /// <summary>
    /// DataSet tipado dos boletos, com as colunas do SELECT de BoletoRepository.
    /// </summary>
    public class DsBoleto : DataSet
    {
        public class BoletoDataTable : TypedTableBase<BoletoRow>
        {
            public BoletoDataTable()
            {
                TableName = "Boleto";
                // These names are the keys the BoletoRow properties read; renaming a column makes
                // its property throw ArgumentException at run time.
                Columns.Add("IdBoleto", typeof(decimal));
                Columns.Add("NossoNumero", typeof(decimal));
                Columns.Add("NumeroPedido", typeof(decimal));
                Columns.Add("IdRedeVenda", typeof(decimal));
                Columns.Add("IdCredenciado", typeof(decimal));
                // IdLoja is int here, so BoletoRow.IdLoja casts to int, not decimal.
                Columns.Add("IdLoja", typeof(int));
                Columns.Add("IdTerminal", typeof(decimal));
                Columns.Add("DataHoraEmissao", typeof(DateTime));
                Columns.Add("DataVencimento", typeof(DateTime));
                Columns.Add("ValorVenda", typeof(decimal));
                Columns.Add("ValorBoleto", typeof(decimal));
                Columns.Add("ValorComissao", typeof(decimal));
                Columns.Add("SituacaoPedido", typeof(string));
                Columns.Add("SituacaoBoleto", typeof(string));
                Columns.Add("StatusBoleto", typeof(decimal));
                Columns.Add("ValorPago", typeof(decimal));
                Columns.Add("DataPagamento", typeof(DateTime));
            }

            /// <summary>
            /// Tells the base table which row class its rows are.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(BoletoRow);
            }

            /// <summary>
            /// Called when the table creates a row, so every row of this table is a BoletoRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new BoletoRow(builder);
            }
        }

        public class BoletoRow : DataRow
        {
            internal BoletoRow(DataRowBuilder builder) : base(builder)
            {
            }

            public decimal IdBoleto
            {
                // Each cast throws InvalidCastException on DBNull; only ValorPago and
                // DataPagamento have an IsNull helper below.
                get { return (decimal)this["IdBoleto"]; }
            }

            public decimal NossoNumero
            {
                get { return (decimal)this["NossoNumero"]; }
            }

            public decimal NumeroPedido
            {
                get { return (decimal)this["NumeroPedido"]; }
            }

            public decimal IdRedeVenda
            {
                get { return (decimal)this["IdRedeVenda"]; }
            }

            public decimal IdCredenciado
            {
                get { return (decimal)this["IdCredenciado"]; }
            }

            public int IdLoja
            {
                get { return (int)this["IdLoja"]; }
            }

            public decimal IdTerminal
            {
                get { return (decimal)this["IdTerminal"]; }
            }

            public DateTime DataHoraEmissao
            {
                get { return (DateTime)this["DataHoraEmissao"]; }
            }

            public DateTime DataVencimento
            {
                get { return (DateTime)this["DataVencimento"]; }
            }

            public decimal ValorVenda
            {
                get { return (decimal)this["ValorVenda"]; }
            }

            public decimal ValorBoleto
            {
                get { return (decimal)this["ValorBoleto"]; }
            }

            public decimal ValorComissao
            {
                get { return (decimal)this["ValorComissao"]; }
            }

            public string SituacaoPedido
            {
                get { return (string)this["SituacaoPedido"]; }
            }

            public string SituacaoBoleto
            {
                get { return (string)this["SituacaoBoleto"]; }
            }

            public decimal StatusBoleto
            {
                get { return (decimal)this["StatusBoleto"]; }
            }

            public decimal ValorPago
            {
                get { return (decimal)this["ValorPago"]; }
            }

            public DateTime DataPagamento
            {
                get { return (DateTime)this["DataPagamento"]; }
            }

            /// <summary>
            /// Check this before reading ValorPago, since a null value makes that property throw.
            /// </summary>
            public bool IsValorPagoNull()
            {
                return IsNull("ValorPago");
            }

            /// <summary>
            /// Check this before reading DataPagamento, since a null value makes that property
            /// throw.
            /// </summary>
            public bool IsDataPagamentoNull()
            {
                return IsNull("DataPagamento");
            }
        }
    }
}
