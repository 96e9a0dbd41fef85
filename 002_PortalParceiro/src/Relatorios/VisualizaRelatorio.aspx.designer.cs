namespace PortalParceiro.Relatorios
{
    public partial class VisualizaRelatorio
    {
        protected global::DevExpress.Web.ASPxMenu PageToolbar;

        protected global::DevExpress.Web.ASPxFormLayout ASPxFormLayoutCad;

        protected global::DevExpress.XtraReports.Web.ASPxWebDocumentViewer DV;
    }
}
