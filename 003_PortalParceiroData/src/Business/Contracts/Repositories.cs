/*
 * Declares the data-access contracts the services in Business.Services call. They cover users by
 * id, login or password and their password change, and a user's stores. They also cover sales by
 * stores and period or by boleto, and boletos by stores and period.
 */
using System;
using System.Collections.Generic;
using PortalParceiro.Business.Entities;

namespace PortalParceiro.Business.Contracts
{
    public interface IUsuarioRepository
    {
        void AlterarSenha(int idEmpresa, int idUsuario, string siglaModulo, string estacaoTrabalho, string url, Usuarios usuario);

        /// <summary>
        /// Any argument may be null; UsuarioService passes either login and password, only login,
        /// or only id.
        /// </summary>
        IEnumerable<Usuarios> Obter(int? idUsuario, string login, string senha);
    }

    public interface IUsuarioLojaRepository
    {
        IEnumerable<UsuarioLojas> Obter(decimal idUsuario);
    }

    public interface IVendaRepository
    {
        IEnumerable<Vendas> Obter(List<UsuarioLojas> loja, DateTime dataHoraIni, DateTime dataHoraFim);

        IEnumerable<Vendas> Obter(decimal idBoleto);
    }

    public interface IBoletoRepository
    {
        IEnumerable<Boletos> Obter(List<UsuarioLojas> loja, DateTime dataHoraIni, DateTime dataHoraFim);
    }
}
