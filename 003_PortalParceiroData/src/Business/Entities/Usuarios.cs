/*
 * Portal user as the repository returns it, including the list of rights.
 */
using System.Collections.Generic;

namespace PortalParceiro.Business.Entities
{
    /// <summary>
    /// Usuário do portal.
    /// </summary>
    public class Usuarios
    {
        public decimal IdUsuario { get; set; }

        public string Login { get; set; }

        public string NomeCompleto { get; set; }

        public string Senha { get; set; }

        public decimal Situacao { get; set; }

        /// <summary>
        /// RecuperarSenha sets this to 1 and AlterarSenha sets it to 0.
        /// </summary>
        public decimal AltSenhaPrxLogin { get; set; }

        public decimal TipoAcesso { get; set; }

        public string Cpf { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// Seguranca.GetRight checks a right with Contains on this list.
        /// </summary>
        public List<short?> Direitos { get; set; }
    }
}
