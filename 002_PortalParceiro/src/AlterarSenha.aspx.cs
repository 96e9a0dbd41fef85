/*
 * Lets a signed-in user set a new password. A toolbar click either saves or goes back to the site
 * root. Saving requires both boxes to match. It then hashes the entry with MD5 through
 * FormsAuthentication and hands the plain text and the hash to IUsuarioService, along with the
 * inherited company and user ids and the request host and URL. It finishes by alerting and
 * redirecting to /Login.aspx. Default.aspx sends users here while the session flag
 * AlteraSenha_Login is "S".
 */
using DevExpress.Web;
using System;
using Utils.Classes;
using System.Web.Security;
using PortalParceiro.Business.Contracts;
using PortalParceiro.Business.Entities;
using PortalParceiro.Classes;

namespace PortalParceiro
{
    public class AlterarSenha : CadastroBase
    {
        private readonly IUsuarioService _usuarioService;
        protected ASPxMenu menuToolbar;

        protected ASPxFormLayout frmCadastro;

        protected ASPxButtonEdit txtSenha;

        protected ASPxLabel lbMessagePassword;

        protected ASPxButtonEdit txtConfirmar;

        public AlterarSenha(IUsuarioService usuarioService)
        {
            _usuarioService = usuarioService;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only the item named "Confirmar" saves; every other item falls through to Voltar.
        /// </summary>
        protected void menuToolbar_ItemClick(object source, DevExpress.Web.MenuItemEventArgs e)
        {
            if (e.Item.Name == "Confirmar")
            {
                Salvar();
                return;
            }

            Voltar();
        }

        private void Salvar()
        {
            try
            {
                // This is an ordinal string comparison, and a mismatch stops before any hashing or
                // service call. Two empty boxes count as equal and pass.
                if (txtSenha.Text != txtConfirmar.Text)
                {
                    Utilitarios.Alerta(menuToolbar, "Confirmação de senha inválida");
                    return;
                }
                var codigoHashDaSenha = FormsAuthentication.HashPasswordForStoringInConfigFile(txtSenha.Text, "MD5");

                // The service gets both the plain password and its hash.
                _usuarioService.AlterarSenha(IdEmpresaLogada, IdUsuarioLogado, "CA",
                    Page.Request.UserHostName, Page.Request.Url.ToString(), txtSenha.Text, codigoHashDaSenha);

                Utilitarios.AlertaRedireciona(menuToolbar, "Senha alterada com sucesso",
                    Utilitarios.Redirecionar("/Login.aspx", AcoesPagina.Nenhuma, null));
            }
            catch (Exception ex)
            {
                // Any failure while hashing, in the service call or in the alert is shown to the
                // user instead of propagating.
                Utilitarios.Alerta(menuToolbar, Utilitarios.MensagemErro(ex));
            }
        }

        private void Voltar()
        {
            Response.Redirect("/");
        }
    }
}
