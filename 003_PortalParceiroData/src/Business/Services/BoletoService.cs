/*
 * Passes the boleto query for a set of stores and a period straight to the injected
 * IBoletoRepository, adding no rules of its own.
 */
using System;
using System.Collections.Generic;
using PortalParceiro.Business.Contracts;
using PortalParceiro.Business.Entities;

namespace PortalParceiro.Business.Services
{
    public class BoletoService : IBoletoService
    {
        private readonly IBoletoRepository _boletoRepository;

        public BoletoService(IBoletoRepository boletoRepository)
        {
            _boletoRepository = boletoRepository;
        }

        public IEnumerable<Boletos> Obter(List<UsuarioLojas> loja, DateTime dataHoraIni, DateTime dataHoraFim)
        {
            return _boletoRepository.Obter(loja, dataHoraIni, dataHoraFim);
        }
    }
}
