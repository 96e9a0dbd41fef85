namespace PortalParceiro.Classes
{
    /// <summary>
    /// Classe que representa os direitos do usuário.
    /// </summary>
    public static class Direitos
    {
        /// <summary>
        /// Login no sistema.
        /// </summary>
        public static int SITE_LOGAR
        {
            // Fixed code of the site login right.
            get { return 1; }
        }
    }
}
