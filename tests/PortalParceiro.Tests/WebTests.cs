/*
 * Runs end to end against the portal at Navegador.Portal, logging in, posting Web Forms postbacks
 * and reading alerts, tables and redirects from the HTML. DadosWeb seeds user web201 with stores
 * 711 and 712 once for the class through IClassFixture, and tests needing their own user create
 * one with a distinct id. Two tests reach outside HTTP: one rewrites the web.config of the site
 * folder named by PORTAL_SITE and waits for the reload, another listens on the SMTP port for the
 * recovery e-mail. Dates are compared as dd/MM/yyyy and amounts with comma decimals, as the site
 * renders them.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace PortalParceiro.Tests
{
    /// <summary>
    /// Usuário web201 com as lojas 711 e 712, seus boletos e vendas de hoje e de ontem.
    /// </summary>
    public class DadosWeb
    {
        /// <summary>
        /// xUnit builds this fixture once before the first WebTests test and shares it, so the
        /// inserts run only once per run.
        /// </summary>
        public DadosWeb()
        {
            Banco.CriarUsuario(201, "web201", "senha201", 0, 711, 712);
            // Billet 7101 from yesterday covers sales 71001 and 71002 (60 + 40 = 100), 71003 has
            // no billet, and billet 7201 from today covers 72001.
            Banco.CriarBoleto(7101, 711, 1, 100m, "A");
            Banco.CriarBoleto(7201, 712, 0, 40m, "P");
            Banco.CriarVenda(71001, 711, 1, 60m, 7101);
            Banco.CriarVenda(71002, 711, 1, 40m, 7101);
            Banco.CriarVenda(71003, 711, 0, 25m, null);
            Banco.CriarVenda(72001, 712, 0, 40m, 7201);
        }
    }

    public class WebTests : IClassFixture<DadosWeb>
    {
        private static readonly string Ontem = DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy");

        [Fact]
        public void EntrarAlertaQueALicencaExpirou()
        {
            // Posting straight to /Login, not the test sign-in page, is expected to show the
            // license alert and grant no access: /Home still redirects.
            var navegador = new Navegador().Get("/Login")
                .Postback(null, "", "txtLogin", "web201", "txtSenha", "senha201", "SignInButton", "Entrar");

            Assert.Equal("ATENÇÃO: A LICENÇA DE USO DO SISTEMA EXPIROU, CONTATE O FORNECEDOR PARA A SUA RENOVAÇÃO.", navegador.Alertas.Single());
            Assert.Equal(HttpStatusCode.Found, navegador.Get("/Home").Status);
        }

        [Fact]
        public void EntrarChegaAHomeComONomeESenhaErradaAlerta()
        {
            var navegador = Navegador.Entrar("web201", "senha201");
            Assert.Equal(HttpStatusCode.Found, navegador.Status);
            // The Home page shows "Ana Souza", the first and last words of the stored "Ana Maria
            // web201 Souza".
            Assert.Contains(">Ana Souza</span>", navegador.Get("/Home").Html);

            Assert.Equal("Usuário ou senha inválida!", Navegador.Entrar("web201", "errada").Alertas.Single());
        }

        [Fact]
        public void TrocarLoginEsqueceOLoginLembrado()
        {
            // With the login remembered, the page shows it as text and has no txtLogin field, so
            // Nome finds nothing.
            var navegador = Navegador.Entrar("web201", "senha201", lembrar: true).Get("/Login");
            Assert.Contains(">web201</span>", navegador.Html);
            Assert.Equal(string.Empty, navegador.Nome("txtLogin"));

            // TrocarLogin brings the field back and removes the __login cookie.
            navegador.Postback("TrocarLogin", "");

            Assert.NotEqual(string.Empty, navegador.Nome("txtLogin"));
            Assert.Null(navegador.Cookies.GetCookies(Navegador.Portal)["__login"]);
        }

        [Fact]
        public void EsqueciASenhaEnviaANovaSenhaPorEmail()
        {
            Banco.CriarUsuario(202, "web202", "antiga", 0, 711);
            var navegador = new Navegador().Get("/Login");
            Assert.Equal("Informe o seu usuário!", navegador.Postback("btnEsqueciSenha", "").Alertas.Single());

            // The listener starts before the postback so the site's SMTP connection finds the port
            // open; the task ends when the client sends QUIT.
            var email = ReceberEmail();
            navegador.Postback("btnEsqueciSenha", "", "txtLogin", "web202");

            Assert.Equal("A nova senha foi enviada para o email cadastrado do usuário.", navegador.Alertas.Single());
            // Result waits for the message; the new password is parsed from the body and its hash
            // must be stored with the flag set to 1.
            var senha = Regex.Match(email.Result, @"Nova Senha: (\S+)").Groups[1].Value;
            Assert.Contains("To: web202@example.com", email.Result);
            Assert.Equal(Banco.Hash(senha) + "|1", Banco.Valor("SELECT senha || '|' || altsenhaprxlogin FROM usuario WHERE idusuario = 202"));
        }

        [Fact]
        public void EsqueciASenhaSemOsParametrosDoEmailNaoTrocaASenha()
        {
            Banco.CriarUsuario(205, "web205", "antiga", 0, 711);
            // PORTAL_SITE must be set, since Path.Combine throws on null.
            var config = Path.Combine(Environment.GetEnvironmentVariable("PORTAL_SITE"), "web.config");
            var original = File.ReadAllText(config);
            // Empties the RecuperacaoSenhaSMTP value so the site lacks the mail setting.
            File.WriteAllText(config, Regex.Replace(original, "\"RecuperacaoSenhaSMTP\" value=\"[^\"]*\"", "\"RecuperacaoSenhaSMTP\" value=\"\""));
            try
            {
                Thread.Sleep(3000); // o site recarrega quando o web.config muda
                var navegador = new Navegador().Get("/Login").Postback("btnEsqueciSenha", "", "txtLogin", "web205");

                Assert.StartsWith("Funcionalidade indisponível no momento", navegador.Alertas.Single());
                Assert.Equal(Banco.Hash("antiga"), Banco.Valor("SELECT senha FROM usuario WHERE idusuario = 205"));
            }
            finally
            {
                // The original file is restored, followed by another wait, so later tests see the
                // reloaded original configuration.
                File.WriteAllText(config, original);
                Thread.Sleep(3000);
            }
        }

        [Fact]
        public void AlterarSenhaConfereAConfirmacaoEGravaOHash()
        {
            Banco.CriarUsuario(203, "web203", "antiga", 0, 711);
            var navegador = Navegador.Entrar("web203", "antiga").Get("/AlterarSenha");

            // Mismatched confirmation only alerts; the success path below is what stores the hash.
            Assert.Equal("Confirmação de senha inválida", navegador.Postback("menuToolbar", "Confirmar", "txtSenha", "nova", "txtConfirmar", "outra").Alertas.Single());

            navegador.Postback("menuToolbar", "Confirmar", "txtSenha", "nova", "txtConfirmar", "nova");
            Assert.Equal("Senha alterada com sucesso", navegador.Alertas.Single());
            Assert.Contains("/Login.aspx?acao=0", navegador.Html);
            Assert.Equal(Banco.Hash("nova"), Banco.Valor("SELECT senha FROM usuario WHERE idusuario = 203"));
        }

        [Fact]
        public void HomeMandaQuemDeveTrocarASenhaParaAlterarSenha()
        {
            Banco.CriarUsuario(204, "web204", "provisoria", 1, 711);

            var navegador = Navegador.Entrar("web204", "provisoria").Get("/Home");

            Assert.Equal(HttpStatusCode.Found, navegador.Status);
            Assert.EndsWith("/AlterarSenha.aspx", navegador.Location);
        }

        [Fact]
        public void AnonimoVaiAoLoginESessaoVaziaPassaPorSessaoExpirada()
        {
            Assert.StartsWith("/Login?ReturnUrl=", new Navegador().Get("/Vendas").Location);

            var navegador = Navegador.Entrar("web201", "senha201");
            // Expiring the session cookie keeps the login cookie but drops the session, so the
            // authenticated request lands on SessaoExpirada.
            navegador.Cookies.GetCookies(Navegador.Portal)["ASP.NET_SessionId"].Expired = true;
            Assert.Equal(HttpStatusCode.Found, navegador.Get("/Vendas").Status);
            Assert.EndsWith("/SessaoExpirada?acao=0", navegador.Location);
            Assert.EndsWith("/Login", navegador.Get(navegador.Location).Location);
        }

        [Fact]
        public void ConsultaDeVendasPorPeriodoELoja()
        {
            var navegador = Navegador.Entrar("web201", "senha201").Get("/Vendas");

            // Inicio keeps the store and transaction columns, sorted because the page order is not
            // asserted here.
            var linhas = navegador.Postback("PageToolbar", "Atualizar", "txtDataIni", Ontem).Linhas();
            Assert.Equal(new[] { "Loja 711 | 71001", "Loja 711 | 71002", "Loja 711 | 71003", "Loja 712 | 72001" }, linhas.Select(Inicio).OrderBy(l => l));
            Assert.Contains("Imprimir", navegador.Html);

            Assert.Equal(new[] { "Loja 712" }, navegador.Postback("PageToolbar", "Atualizar", "ddlLoja", "712").Linhas().Select(l => l.Split('|')[0].Trim()));
            // The "limpar" argument on txtDataIni clears the start date, and the next search
            // alerts.
            Assert.Equal("Selecione a data inicial!", navegador.Postback("txtDataIni", "limpar").Postback("PageToolbar", "Atualizar").Alertas.Single());
        }

        [Fact]
        public void ConsultaDeBoletosPorPeriodoELoja()
        {
            var navegador = Navegador.Entrar("web201", "senha201").Get("/Boletos");

            var linhas = navegador.Postback("PageToolbar", "Atualizar", "txtDataIni", Ontem).Linhas();
            // Newest first: 7201 from today before 7101; the second column is the billet id
            // followed by 000.
            Assert.StartsWith("Loja 712 | 7201000 |", linhas[0]);
            Assert.StartsWith("Loja 711 | 7101000 |", linhas[1]);
            // Billet value 100,00, summed sales 60 + 40 = 100,00 and fee 2,50.
            Assert.Contains("| 100,00 | 100,00 | 2,50 | Em Aberto |", linhas[1]);
            Assert.Equal(2, linhas.Count);

            Assert.Single(navegador.Postback("PageToolbar", "Atualizar", "ddlLoja", "711").Linhas());
            Assert.Equal("Selecione a data inicial!", navegador.Postback("txtDataIni", "limpar").Postback("PageToolbar", "Atualizar").Alertas.Single());
        }

        [Fact]
        public void ImprimirVendasMostraORelatorioEVoltarRefazAPesquisa()
        {
            var navegador = Navegador.Entrar("web201", "senha201").Get("/Vendas")
                .Postback("PageToolbar", "Atualizar", "txtDataIni", Ontem, "ddlLoja", "711")
                .Postback("PageToolbar", "Imprimir");
            // Printing redirects to the report viewer with the page to return to.
            Assert.EndsWith("/Relatorios/VisualizaRelatorio.aspx?acao=1&UrlOrigem=/Vendas", navegador.Location);

            navegador.Get(navegador.Location);
            Assert.Contains("Relatório de Vendas", WebUtility.HtmlDecode(navegador.Html));
            Assert.Contains("Período: " + Ontem + " até " + DateTime.Today.ToString("dd/MM/yyyy"), WebUtility.HtmlDecode(navegador.Html));
            Assert.Contains(" | Loja(s): Loja 711", WebUtility.HtmlDecode(navegador.Html));
            // Report rows prefix the store name with its code.
            Assert.Equal(new[] { "711 - Loja 711 | 71001", "711 - Loja 711 | 71002", "711 - Loja 711 | 71003" }, navegador.Linhas().Select(Inicio).OrderBy(l => l));

            navegador.Postback("PageToolbar", "Voltar");
            // Voltar returns with acao=6, and the page refills the previous filters and reruns the
            // search: three sales of store 711.
            Assert.EndsWith("/Vendas?acao=6", navegador.Location);
            navegador.Get(navegador.Location);
            Assert.Equal(Ontem, navegador.Texto("txtDataIni"));
            Assert.Contains("<option value=\"711\" selected=\"selected\">", navegador.Html);
            Assert.Equal(3, navegador.Linhas().Count);
        }

        [Fact]
        public void ImprimirBoletosMostraUmaLinhaPorVendaComOBoletoNaPrimeira()
        {
            var navegador = Navegador.Entrar("web201", "senha201").Get("/Boletos")
                .Postback("PageToolbar", "Atualizar", "txtDataIni", Ontem, "ddlLoja", "711")
                .Postback("PageToolbar", "Imprimir");
            navegador.Get(navegador.Location);

            Assert.Contains("Relatório de Boletos x Vendas", WebUtility.HtmlDecode(navegador.Html));
            var linhas = navegador.Linhas();
            Assert.Equal(2, linhas.Count);
            // Billet 7101 has two sales, one line each, with the billet amounts only on the first
            // and zeros on the second.
            Assert.Contains("| 100,00 | 2,50 |", linhas[0]);
            Assert.Contains("| 0,00 | 0,00 |", linhas[1]);
        }

        [Fact]
        public void RelatorioSemSessaoAlertaEOrigemExternaNaoESeguida()
        {
            // No report is prepared in the session, and the return address points outside the
            // portal.
            var navegador = Navegador.Entrar("web201", "senha201").Get("/Relatorios/VisualizaRelatorio.aspx?UrlOrigem=http://externo.example/x");
            Assert.StartsWith("A Variavel de Sessão XTRAREPORTS_CLASSE não foi criada", navegador.Alertas.Single());

            navegador.Postback("PageToolbar", "Voltar");
            // Voltar answers 200 instead of redirecting to the external address.
            Assert.Equal(HttpStatusCode.OK, navegador.Status);
        }

        private static string Inicio(string linha)
        {
            // Keeps the first two cells of a row from Linhas.
            return string.Join(" | ", linha.Split(new[] { " | " }, StringSplitOptions.None).Take(2));
        }

        /// <summary>
        /// Um servidor SMTP mínimo na porta que o site de teste usa; devolve a mensagem recebida.
        /// </summary>
        private static Task<string> ReceberEmail()
        {
            // PORTAL_SMTP overrides port 2600; Start runs before returning so the port is open
            // when the caller makes the site send.
            var servidor = new TcpListener(IPAddress.Loopback, int.Parse(Environment.GetEnvironmentVariable("PORTAL_SMTP") ?? "2600"));
            servidor.Start();
            // Accepts a single connection and returns the message body as text.
            return Task.Run(() =>
            {
                using (var conexao = servidor.AcceptTcpClient())
                using (var leitor = new StreamReader(conexao.GetStream(), Encoding.ASCII))
                using (var escritor = new StreamWriter(conexao.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
                {
                    var mensagem = new StringBuilder();
                    // Greets with 220 and answers each command with 250; DATA first gets 354, then
                    // lines are collected up to the lone dot.
                    escritor.WriteLine("220 teste");
                    for (var linha = leitor.ReadLine(); linha != null && !linha.StartsWith("QUIT"); linha = leitor.ReadLine())
                    {
                        if (linha.StartsWith("DATA"))
                        {
                            escritor.WriteLine("354 envie");
                            for (var dado = leitor.ReadLine(); dado != "."; dado = leitor.ReadLine())
                                mensagem.AppendLine(dado);
                        }
                        escritor.WriteLine("250 ok");
                    }
                    escritor.WriteLine("221 tchau");
                    // Stops the listener so the port is free for a later call.
                    servidor.Stop();
                    return mensagem.ToString();
                }
            });
        }
    }
}
