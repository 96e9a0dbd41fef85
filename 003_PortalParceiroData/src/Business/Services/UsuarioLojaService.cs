/*
 * Returns the stores linked to a user by passing the id straight to the injected
 * IUsuarioLojaRepository, with no rules of its own.
 */
using System.Collections.Generic;
using PortalParceiro.Business.Contracts;
using PortalParceiro.Business.Entities;

namespace PortalParceiro.Business.Services
{
    public class UsuarioLojaService : IUsuarioLojaService
    {
        private readonly IUsuarioLojaRepository _usuarioLojaRepository;

        public UsuarioLojaService(IUsuarioLojaRepository usuarioLojaRepository)
        {
            _usuarioLojaRepository = usuarioLojaRepository;
        }

        public IEnumerable<UsuarioLojas> Obter(decimal idUsuario)
        {
            return _usuarioLojaRepository.Obter(idUsuario);
        }
    }
}
