using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace PortalParceiro.Web.Library.MasterPages
{
    /// <summary>
    /// Página Mestre referente a página de cadastro.
    /// </summary>
    public partial class Cadastro : System.Web.UI.MasterPage
    {
        /// <summary>
        /// Evento Page_Load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
