namespace PortalParceiro
{
    /// <summary>
    /// Página base das páginas de cadastro.
    /// </summary>
    public class CadastroBase : Base
    {
    }
}
