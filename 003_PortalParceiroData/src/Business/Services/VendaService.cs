/*
 * Passes both sales queries, by stores and period or by boleto id, straight to the injected
 * IVendaRepository without further rules.
 */
using System;
using System.Collections.Generic;
using PortalParceiro.Business.Contracts;
using PortalParceiro.Business.Entities;

namespace PortalParceiro.Business.Services
{
    public class VendaService : IVendaService
    {
        private readonly IVendaRepository _vendaRepository;

        public VendaService(IVendaRepository vendaRepository)
        {
            _vendaRepository = vendaRepository;
        }

        public IEnumerable<Vendas> Obter(List<UsuarioLojas> loja, DateTime dataHoraIni, DateTime dataHoraFim)
        {
            return _vendaRepository.Obter(loja, dataHoraIni, dataHoraFim);
        }

        public IEnumerable<Vendas> Obter(decimal idBoleto)
        {
            return _vendaRepository.Obter(idBoleto);
        }
    }
}
