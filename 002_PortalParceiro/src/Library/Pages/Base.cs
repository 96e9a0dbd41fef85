using PortalParceiro.Classes;

namespace PortalParceiro
{
    /// <summary>
    /// Página base: os dados do usuário logado, lidos da sessão.
    /// </summary>
    public class Base : System.Web.UI.Page
    {
        public int IdUsuarioLogado
        {
            get { return SessionsRep.GetSession<int>(Page, Sessoes.IdUsuario_Logado); }
        }

        public int IdEmpresaLogada
        {
            get { return SessionsRep.GetSession<int>(Page, Sessoes.IdEmpresa_Logado); }
        }

        public string NomeUsuarioLogado
        {
            get { return SessionsRep.GetSession<string>(Page, Sessoes.NomeUsuario_Logado); }
        }
    }
}
