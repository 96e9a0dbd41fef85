/*
 * Defines a typed DataSet for sales. VendaDataTable sets the column names and types in its
 * constructor. Its two overrides make the DataTable machinery build VendaRow objects, whose
 * read-only properties unbox each column by name to the type given here. Values are read only
 * through those getters, and unboxing DBNull throws InvalidCastException, so a column that may
 * hold DBNull must first be tested with one of the four Is...Null methods.
 */
using System;
using System.Data;

namespace PortalParceiro.Data.DataSets
{
    /// <summary>
    /// DataSet tipado das vendas, com as colunas do SELECT de VendaRepository.
    /// </summary>
    public class DsVenda : DataSet
    {
        /// <summary>
        /// The name strings here are the ones each VendaRow getter looks up. A getter whose name
        /// matches no column throws ArgumentException when it is read, not when the table is built.
        /// </summary>
        public class VendaDataTable : TypedTableBase<VendaRow>
        {
            public VendaDataTable()
            {
                TableName = "Venda";
                // Each getter unboxes with the exact type given here. Changing a type without
                // changing its getter, for example IdLoja from int to decimal, makes that getter
                // throw InvalidCastException.
                Columns.Add("IdTransacao", typeof(decimal));
                Columns.Add("TipoTransacao", typeof(decimal));
                Columns.Add("DataHoraTransacao", typeof(DateTime));
                Columns.Add("DataHoraConfirmacao", typeof(DateTime));
                Columns.Add("IdRedeVenda", typeof(decimal));
                Columns.Add("IdCredenciado", typeof(decimal));
                Columns.Add("IdLoja", typeof(int));
                Columns.Add("IdTerminal", typeof(decimal));
                Columns.Add("IdSessao", typeof(decimal));
                Columns.Add("IdTipoTerminal", typeof(decimal));
                Columns.Add("IdProduto", typeof(decimal));
                Columns.Add("NumeroCartaoTransporte", typeof(string));
                Columns.Add("ValorTransacao", typeof(decimal));
                Columns.Add("ValorTaxa", typeof(decimal));
                Columns.Add("Status", typeof(decimal));
                Columns.Add("NumeroSAM", typeof(string));
                Columns.Add("IdBoleto", typeof(decimal));
                Columns.Add("NossoNumero", typeof(string));
                Columns.Add("DataEmissao", typeof(DateTime));
                Columns.Add("DataVencimento", typeof(DateTime));
                Columns.Add("ValorComissao", typeof(decimal));
                Columns.Add("ValorBoleto", typeof(decimal));
            }

            protected override Type GetRowType()
            {
                return typeof(VendaRow);
            }

            /// <summary>
            /// Together with GetRowType, this makes NewRow and any loader of the table create
            /// VendaRow objects. Without both overrides the rows would be plain DataRow objects and
            /// could not be read through the typed properties.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new VendaRow(builder);
            }
        }

        public class VendaRow : DataRow
        {
            /// <summary>
            /// Internal, so only this assembly can call it; otherwise rows are built by the table
            /// through NewRowFromBuilder.
            /// </summary>
            internal VendaRow(DataRowBuilder builder) : base(builder)
            {
            }

            public decimal IdTransacao
            {
                get { return (decimal)this["IdTransacao"]; }
            }

            public decimal TipoTransacao
            {
                get { return (decimal)this["TipoTransacao"]; }
            }

            public DateTime DataHoraTransacao
            {
                get { return (DateTime)this["DataHoraTransacao"]; }
            }

            public DateTime DataHoraConfirmacao
            {
                get { return (DateTime)this["DataHoraConfirmacao"]; }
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

            public decimal IdSessao
            {
                get { return (decimal)this["IdSessao"]; }
            }

            public decimal IdTipoTerminal
            {
                get { return (decimal)this["IdTipoTerminal"]; }
            }

            public decimal IdProduto
            {
                get { return (decimal)this["IdProduto"]; }
            }

            /// <summary>
            /// Casting DBNull to string throws as well, so the string getters need the same null
            /// test as the value-type getters.
            /// </summary>
            public string NumeroCartaoTransporte
            {
                get { return (string)this["NumeroCartaoTransporte"]; }
            }

            public decimal ValorTransacao
            {
                get { return (decimal)this["ValorTransacao"]; }
            }

            public decimal ValorTaxa
            {
                get { return (decimal)this["ValorTaxa"]; }
            }

            public decimal Status
            {
                get { return (decimal)this["Status"]; }
            }

            public string NumeroSAM
            {
                get { return (string)this["NumeroSAM"]; }
            }

            public decimal IdBoleto
            {
                get { return (decimal)this["IdBoleto"]; }
            }

            public string NossoNumero
            {
                get { return (string)this["NossoNumero"]; }
            }

            /// <summary>
            /// IsNull reads the current version of the named column. Only these four columns have
            /// such a test, so the remaining getters have no guard against DBNull.
            /// </summary>
            public bool IsDataHoraConfirmacaoNull()
            {
                return IsNull("DataHoraConfirmacao");
            }

            public bool IsValorTaxaNull()
            {
                return IsNull("ValorTaxa");
            }

            public bool IsIdBoletoNull()
            {
                return IsNull("IdBoleto");
            }

            public bool IsNossoNumeroNull()
            {
                return IsNull("NossoNumero");
            }
        }
    }
}
