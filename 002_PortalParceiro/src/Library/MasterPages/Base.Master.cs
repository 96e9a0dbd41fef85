using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DevExpress.Web;

namespace PortalParceiro.Library.MasterPages
{
    /// <summary>
    /// Base Page.
    /// </summary>
    public partial class Base : System.Web.UI.MasterPage
    {
        /// <summary>
        /// Evento Page_Load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
