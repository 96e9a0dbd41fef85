using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;

namespace PortalParceiro.Classes
{
    public static class Seguranca
    {
        /// <summary>
        /// Emite o cookie da autenticação por formulário, com os dados do usuário no ticket.
        /// </summary>
        public static void CriarCookieAutenticacao(Page pagina, string login, int minutos, string dadosUsuario)
        {
            var ticket = new FormsAuthenticationTicket(1, login, DateTime.Now, DateTime.Now.AddMinutes(minutos), false, dadosUsuario, FormsAuthentication.FormsCookiePath);
            var cookie = new HttpCookie(FormsAuthentication.FormsCookieName, FormsAuthentication.Encrypt(ticket));
            cookie.Path = FormsAuthentication.FormsCookiePath;
            pagina.Response.Cookies.Add(cookie);
        }

        /// <summary>
        /// Indica se o direito está entre os direitos do usuário.
        /// </summary>
        public static bool GetRight(int direito, List<short?> direitos)
        {
            return direitos.Contains((short)direito);
        }
    }
}
