/*
 * Drives the portal over HTTP like a browser: each instance keeps its cookies in one container and
 * does not follow redirects, so tests can read the Status and Location of every 302. Each Get or
 * Postback ends in Responder, which records the path, status, Location and body; Postback rebuilds
 * the Web Forms form from that stored Html and posts back to the same path, so a Get must come
 * first. Callers address controls by the end of their ID, which Nome turns into the page's
 * UniqueID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace PortalParceiro.Tests
{
    /// <summary>
    /// Usa o portal pela HTTP como um navegador: cookies, formulários e postbacks do Web Forms.
    /// </summary>
    internal class Navegador
    {
        /// <summary>
        /// PORTAL_URL replaces the default local address.
        /// </summary>
        internal static readonly Uri Portal = new Uri(Environment.GetEnvironmentVariable("PORTAL_URL") ?? "http://127.0.0.1:18080");

        /// <summary>
        /// Exposed so tests can read or expire cookies such as the session and the remembered
        /// login.
        /// </summary>
        internal readonly CookieContainer Cookies = new CookieContainer();
        private readonly HttpClient cliente;
        /// <summary>
        /// Path of the last request; Postback sends the form back to it.
        /// </summary>
        private string caminho;

        internal Navegador()
        {
            cliente = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false }) { BaseAddress = Portal };
        }

        internal HttpStatusCode Status { get; private set; }

        internal string Location { get; private set; }

        internal string Html { get; private set; }

        internal Navegador Get(string endereco)
        {
            return Responder(endereco, cliente.GetAsync(endereco).Result);
        }

        /// <summary>
        /// Envia o formulário da página atual, com o alvo e o argumento do __doPostBack e os campos dados.
        /// </summary>
        internal Navegador Postback(string alvo, string argumento, params string[] camposEValores)
        {
            var campos = new Dictionary<string, string>();
            // Collects every named input, decoding entities so hidden fields such as the view
            // state go back as the page held them; inputs without a value send an empty string.
            // Submit buttons and checkboxes are skipped, so only those the caller names are sent.
            foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
            {
                var nome = Regex.Match(input.Value, "name=\"([^\"]*)\"");
                var valor = Regex.Match(input.Value, "value=\"([^\"]*)\"");
                if (nome.Success && !Regex.IsMatch(input.Value, "type=\"(submit|checkbox)\""))
                    campos[nome.Groups[1].Value] = WebUtility.HtmlDecode(valor.Groups[1].Value);
            }
            // A null target sends an empty __EVENTTARGET, as when a submit button named in the
            // fields raises the event.
            campos["__EVENTTARGET"] = alvo == null ? string.Empty : Nome(alvo);
            campos["__EVENTARGUMENT"] = argumento;
            // Fields come as name/value pairs translated by Nome; an ID not found in the page maps
            // to an empty name.
            for (int i = 0; i < camposEValores.Length; i += 2)
                campos[Nome(camposEValores[i])] = camposEValores[i + 1];

            var enviados = campos.ToList();
            // Selects are added after the overrides and only when the caller did not set them,
            // sending the option marked selected; a select with none selected sends nothing.
            foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]*)\".*?</select>", RegexOptions.Singleline))
                if (!campos.ContainsKey(select.Groups[1].Value))
                    foreach (Match opcao in Regex.Matches(select.Value, "<option value=\"([^\"]*)\" selected"))
                        enviados.Add(new KeyValuePair<string, string>(select.Groups[1].Value, opcao.Groups[1].Value));
            return Responder(caminho, cliente.PostAsync(caminho, new FormUrlEncodedContent(enviados)).Result);
        }

        /// <summary>
        /// Nome (UniqueID) do controle cujo ID termina como dado.
        /// </summary>
        internal string Nome(string id)
        {
            // Matches a name ending in "$" plus the ID, then falls back to a __doPostBack call for
            // controls that post back without an input; returns an empty string if neither is
            // found.
            var nome = Regex.Match(Html, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"");
            if (!nome.Success)
                nome = Regex.Match(Html, "__doPostBack\\(&#39;([^&]*\\$" + Regex.Escape(id) + ")&#39;");
            return nome.Groups[1].Value;
        }

        internal List<string> Alertas
        {
            // Takes the text of each alert whose message ends in an escaped \n and unescapes it;
            // alerts written otherwise are not returned.
            get { return Regex.Matches(Html, @"alert\('(.*?)\\n'\)").Cast<Match>().Select(m => Regex.Unescape(m.Groups[1].Value)).ToList(); }
        }

        /// <summary>
        /// Linhas da primeira tabela da página, cada uma com o texto das suas células separado por " | ".
        /// </summary>
        internal List<string> Linhas()
        {
            var tabela = Regex.Match(Html, "<table.*?</table>", RegexOptions.Singleline).Value;
            // Skip(1) drops the header row, and only td cells without attributes are read.
            return Regex.Matches(tabela, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().Skip(1)
                .Select(tr => string.Join(" | ", Regex.Matches(tr.Value, "<td>(.*?)</td>", RegexOptions.Singleline).Cast<Match>().Select(td => WebUtility.HtmlDecode(td.Groups[1].Value))))
                .ToList();
        }

        internal string Texto(string id)
        {
            // Expects the value attribute to come before the name attribute in the input tag.
            return WebUtility.HtmlDecode(Regex.Match(Html, "value=\"([^\"]*)\" name=\"[^\"]*\\$" + Regex.Escape(id) + "\"").Groups[1].Value);
        }

        internal static Navegador Entrar(string login, string senha, bool lembrar = false)
        {
            // Logs in through /EntrarTeste.aspx by posting the sign-in button as a field.
            var navegador = new Navegador().Get("/EntrarTeste.aspx");
            if (lembrar)
                return navegador.Postback(null, "", "txtLogin", login, "txtSenha", senha, "SignInButton", "Entrar", "RememberMeCheckBox", "on");
            return navegador.Postback(null, "", "txtLogin", login, "txtSenha", senha, "SignInButton", "Entrar");
        }

        private Navegador Responder(string endereco, HttpResponseMessage resposta)
        {
            caminho = endereco;
            Status = resposta.StatusCode;
            Location = resposta.Headers.Location == null ? null : resposta.Headers.Location.ToString();
            // Blocks on the response body; Location stays as sent, possibly relative.
            Html = resposta.Content.ReadAsStringAsync().Result;
            return this;
        }
    }
}
