namespace PortalParceiro
{
    /// <summary>
    /// Página base das páginas de consulta.
    /// </summary>
    public class ConsultaBase : Base
    {
    }
}
