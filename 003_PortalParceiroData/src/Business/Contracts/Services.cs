using System;
using System.Collections.Generic;
using PortalParceiro.Business.Entities;

namespace PortalParceiro.Business.Contracts
{
    public interface IUsuarioService
    {
        /// <summary>
        /// Usuário com o login e o hash da senha dados, ou null.
        /// </summary>
        Usuarios Autenticar(string login, string senha);

        string NovaSenha();

        /// <summary>
        /// Grava o hash da nova senha do usuário do login, que deve trocá-la no próximo acesso.
        /// </summary>
        Usuarios RecuperarSenha(int idEmpresa, int idUsuario, string siglaModulo, string estacaoTrabalho, string url, string login, string senha);

        void AlterarSenha(int idEmpresa, int idUsuario, string siglaModulo, string estacaoTrabalho, string url, string senha, string codigoHashDaSenha);
    }

    public interface IUsuarioLojaService
    {
        IEnumerable<UsuarioLojas> Obter(decimal idUsuario);
    }

    public interface IVendaService
    {
        IEnumerable<Vendas> Obter(List<UsuarioLojas> loja, DateTime dataHoraIni, DateTime dataHoraFim);

        IEnumerable<Vendas> Obter(decimal idBoleto);
    }

    public interface IBoletoService
    {
        IEnumerable<Boletos> Obter(List<UsuarioLojas> loja, DateTime dataHoraIni, DateTime dataHoraFim);
    }
}
