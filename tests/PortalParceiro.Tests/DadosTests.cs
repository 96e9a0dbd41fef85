/*
 * Checks the portal's services and repositories against the test database, resolving them from a
 * Unity container filled by the web assembly's own non-public DependencyConfig.Register, so the
 * wiring exercised is the one the site uses. Each test first seeds rows through Banco with its own
 * ids and store codes, then calls a service and compares both the returned objects and the stored
 * columns. The container is static and built once, and tests keep apart by using distinct ids and
 * store codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.UI.WebControls;
using PortalParceiro.Business.Contracts;
using PortalParceiro.Business.Entities;
using PortalParceiro.Data.DataSets;
using Unity;
using Utils.Classes;
using Utils.Controls;
using Xunit;

namespace PortalParceiro.Tests
{
    /// <summary>
    /// Serviços e repositórios como DependencyConfig os registra, sobre o banco de teste.
    /// </summary>
    public class DadosTests
    {
        /// <summary>
        /// Static, so the container is built once when the class is first used and is shared by
        /// every test.
        /// </summary>
        private static readonly IUnityContainer Container = Registrar();

        private static IUnityContainer Registrar()
        {
            var container = new UnityContainer();
            // Looks the type up by name in the assembly that holds Global_asax and invokes its
            // static non-public Register; if the type is renamed or the method becomes public,
            // GetType or GetMethod returns null and every test fails in the type initializer.
            typeof(PortalParceiro.Web.Global_asax).Assembly.GetType("PortalParceiro.Configuration.DependencyConfig")
                .GetMethod("Register", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { container });
            return container;
        }

        private static T Servico<T>()
        {
            return Container.Resolve<T>();
        }

        /// <summary>
        /// Builds store filters with only IdLoja set, the form the period queries take.
        /// </summary>
        private static List<UsuarioLojas> Lojas(params int[] ids)
        {
            return ids.Select(id => new UsuarioLojas { IdLoja = id }).ToList();
        }

        [Fact]
        public void AutenticarConfereLoginESenha()
        {
            Banco.CriarUsuario(101, "dados101", "certa", 0);

            var usuario = Servico<IUsuarioService>().Autenticar("dados101", Banco.Hash("certa"));

            Assert.Equal(101m, usuario.IdUsuario);
            Assert.Equal("Ana Maria dados101 Souza", usuario.NomeCompleto);
            Assert.Contains((short?)1, usuario.Direitos);
            // A wrong password hash gives null instead of throwing.
            Assert.Null(Servico<IUsuarioService>().Autenticar("dados101", Banco.Hash("errada")));
        }

        [Fact]
        public void LojasDoUsuarioComNomeFantasiaOuNomeDaPessoa()
        {
            Banco.CriarUsuario(102, "dados102", "x", 0, 612, 611);
            // With its trade name cleared, store 612 falls back to the person name "Pessoa 612",
            // while 611 keeps "Loja 611"; the result is expected in store-id order even though the
            // user was linked as 612, 611.
            Banco.Executar("UPDATE pessoajuridica SET nomefantasia = NULL WHERE idpessoa = 612");

            var lojas = Servico<IUsuarioLojaService>().Obter(102m).ToList();

            Assert.Equal(new[] { 611, 612 }, lojas.Select(l => l.IdLoja));
            Assert.Equal(new[] { "Loja 611", "Pessoa 612" }, lojas.Select(l => l.Loja));
        }

        [Fact]
        public void VendasDoPeriodoDasLojasEVendasDeUmBoleto()
        {
            Banco.CriarBoleto(6201, 621, 1, 30m, "A");
            Banco.CriarVenda(62001, 621, 1, 10m, 6201);
            // Of the six sales only 62001 (yesterday, billet 6201) and 62002 (today, no billet)
            // match store 621, the period and status 1: 62003 has status 0, 62004 is five days
            // old, 62005 and 62006 belong to store 622.
            Banco.CriarVenda(62002, 621, 0, 20m, null);
            Banco.CriarVenda(62003, 621, 0, 99m, null, status: 0);
            Banco.CriarVenda(62004, 621, 5, 99m, null);
            Banco.CriarVenda(62005, 622, 0, 99m, null);
            Banco.CriarVenda(62006, 622, 1, 20m, 6201);

            // The period runs from midnight yesterday to 23:00 today, which covers sales stamped
            // at 10:00.
            var vendas = Servico<IVendaService>().Obter(Lojas(621), DateTime.Today.AddDays(-1), DateTime.Today.AddHours(23)).ToList();

            // Newest first: 62002 from today before 62001 from yesterday.
            Assert.Equal(new[] { 62002m, 62001m }, vendas.Select(v => v.IdTransacao));
            // A sale without a billet shows "Não Gerado"; one with a billet shows the billet's
            // second column, 6201000.
            Assert.Equal(new[] { "Não Gerado", "6201000" }, vendas.Select(v => v.NossoNumero));
            Assert.Equal(new decimal?[] { null, 6201m }, vendas.Select(v => v.IdBoleto));
            // Querying by billet ignores store and period, so 62006 of store 622 is included; the
            // test sorts because it does not assert the service's order.
            Assert.Equal(new[] { 62006m, 62001m }, Servico<IVendaService>().Obter(6201m).Select(v => v.IdTransacao).OrderByDescending(v => v));
        }

        [Fact]
        public void BoletosDoPeriodoComVendasSomadasESituacao()
        {
            Banco.CriarBoleto(6301, 631, 0, 30m, "A");
            Banco.CriarBoleto(6302, 632, 1, 40m, "P");
            Banco.CriarBoleto(6303, 631, 0, 50m, "X");
            Banco.CriarBoleto(6304, 631, 0, 60m, "I");
            Banco.CriarBoleto(6305, 631, 9, 70m, "A");
            Banco.CriarVenda(63001, 631, 0, 10m, 6301);
            Banco.CriarVenda(63002, 631, 0, 15m, 6301);
            Banco.CriarVenda(63003, 631, 0, 99m, 6301, status: 0);

            var boletos = Servico<IBoletoService>().Obter(Lojas(631, 632), DateTime.Today.AddDays(-1), DateTime.Today.AddHours(23)).ToList();

            // 6305 is nine days old and falls outside the period, and 6304 with situation "I" is
            // expected to be left out although it is in range.
            Assert.Equal(new[] { 6301m, 6302m, 6303m }, boletos.Select(b => b.IdBoleto).OrderBy(b => b));
            var aberto = boletos.Single(b => b.IdBoleto == 6301m);
            // 25 is 10 + 15 from sales 63001 and 63002; 63003 has status 0, so its 99 is not
            // added.
            Assert.Equal(25m, aberto.ValorVenda);
            Assert.Equal("Em Aberto", aberto.SituacaoPedidoDesc);
            Assert.Equal("Pago", boletos.Single(b => b.IdBoleto == 6302m).SituacaoPedidoDesc);
            // "X" matches no known situation and is shown as "Não Definida".
            Assert.Equal("Não Definida", boletos.Single(b => b.IdBoleto == 6303m).SituacaoPedidoDesc);
            // 6302 is the only billet from yesterday and comes last, so the list is expected
            // newest first.
            Assert.Equal(6302m, boletos.Last().IdBoleto);
        }

        [Fact]
        public void AlterarERecuperarSenhaGravamHashEFlagComAuditoria()
        {
            Banco.CriarUsuario(104, "dados104", "velha", 1);
            // Counts existing audit rows with this url first, so the check below measures only the
            // two added by this test.
            var auditorias = Convert.ToInt64(Banco.Valor("SELECT count(*) FROM auditoria WHERE url = 'teste104'"));

            Servico<IUsuarioService>().AlterarSenha(3, 104, "CA", "maquina", "teste104", "nova", Banco.Hash("nova"));
            // Changing the password stores the new hash and clears the change-on-next-login flag,
            // giving "hash|0".
            Assert.Equal(Banco.Hash("nova") + "|0", Banco.Valor("SELECT senha || '|' || altsenhaprxlogin FROM usuario WHERE idusuario = 104"));

            // Recovery finds the user by login, stores the given hash and sets the flag back to 1,
            // returning the user with the e-mail to write to.
            var usuario = Servico<IUsuarioService>().RecuperarSenha(3, 1, "CA", "maquina", "teste104", "dados104", Banco.Hash("outra"));
            Assert.Equal("dados104@example.com", usuario.Email);
            Assert.Equal(Banco.Hash("outra") + "|1", Banco.Valor("SELECT senha || '|' || altsenhaprxlogin FROM usuario WHERE idusuario = 104"));
            Assert.Equal(auditorias + 2, Convert.ToInt64(Banco.Valor("SELECT count(*) FROM auditoria WHERE url = 'teste104'")));

            // An unknown login throws a plain Exception whose message names the login.
            var erro = Assert.Throws<Exception>(() => Servico<IUsuarioService>().RecuperarSenha(3, 1, "CA", "maquina", "teste104", "ninguem", "x"));
            Assert.Contains("ninguem", erro.Message);
            Assert.Equal(8, Servico<IUsuarioService>().NovaSenha().Length);
        }

        [Fact]
        public void GravarIncluiUsuarioPelaProcedureComOsValoresDosControles()
        {
            // The typed row holds the columns the form does not show; the text boxes supply the
            // login and full name, and IDUSUARIO is marked AutoIncremento so no id is typed.
            var tabela = new DsUsuario.USUARIODataTable();
            var linha = tabela.NewRow();
            linha["SENHA"] = Banco.Hash("gravada");
            linha["SITUACAO"] = 1m;
            linha["ALTSENHAPRXLOGIN"] = 0m;
            linha["TIPOACESSO"] = 1m;
            var formulario = new Panel();
            formulario.Controls.Add(new TextBoxUtils { DataMember = "USUARIO", DataField = "IDUSUARIO", AutoIncremento = true });
            formulario.Controls.Add(new TextBoxUtils { DataMember = "USUARIO", DataField = "LOGIN", Text = "gravado105" });
            formulario.Controls.Add(new TextBoxUtils { DataMember = "USUARIO", DataField = "NOMECOMPLETO", Text = "Gravado Pela Procedure" });
            tabela.Columns["NOMECOMPLETO"].MaxLength = -1; // coluna de texto sem tamanho declarado

            Utilitarios.Gravar(formulario, linha, AcoesPagina.Incluir, Banco.ConnectionString);

            // The generated id is expected to be at least 1000, above the fixed ids the tests
            // seed.
            Assert.Equal("Gravado Pela Procedure", Banco.Valor("SELECT nomecompleto FROM usuario WHERE login = 'gravado105' AND idusuario >= 1000"));

            // A box bound to a column the table lacks makes Gravar throw, naming the field and the
            // box ID.
            formulario.Controls.Add(new TextBoxUtils { ID = "txtErro", DataMember = "USUARIO", DataField = "NAOEXISTE", Text = "x" });
            var erro = Assert.Throws<Exception>(() => { Utilitarios.Gravar(formulario, linha, AcoesPagina.Incluir, Banco.ConnectionString); });
            Assert.Contains("NAOEXISTE indicado no TextBox: txtErro", erro.Message);
        }
    }
}
