/*
 * On the first request only, this sends the user to AlterarSenha.aspx while the session value
 * AlteraSenha_Login, which Login.Logar sets, is "S". Postbacks skip the check.
 */
using PortalParceiro.Classes;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PortalParceiro
{
    public class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (SessionsRep.GetSession<String>(Page, Sessoes.AlteraSenha_Login) == "S")
                {
                    Response.Redirect("~/AlterarSenha.aspx");
                }
            }
        }
    }
}
