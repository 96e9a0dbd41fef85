/*
 * Keeps typed values in the ASP.NET session under keys equal to the Sessoes member names. Each
 * member carries a SessionType attribute naming the type its value must have. AddSession checks
 * the value against that attribute before storing it, while GetSession casts to whatever T the
 * caller asks for. GetSession treats an empty session as expired and sends the browser to the
 * SessaoExpirada route.
 */
using PortalParceiro.Business.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Utils.Classes;

namespace PortalParceiro.Classes
{
    public enum Sessoes
    {
        [SessionType(typeof(int))]
        IdUsuario_Logado,
        [SessionType(typeof(string))]
        NomeUsuario_Logado,
        [SessionType(typeof(string))]
        LoginUsuario_Logado,
        [SessionType(typeof(int))]
        IdEmpresa_Logado,
        [SessionType(typeof(string))]
        NomeEmpresa_Logado,
        [SessionType(typeof(List<UsuarioLojas>))]
        Lojas_Usuario_Logado,
        [SessionType(typeof(int))]
        NumDias_Expiracao,
        [SessionType(typeof(string))]
        AlteraSenha_Login,
        [SessionType(typeof(DateTime))]
        DataHora_Logon,
        [SessionType(typeof(int))]
        Dados_Pesquisa,
        [SessionType(typeof(int))]
        Filtros_Pesquisa,
        [SessionType(typeof(List<short?>))]
        Direitos
    }

    public static class SessionsRep
    {
        /// <summary>
        /// Método que adiciona uma sessão com valida tipo associado pela session.
        /// </summary>
        public static void AddSession(Page pagina, Sessoes sessao, object valor)
        {
            // Reads the SessionType attribute from the enum field that has the same name as the
            // value.
            var Attribute = sessao.GetType().GetField(sessao.ToString()).GetCustomAttributes(false).OfType<SessionTypeAttribute>().SingleOrDefault();
            // Only the simple type names are compared, so a generic entry accepts any List`1
            // whatever its element type. valor must not be null, because its runtime type is read.
            if (Attribute == null)
                throw new Exception("Atributo SessionType não configurado para o enum " + sessao.ToString());
            else if (valor.GetType().Name != Attribute.Type.Name)
                throw new Exception("Quando a sessão utilizada for " + sessao.ToString() + ", o tipo do objeto a ser passado deve ser obrigatóriamente " + Attribute.Type.Name);

            pagina.Session[sessao.ToString()] = valor;
        }

        public static T GetSession<T>(Page pagina, Sessoes sessao)
        {
            // An empty session counts as expired. Response.Redirect with one argument ends the
            // response by throwing, so the return below is normally not reached.
            if (pagina.Session.Count == 0) {
                pagina.Session.Clear();
                pagina.Response.Redirect(Utilitarios.Redirecionar("/SessaoExpirada", AcoesPagina.Nenhuma, null));
                return default(T);
            }
            // An absent key casts to null for reference types but throws for value types such as
            // int.
            return (T)pagina.Session[sessao.ToString()];
        }
    }
}
