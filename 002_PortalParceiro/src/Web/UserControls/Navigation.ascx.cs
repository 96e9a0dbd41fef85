namespace PortalParceiro.Web.UserControls
{
    /// <summary>
    /// Links do menu de navegação para as rotas do portal.
    /// </summary>
    public partial class Navigation : System.Web.UI.UserControl
    {
    }
}
