namespace PortalParceiro.Library.MasterPages
{
    public partial class Base
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;

        protected global::System.Web.UI.HtmlControls.HtmlForm form;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder body;
    }
}
