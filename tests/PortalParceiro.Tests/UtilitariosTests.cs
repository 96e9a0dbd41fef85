/*
 * Exercises the Utilitarios and READ helpers without the web site: text formatting and parsing,
 * validating and filling Web Forms controls bound to DataRow columns, client scripts for buttons,
 * building a redirect URL under a made-up HttpContext, and a filtered query on a temporary table.
 * The constructor sets pt-BR for the test thread, so comma decimals and dd/MM/yyyy dates in the
 * expectations depend on it. Linha and Formulario build the CLIENTE row and the Panel of controls
 * that the form tests share.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.UI.WebControls;
using Utils.Classes;
using Utils.Controls;
using Xunit;
using static Utils.Classes.READ;

namespace PortalParceiro.Tests
{
    public class UtilitariosTests
    {
        public UtilitariosTests()
        {
            // xUnit creates a new instance for each test, so every test runs under pt-BR.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
        }

        [Fact]
        public void FormatadoresETextos()
        {
            Assert.Equal("123.456.789-01", Utilitarios.FormataCPFCNPJ("12345678901"));
            Assert.Equal("12.345.678/0001-99", Utilitarios.FormataCPFCNPJ("12345678000199"));
            // A four-digit input is neither CPF nor CNPJ length and throws.
            Assert.Throws<ArgumentException>(() => Utilitarios.FormataCPFCNPJ("1234"));
            Assert.Equal(string.Empty, Utilitarios.FormataCPF("1234567890a"));
            Assert.Equal("(11)99999-8888", Utilitarios.FormataTelefoneCelularConDDD("11999998888"));
            Assert.Equal("1234567", Utilitarios.RemoveMask("123.456-7"));
            // Drops the currency symbol, dots and comma, keeping only the digits.
            Assert.Equal("123456", Utilitarios.RemoveMaskMoeada("R$ 1.234,56"));
            Assert.Equal("acao", Utilitarios.RemoverAcentos("ação"));
            // Truncates toward zero: -2.789 becomes -2.78, not the rounded -2.79.
            Assert.Equal(-2.78m, Utilitarios.Truncar(-2.789m, 2));
            Assert.Equal(new DateTime(2024, 2, 29), Utilitarios.LastDayOfAMonth(new DateTime(2024, 2, 10, 15, 0, 0)));
            // Lines are filled to width 5 with the pad character; "cdefgh" is longer than the
            // width and is cut into "cdefg" and "h".
            Assert.Equal(new[] { "ab   ", "cdefg", "h    " }, Utilitarios.FormataLinhas("ab  cdefgh", 5, ' ').ToArray());
            Assert.Null(Utilitarios.StrToIntNull("x"));
            Assert.Equal(7, Utilitarios.StrToIntDef("x", 7));
            // "a,\r\n b'" loses its comma, line break and apostrophe, leaving "a b" after the
            // prefix.
            Assert.Equal("Ocorreu um erro: a b", Utilitarios.MensagemErro(new Exception("a,\r\n b'")));
        }

        private static DataRow Linha()
        {
            var tabela = new DataTable("CLIENTE");
            // NOME disallows null, so an empty NOME box is reported as required.
            tabela.Columns.Add("NOME", typeof(string)).AllowDBNull = false;
            tabela.Columns.Add("LIMITE", typeof(decimal));
            tabela.Columns.Add("NASCIMENTO", typeof(DateTime));
            var linha = tabela.NewRow();
            linha["NOME"] = "Ana";
            linha["LIMITE"] = 10.5m;
            linha["NASCIMENTO"] = new DateTime(1990, 3, 5);
            return linha;
        }

        private static Panel Formulario(params WebControl[] controles)
        {
            var painel = new Panel();
            foreach (var controle in controles)
                painel.Controls.Add(controle);
            return painel;
        }

        [Fact]
        public void ValidaPreenchimentoApontaObrigatorioNumeroDataEColunaInexistente()
        {
            var nome = new TextBoxUtils { ID = "txtNome", DataMember = "CLIENTE", DataField = "NOME", Label = "Nome" };
            var limite = new TextBoxUtils { ID = "txtLimite", DataMember = "CLIENTE", DataField = "LIMITE", Label = "Limite", Text = "abc" };
            var nascimento = new TextBoxUtils { ID = "txtNasc", DataMember = "CLIENTE", DataField = "NASCIMENTO", Label = "Nascimento", Text = "31/02/1990" };
            var outro = new TextBoxUtils { ID = "txtOutro", DataMember = "CLIENTE", DataField = "NAOEXISTE" };

            // A single call gathers every problem of the form into one message.
            var mensagem = Utilitarios.ValidaPreenchimento(Formulario(nome, limite, nascimento, outro), Linha());

            Assert.Contains("- O campo Nome deve ser preenchido!", mensagem);
            Assert.Contains("- O campo Limite deve ser preenchido com Números!", mensagem);
            Assert.Contains("- Data Inválida no campo Nascimento!", mensagem);
            Assert.Contains("NAOEXISTE indicado no TextBox: txtOutro", mensagem);

            nome.Text = "Ana";
            limite.Text = "10,5";
            nascimento.Text = "05/03/1990";
            // Without a row only the Required flag is checked; each message ends in a literal
            // backslash-n, the form Navegador.Alertas expects inside an alert.
            var semLinha = new TextBoxUtils { Label = "Cidade", Required = true };
            Assert.Equal("- O campo Cidade deve ser preenchido!\\n", Utilitarios.ValidaPreenchimento(Formulario(nome, limite, nascimento, semLinha)));
        }

        [Fact]
        public void PreparaAlteracaoMostraALinhaEPreparaVisualizacaoBloqueia()
        {
            var nome = new TextBoxUtils { DataMember = "CLIENTE", DataField = "NOME" };
            var nascimento = new TextBoxUtils { DataMember = "CLIENTE", DataField = "NASCIMENTO" };
            // DataMember OUTRA does not match the row's table CLIENTE, so this box is left
            // untouched.
            var outraTabela = new TextBoxUtils { DataMember = "OUTRA", DataField = "NOME", Text = "fica" };
            // The drop-down binds through Tabela and Campo; 10.5m formatted under pt-BR is "10,5",
            // which selects the item with that value.
            var lista = new DropDownListUtils { Tabela = "CLIENTE", Campo = "LIMITE" };
            lista.Items.Add(new ListItem("", ""));
            lista.Items.Add(new ListItem("dez e meio", "10,5"));

            Utilitarios.PreparaAlteracao(Formulario(nome, nascimento, outraTabela, lista), Linha());

            Assert.Equal("Ana", nome.Text);
            Assert.Equal("05/03/1990", nascimento.Text);
            Assert.Equal("fica", outraTabela.Text);
            Assert.Equal("10,5", lista.SelectedValue);

            Utilitarios.PreparaVisualizacao(Formulario(nome), Linha());
            // Visualization disables the bound control.
            Assert.False(nome.Enabled);
        }

        [Fact]
        public void MontaListaDropDownComecaPorItemEmBranco()
        {
            var tabela = Linha().Table;
            // The row returned by Linha is detached, since NewRow does not add it, so the table
            // holds only this one added row; with the leading blank item that makes two items.
            tabela.Rows.Add(Linha().ItemArray);

            var itens = Utilitarios.MontaListaDropDown(tabela, "LIMITE", "NOME");

            Assert.Equal(2, itens.Length);
            Assert.Equal(string.Empty, itens[0].Value);
            Assert.Equal("Ana", itens[1].Text);
            Assert.True(Utilitarios.LocalizaremListItem(itens, "10,5"));
        }

        [Fact]
        public void WindowOpenOnClickAbreAJanelaSemPostback()
        {
            var botao = new Button();

            Utilitarios.WindowOpenOnClick(botao, "Relatorio.aspx?id=1");
            // Opens a 700 by 500 window and returns false so the click causes no postback.
            Assert.Equal("window.open('Relatorio.aspx?id=1', '', 'width=700,height=500,status=yes,toolbar=no,scrollbars=no,resizable=yes,menubar=no');return false;;", botao.Attributes["onclick"]);

            Utilitarios.WindowOpenMaximizedOnClick(botao, "Grande.aspx", 1, 1);
            Assert.StartsWith("window.open('Grande.aspx', '', 'width=' + screen.availWidth + ',height=' + screen.availHeight + ',left=0,top=0,", botao.Attributes["onclick"]);
        }

        [Fact]
        public void RedirecionarOutroModuloSemAcaoComecaOsParametrosPorInterrogacao()
        {
            // Com um HttpContext o Mono passa a ler a configuração do site no domínio todo: roda noutro domínio.
            var dominio = AppDomain.CreateDomain("web", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // DoCallBack runs the static method inside the new domain; results come back as
                // strings through SetData and GetData, keyed by the action name.
                dominio.DoCallBack(RedirecionarOutroModulo);
                // With no action the query string begins directly with "?id=7"; Incluir puts
                // acao=2 first.
                Assert.Equal("/Outro.aspx?id=7", dominio.GetData("Nenhuma"));
                Assert.Equal("/Outro.aspx?acao=2&id=7", dominio.GetData("Incluir"));
            }
            finally
            {
                // Unloaded in finally so a failing assertion does not leave the domain loaded.
                AppDomain.Unload(dominio);
            }
        }

        private static void RedirecionarOutroModulo()
        {
            // A minimal request for Pagina.aspx with a discarded response is enough context for
            // the redirect helper.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Pagina.aspx", ""), new HttpResponse(TextWriter.Null));
            foreach (var acao in new[] { AcoesPagina.Nenhuma, AcoesPagina.Incluir })
                AppDomain.CurrentDomain.SetData(acao.ToString(), Utilitarios.RedirecionarOutroModulo("/Outro.aspx", acao, new Hashtable { { "id", 7 } }));
        }

        [Fact]
        public void PesquisarFiltraPorIgualEBetweenEIgnoraCampoVazio()
        {
            // Ids 1 to 3 have name 'a' and id 4 has 'b'; the table is dropped in finally, and a
            // leftover table from a broken run would make CREATE fail.
            Banco.Executar("CREATE TABLE read_teste (id numeric, nome varchar(20), data timestamp);" +
                           "INSERT INTO read_teste VALUES (1, 'a', '2025-03-01 10:00'), (2, 'a', '2025-03-05 23:00'), (3, 'a', '2025-03-06 00:00'), (4, 'b', '2025-03-02 00:00');");
            try
            {
                var campos = new CamposPesq2(3);
                campos.ListaCampos[0].NomeCampo = "nome";
                campos.ListaCampos[0].NomeParametro = "nome";
                campos.ListaCampos[0].TipoCampo = DomTipoCampo.Texto;
                campos.ListaCampos[0].TipoPesquisa = DomTipoPesq.Igual;
                campos.ListaCampos[0].ValorPesquisa = "a";
                campos.ListaCampos[1].NomeCampo = "TRUNC(data)";
                campos.ListaCampos[1].NomeParametro = "data";
                campos.ListaCampos[1].TipoCampo = DomTipoCampo.Data;
                campos.ListaCampos[1].TipoPesquisa = DomTipoPesq.Between;
                // Dates are read as dd/MM/yyyy under pt-BR.
                campos.ListaCampos[1].ValorPesquisa = "01/03/2025";
                campos.ListaCampos[1].ValorPesquisaFinal = "05/03/2025";
                campos.ListaCampos[2].NomeCampo = "id";
                campos.ListaCampos[2].NomeParametro = "id";
                campos.ListaCampos[2].TipoCampo = DomTipoCampo.Numerico;
                // No ValorPesquisa is set for id, so this field adds no filter.
                campos.ListaCampos[2].TipoPesquisa = DomTipoPesq.Igual;

                var tabela = new DataTable();
                // Arguments after the field list are the selected columns, the ordering and an
                // extra condition.
                READ.Pesquisar(tabela, "read_teste", campos, "id, nome", "id DESC", "id <> 99", Banco.ConnectionString);

                // Ids 1 (day 1, 10:00) and 2 (day 5, 23:00) match name and date, 3 falls on day 6
                // and 4 has name 'b'; id DESC gives 2 then 1, read back as decimal.
                Assert.Equal(new object[] { 2m, 1m }, new[] { tabela.Rows[0]["id"], tabela.Rows[1]["id"] });
                Assert.Equal(2, tabela.Rows.Count);
            }
            finally
            {
                Banco.Executar("DROP TABLE read_teste");
            }
        }
    }
}
