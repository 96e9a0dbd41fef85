/*
 * Master page for the partner portal that shows who is logged in and sets up the side navigation
 * panel. Its properties read the user's name, login and company from session under the same key
 * strings SessionsRep takes from Sessoes names, and return null when the value is absent or not a
 * string. Page_Load sets the panel's collapse width and then fills the account label.
 */
using System;
using System.Web.UI;
using PortalParceiro.Configuration;
using DevExpress.Web;

namespace PortalParceiro.Web.Library.MasterPages
{
    /// <summary>
    /// Página Mestre principal do portal dos parceiros.
    /// </summary>
    public partial class Menu : MasterPage
    {
        #region [ Propriedade ]

        /// <summary>
        /// Propriedade que recupera o nome do usuário logado do portal.
        /// </summary>
        public string NomeUsuarioLogado
        {
            get
            {
                try
                {
                    return (string)Page.Session["NomeUsuario_Logado"];
                }
                catch
                {
                    // A stored value of another type makes the cast throw, and it is then treated
                    // as no user.
                    return null;
                }
            }
        }

        /// <summary>
        /// Propriedade que recupera o login do usuário logado do portal.
        /// </summary>
        public string LoginUsuarioLogado
        {
            get 
            {
                try {
                    return (string)Page.Session["LoginUsuario_Logado"];
                }
                catch {
                    return null;
                }
            }
        }

        public string NomeEmpresaLogada
        {
            get
            {
                try
                {
                    return (string)Page.Session["NomeEmpresa_Logado"];
                }
                catch
                {
                    return null;
                }
            }
        }

        #endregion [ Propriedade ]

        #region [ Eventos ]

        /// <summary>
        /// Evento Page_Load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            int CollapseAtWindowInnerWidth = 1200;

            NavigationPanel.SettingsAdaptivity.CollapseAtWindowInnerWidth = CollapseAtWindowInnerWidth;
            // The same width goes to the client object as cpCollapseAtWindowInnerWidth, so script
            // uses the threshold the server set.
            NavigationPanel.JSProperties["cpCollapseAtWindowInnerWidth"] = CollapseAtWindowInnerWidth;

            UpdateUserInfo();
        }

        #endregion [ Eventos ]

        #region [ Métodos ]

        protected void UpdateUserInfo()
        {
            // Without a name in session the label keeps its markup text.
            if (!String.IsNullOrEmpty(NomeUsuarioLogado))
            {
                ASPxLabel labelObject = (ASPxLabel)menu.Items.FindByName("MyAccountItem").FindControl("lblUsuario");
                string[] strNome = NomeUsuarioLogado.Split(' ');
                // Shows only the first and last words: a three-word name "A B C" becomes "A C",
                // and a single word keeps a trailing space.
                labelObject.Text = string.Format("{0} {1}", strNome[0], strNome.Length > 1 ? strNome[strNome.Length - 1] : "");
            }
        }

        #endregion [ Métodos ]

    }
}
