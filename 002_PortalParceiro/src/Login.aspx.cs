/*
 * Signs a user into the portal and handles password recovery. On the first request, Page_Load
 * clears the session and authentication; if a login cookie exists, it shows the remembered login
 * as a label instead of the text box, and LoginAtual reads whichever of the two is visible.
 * SignInButton_Click checks the license cutoff, calls Logar to authenticate and fill the session,
 * refreshes the login cookie, builds the forms authentication cookie from those session values and
 * redirects. btnEsqueciSenha_Click checks the web.config settings, has the service store the hash
 * of a generated password and mails the plain password through EnviarEmail.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using DevExpress.Web;
using System.Linq;
using Utils.Classes;
using PortalParceiro.Classes;
using PortalParceiro.Business.Contracts;
using PortalParceiro.Business.Entities;

namespace PortalParceiro
{
    public class Login : Base
    {
        private readonly IUsuarioService _usuarioService;
        private readonly IUsuarioLojaService _usuarioLojaService;

        /// <summary>
        /// Name of the cookie that holds the remembered login. ConfigurarCookie reads and deletes
        /// it, and SignInButton_Click writes it.
        /// </summary>
        private const string LOGIN = "__login";
        private const string DATAVIGENCIA = "31/12/2025"; //DATA ANTES DE EXPIRAR A LICENÇA
        /// <summary>
        /// The same message serves both the pre-check in btnEsqueciSenha_Click and the check inside
        /// EnviarEmail.
        /// </summary>
        private const string PARAMETROSEMAIL = "Funcionalidade indisponível no momento ! Detalhes: Parâmetros [RecuperacaoSenhaEmail], [RecuperacaoSenhaNomeRemetente], [RecuperacaoSenhaSMTP], [RecuperacaoSenhaAltUsuario], [RecuperacaoSenhaAltSenha], [RecuperacaoSenhaSMTPPorta], [RecuperacaoSenhaEnableSSL] não definidos no WebConfig.";

        protected ASPxFormLayout FormLayout;

        protected ASPxLabel lblLogin;

        protected ASPxTextBox txtLogin;

        protected ASPxButtonEdit txtSenha;

        protected ASPxCheckBox RememberMeCheckBox;

        protected System.Web.UI.WebControls.LinkButton TrocarLogin;

        protected System.Web.UI.WebControls.LinkButton btnEsqueciSenha;

        protected HtmlGenericControl GeneralErrorDiv;

        protected ASPxButton SignInButton;

        public Login(IUsuarioService usuarioService, IUsuarioLojaService usuarioLojaService)
        {
            _usuarioService = usuarioService;
            _usuarioLojaService = usuarioLojaService;
        }

        /// <summary>
        /// ConfigurarCamposLogin puts the same value in both controls, so this returns the typed
        /// login in text-box mode and the remembered one in label mode.
        /// </summary>
        public string LoginAtual
        {
            get { return txtLogin.Visible ? txtLogin.Text : lblLogin.Text; }
        }

        /// <summary>
        /// Only the first request resets state and reads the cookie. On a postback the controls
        /// keep their posted values, and only the focus is set again.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                EstadoInicial();
                ConfigurarCookie(Request.Cookies[LOGIN]);
            }

            //Foca
            if (txtLogin.Text != string.Empty)
                txtSenha.Focus();
            else
                txtLogin.Focus();
        }

        protected void SignInButton_Click(object sender, EventArgs e)
        {
            // Convert.ToDateTime parses the constant with the current thread culture. Both
            // operands fall at midnight, so Days counts whole calendar days, weekends included.
            // For a cutoff five days ahead it is 5, on the cutoff day it is 0, and the next day it
            // is -1.
            TimeSpan diferencaDatas = Convert.ToDateTime(DATAVIGENCIA) - DateTime.Today;
            int diasUteisRestantes = diferencaDatas.Days;

            // Only a negative count blocks sign-in, so the cutoff day itself still lets users in.
            if (diasUteisRestantes < 0)
            {
                Utilitarios.Alerta(txtLogin, "ATENÇÃO: A LICENÇA DE USO DO SISTEMA EXPIROU, CONTATE O FORNECEDOR PARA A SUA RENOVAÇÃO.");
                return;
            }

            if (Logar())
            {
                // The session warning value is stored only from 30 down to 0: a count of 30 is
                // stored, and 31 is not.
                if (diasUteisRestantes <= 30) //Faltam 30 dias ou menos
                {
                    SessionsRep.AddSession(Page, Sessoes.NumDias_Expiracao, diasUteisRestantes);
                }

                // A label-mode login came from the cookie, so it is rewritten even though the
                // checkbox is hidden. Each successful sign-in pushes the expiry seven days past
                // now.
                if (RememberMeCheckBox.Checked || !txtLogin.Visible)
                {
                    HttpCookie cookie;
                    if (Request.Cookies[LOGIN] != null)
                        cookie = Request.Cookies[LOGIN];
                    else
                    {
                        cookie = new HttpCookie(LOGIN);
                    }
                    cookie.Value = LoginAtual;
                    cookie.Expires = DateTime.Now.AddDays(7);
                    Response.Cookies.Add(cookie);
                }

                var returnUrl = FormsAuthentication.GetRedirectUrl(txtLogin.Text, false);
                // The user data string is read back from the session values that Logar has just
                // written, so this must run after Logar returns true.
                Seguranca.CriarCookieAutenticacao(Page, txtLogin.Text, 80,
                    "idUsuario="+SessionsRep.GetSession<Int32>(Page, Sessoes.IdUsuario_Logado)
                    +"&NomeCompleto="+SessionsRep.GetSession<String>(Page, Sessoes.NomeUsuario_Logado)
                    +"&AlteraSenha=" + SessionsRep.GetSession<String>(Page, Sessoes.AlteraSenha_Login)
                    +"&idEmpresa="+SessionsRep.GetSession<Int32>(Page, Sessoes.IdEmpresa_Logado)
                    +"&nomeEmpresa="+SessionsRep.GetSession<String>(Page, Sessoes.NomeEmpresa_Logado)
                    +"&dataHoraLogon="+SessionsRep.GetSession<DateTime>(Page, Sessoes.DataHora_Logon));

                // With false, the current response is not ended at once. The cookies added above
                // still go out with the redirect.
                Response.Redirect(returnUrl, false);
            }
        }

        /// <summary>
        /// Signs out, clears the session, expires any remembered login cookie and switches back to
        /// the editable text box.
        /// </summary>
        protected void TrocarLogin_Click(object sender, EventArgs e)
        {
            EstadoInicial();
            ConfigurarCookie(null);
        }

        protected void btnEsqueciSenha_Click(object sender, EventArgs e)
        {
            try
            {
                // Recovery needs a login, so an empty text box or label stops here before any
                // configuration is read.
                if (string.IsNullOrEmpty(LoginAtual))
                {
                    Utilitarios.Alerta(txtLogin, "Informe o seu usuário!");
                    return;
                }

                var empresaLogado = ConfigurationManager.AppSettings["AcaoSistemaIDEmpresaLogado"];
                var usuarioLogado = ConfigurationManager.AppSettings["AcaoSistemaIDUsuarioLogado"];

                // These settings give the company and user ids passed to the service. Int32.Parse
                // below throws on non-numeric values, and the catch turns that into an alert.
                if (string.IsNullOrEmpty(empresaLogado) || string.IsNullOrEmpty(usuarioLogado))
                {
                    Utilitarios.Alerta(txtLogin,"Funcionalidade indisponível no momento ! Detalhes: Parâmetros [AcaoSistemaIDEmpresaLogado] e [AcaoSistemaIDUsuarioLogado] não definidos no WebConfig.");
                    return;
                }
                // Sem os parâmetros do email a nova senha não chegaria ao usuário: confere antes de trocá-la.
                if (new[] { "RecuperacaoSenhaEmail", "RecuperacaoSenhaNomeRemetente", "RecuperacaoSenhaSMTP", "RecuperacaoSenhaAltUsuario", "RecuperacaoSenhaAltSenha", "RecuperacaoSenhaSMTPPorta", "RecuperacaoSenhaEnableSSL" }.Any(parametro => string.IsNullOrEmpty(ConfigurationManager.AppSettings[parametro])))
                {
                    Utilitarios.Alerta(txtLogin, PARAMETROSEMAIL);
                    return;
                }
                const string TipoChaveIdUsuario = "CA";
                // The plain password is kept only to be mailed. The service receives just its MD5
                // hash, the same kind Logar compares against.
                var senha = _usuarioService.NovaSenha();
                var codigoHashDaSenha = FormsAuthentication.HashPasswordForStoringInConfigFile(senha, "MD5");
                // The stored password is replaced before the email is sent. If EnviarEmail throws,
                // RecuperarSenha has already run.
                var usuario = _usuarioService.RecuperarSenha(Int32.Parse(empresaLogado), Int32.Parse(usuarioLogado), TipoChaveIdUsuario, Page.Request.UserHostName, Page.Request.Url.ToString(), LoginAtual, codigoHashDaSenha);
                EnviarEmail(LoginAtual, senha, usuario.Email, usuario.NomeCompleto);
                Utilitarios.Alerta(txtLogin, "A nova senha foi enviada para o email cadastrado do usuário.");
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtLogin, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// A non-null cookie switches the form to label mode with the remembered login. Null means
        /// text-box mode, and any LOGIN cookie on the request is expired.
        /// </summary>
        private void ConfigurarCookie(HttpCookie cookie)
        {
            if (cookie != null)
            {
                ConfigurarCamposLogin(true, cookie.Value);
            }
            else
            {
                // Adding a same-name cookie dated yesterday makes the browser drop the stored one.
                if (Request.Cookies[LOGIN] != null)
                {
                    HttpCookie myCookie = new HttpCookie(LOGIN);
                    myCookie.Expires = DateTime.Now.AddDays(-1d);
                    Response.Cookies.Add(myCookie);
                }
                ConfigurarCamposLogin(false, String.Empty);
            }
        }

        /// <summary>
        /// The label and the "change login" link show together, and the text box and remember-me
        /// checkbox show together, so only one way of giving the login is visible at a time.
        /// </summary>
        private void ConfigurarCamposLogin(bool lblLoginVisivel, string valueLogin)
        {
            lblLogin.Text = valueLogin;
            lblLogin.Visible = lblLoginVisivel;
            txtLogin.Text = valueLogin;
            txtLogin.Visible = !lblLoginVisivel;
            RememberMeCheckBox.Visible = !lblLoginVisivel;
            TrocarLogin.Visible = lblLoginVisivel;

            if (lblLoginVisivel)
                txtSenha.Focus();
            else
                txtLogin.Focus();
        }

        /// <summary>
        /// Returns true only after the user is found by login and password hash, holds the
        /// SITE_LOGAR right and has at least one linked store. Each failed step alerts and returns
        /// false, and only then are the session values written.
        /// </summary>
        private Boolean Logar()
        {
            var codigoHashDaSenha = FormsAuthentication.HashPasswordForStoringInConfigFile(txtSenha.Text, "MD5");

            try
            {
                var usuario = _usuarioService.Autenticar(LoginAtual, codigoHashDaSenha);

                if (usuario == null)
                {
                    Utilitarios.Alerta(txtLogin, "Usuário ou senha inválida!");
                    return false;
                }

                if (!Seguranca.GetRight(Direitos.SITE_LOGAR, usuario.Direitos.ToList()))
                {
                    Utilitarios.Alerta(txtLogin, "O login não tem direitos para logar-se ao sistema!");
                    return false;
                }

                // The direct cast throws if Obter returns another collection type; the catch below
                // reports that as an alert.
                var usuariosLojas = (List<UsuarioLojas>)_usuarioLojaService.Obter(usuario.IdUsuario);

                if (usuariosLojas == null || usuariosLojas.Count == 0)
                {
                    Utilitarios.Alerta(txtLogin, "O login não possui nenhuma Loja vinculada a ele!");
                    return false;
                }

                // The dashboard pages and the auth cookie data in SignInButton_Click read these
                // session values.
                SessionsRep.AddSession(Page, Sessoes.Direitos, usuario.Direitos);
                SessionsRep.AddSession(Page, Sessoes.IdUsuario_Logado, Convert.ToInt32(usuario.IdUsuario));
                SessionsRep.AddSession(Page, Sessoes.NomeUsuario_Logado, usuario.NomeCompleto);
                SessionsRep.AddSession(Page, Sessoes.LoginUsuario_Logado, usuario.Login);
                //incluindo id de empresa fixado 3
                SessionsRep.AddSession(Page, Sessoes.IdEmpresa_Logado, 3);
                SessionsRep.AddSession(Page, Sessoes.NomeEmpresa_Logado, "ASSOCIAÇÃO EXEMPLO DE TRANSPORTES COLETIVOS");
                SessionsRep.AddSession(Page, Sessoes.DataHora_Logon, DateTime.Now);
                // Only the value 1 sets "S", which makes Default.aspx redirect to
                // AlterarSenha.aspx; any other value stores "N".
                if (usuario.AltSenhaPrxLogin == 1)
                {
                    SessionsRep.AddSession(Page, Sessoes.AlteraSenha_Login, "S");
                }
                else
                {
                    SessionsRep.AddSession(Page, Sessoes.AlteraSenha_Login, "N");
                }
                SessionsRep.AddSession(Page, Sessoes.Lojas_Usuario_Logado, usuariosLojas);

                return true;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtLogin, Utilitarios.MensagemErro(ex));
            }

            return false;
        }

        /// <summary>
        /// SignOut removes the forms authentication ticket and Session.Clear drops all stored
        /// values, so nothing from an earlier login survives into the new attempt.
        /// </summary>
        private void EstadoInicial()
        {
            FormsAuthentication.SignOut();
            Session.Clear();
            txtSenha.Visible = true;
        }

        /// <summary>
        /// Builds a plain-text message with the user's name, login and new password, signed with
        /// the sender name. It then sends it through EmailHelper with high priority, using the SMTP
        /// host, credentials, port and SSL flag from web.config.
        /// </summary>
        private void EnviarEmail(string login, string novaSenha, string emailUsuario, string nomeUsuario)
        {
            try
            {
                var de = ConfigurationManager.AppSettings["RecuperacaoSenhaEmail"];
                var nomeRemetente = ConfigurationManager.AppSettings["RecuperacaoSenhaNomeRemetente"];
                var smtpCliente = ConfigurationManager.AppSettings["RecuperacaoSenhaSMTP"];
                var smtpUserName = ConfigurationManager.AppSettings["RecuperacaoSenhaAltUsuario"];
                var smtpSenha = ConfigurationManager.AppSettings["RecuperacaoSenhaAltSenha"];
                var smtpPorta = ConfigurationManager.AppSettings["RecuperacaoSenhaSMTPPorta"];
                var smtpSSL = ConfigurationManager.AppSettings["RecuperacaoSenhaEnableSSL"];

                // Same seven settings as the caller's pre-check. Here an empty value alerts and
                // returns without throwing.
                if (string.IsNullOrEmpty(de) || string.IsNullOrEmpty(nomeRemetente) || string.IsNullOrEmpty(smtpCliente) || string.IsNullOrEmpty(smtpUserName) || string.IsNullOrEmpty(smtpSenha) || string.IsNullOrEmpty(smtpPorta) || string.IsNullOrEmpty(smtpSSL))
                {
                    Utilitarios.Alerta(txtLogin, PARAMETROSEMAIL);
                    return;
                }

                const string assunto = "Pribevio - Login e Senha de Acesso ao Portal do Parceiro DRALERIA";
                System.Text.StringBuilder texto = new System.Text.StringBuilder();
                texto.Append(nomeUsuario);
                texto.Append(Environment.NewLine);
                texto.Append("Segue abaixo a nova senha para acesso ao Portal do Parceiro DRALERIA.");
                texto.Append(Environment.NewLine);
                texto.Append("Login: " + login);
                texto.Append(Environment.NewLine);
                texto.Append("Nova Senha: " + novaSenha);
                texto.Append(Environment.NewLine);
                texto.Append(Environment.NewLine);
                texto.Append("Atenciosamente,");
                texto.Append(Environment.NewLine);
                texto.Append(Environment.NewLine);
                texto.Append(nomeRemetente);

                // Int32.Parse and bool.Parse throw on malformed port or SSL settings, and the
                // catch below passes that up.
                new EmailHelper(de, nomeRemetente, emailUsuario, null, assunto, texto.ToString(), false,
                    System.Net.Mail.MailPriority.High, smtpCliente, smtpUserName, smtpSenha, Int32.Parse(smtpPorta), 
                    bool.Parse(smtpSSL)).EnviarEmail();
            }
            catch (Exception ex)
            {
                // Rethrows with only the original message, which the caller's catch shows through
                // MensagemErro.
                throw new Exception(ex.Message);
            }
        }
    }
}
