/*
 * Maps extensionless URLs to Web Forms pages, registered once at application start by Global_asax.
 */
using System.Web.Routing;

namespace PortalParceiro.Configuration
{
    internal static class RouterConfig
    {
        #region [ Métodos ]

        /// <summary>
        /// Registrar rotas.
        /// </summary>
        internal static void RegisterRoutes(RouteCollection routes)
        {
            routes.MapPageRoute("HomeRoute", "Home", "~/Default.aspx");
            routes.MapPageRoute("LoginRouter", "Login", "~/Login.aspx");
            routes.MapPageRoute("AlterarSenhaRouter", "AlterarSenha", "~/AlterarSenha.aspx");
            // SessionsRep.GetSession redirects to this route when the session is empty.
            routes.MapPageRoute("SessaoExpiradaRouter", "SessaoExpirada", "~/SessaoExpirada.aspx");
            routes.MapPageRoute("VendasConsultaRouter", "Vendas", "~/Pages/Venda/ConVenda.aspx");
            // ConBoleto uses this URL as its own address when handing off to the report page.
            routes.MapPageRoute("BoletosConsultaRouter", "Boletos", "~/Pages/Boleto/ConBoleto.aspx");
        }

        #endregion [ Métodos ]
    }
}
