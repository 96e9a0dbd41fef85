namespace PortalParceiro.Web.Library.MasterPages
{
    public partial class Menu
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder MenuHead;

        protected global::DevExpress.Web.ASPxMenu menu;

        protected global::DevExpress.Web.ASPxPanel NavigationPanel;

        protected global::PortalParceiro.Library.UserControls.Search Search1;

        protected global::PortalParceiro.Web.UserControls.Navigation Navigation1;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder MenuContent;
    }
}
