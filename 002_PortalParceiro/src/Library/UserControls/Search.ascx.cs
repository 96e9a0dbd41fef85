namespace PortalParceiro.Library.UserControls
{
    /// <summary>
    /// Caixa de pesquisa do painel de navegação.
    /// </summary>
    public partial class Search : System.Web.UI.UserControl
    {
    }
}
