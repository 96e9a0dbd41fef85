namespace PortalParceiro.Business.Entities
{
    /// <summary>
    /// Loja vinculada a um usuário.
    /// </summary>
    public class UsuarioLojas
    {
        public decimal IdUsuario { get; set; }

        public int IdLoja { get; set; }

        public string Loja { get; set; }
    }
}
