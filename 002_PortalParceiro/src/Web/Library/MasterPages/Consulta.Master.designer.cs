namespace PortalParceiro.Web.Library.MasterPages
{
    public partial class Consulta
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder ConsultaHead;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ConsultaToolbar;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ConsultaContent;
    }
}
