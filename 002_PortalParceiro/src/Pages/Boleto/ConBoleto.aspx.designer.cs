namespace PortalParceiro.Pages.Boleto
{
    public partial class ConBoleto
    {
        protected global::DevExpress.Web.ASPxMenu PageToolbar;

        protected global::DevExpress.Web.ASPxSplitter splitter;

        protected global::DevExpress.Web.ASPxFormLayout frmFiltro;

        protected global::DevExpress.Web.ASPxDateEdit txtDataIni;

        protected global::DevExpress.Web.ASPxDateEdit txtDataFin;

        protected global::DevExpress.Web.ASPxGridLookup ddlLoja;

        protected global::DevExpress.Web.ASPxGridView grdConsulta;
    }
}
