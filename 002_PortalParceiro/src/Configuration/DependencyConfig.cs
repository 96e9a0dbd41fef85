/*
 * Maps each business contract to its implementation in the Unity container, as repository and
 * service pairs for users, user stores, sales and boletos. Global_asax calls Register at
 * application start with the container from AddUnity. This lets pages such as ConBoleto receive
 * IBoletoService and IVendaService through their constructors.
 */
using PortalParceiro.Business.Contracts;
using PortalParceiro.Business.Services;
using PortalParceiro.Data.Repository;
using Unity;
using Unity.Lifetime;

namespace PortalParceiro.Configuration
{
    internal static class DependencyConfig
    {
        #region [ Métodos ]

        /// <summary>
        /// Método que registra todas as dependências.
        /// </summary>
        internal static void Register(IUnityContainer unityContainer)
        {
            //Registro de Usuario
            unityContainer.RegisterType<IUsuarioRepository, UsuarioRepository>();
            // With no lifetime manager given, Unity builds a new instance each time the type is
            // resolved.
            unityContainer.RegisterType<IUsuarioService, UsuarioService>();

            //Registro de UsuarioLoja
            unityContainer.RegisterType<IUsuarioLojaRepository, UsuarioLojaRepository>();
            unityContainer.RegisterType<IUsuarioLojaService, UsuarioLojaService>();
            
            //Registro de Venda
            unityContainer.RegisterType<IVendaRepository, VendaRepository>();
            unityContainer.RegisterType<IVendaService, VendaService>();

            //Registro de Boleto
            unityContainer.RegisterType<IBoletoRepository, BoletoRepository>();
            unityContainer.RegisterType<IBoletoService, BoletoService>();
        }
        #endregion [ Métodos ]
    }
}
