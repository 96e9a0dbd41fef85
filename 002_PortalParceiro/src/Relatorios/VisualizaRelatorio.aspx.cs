/*
 * Shows a report chosen through session keys that a calling page fills before redirecting here:
 * XTRAREPORTS_CLASSE names the report, XTRAREPORTS_DS holds its rows and XTRAREPORTS_FILTRO its
 * filter text. On each load the name is matched against REL_VENDA and REL_BOLETO_VENDA, and the
 * built report is opened in the DV viewer. The Voltar button sends the user to the UrlOrigem query
 * value with the Cancelar action, so the calling page restores its filters.
 */
using PortalParceiro.Business.Entities;
using System;
using System.Collections.Generic;
using System.Web.UI;
using Utils.Classes;

namespace PortalParceiro.Relatorios
{
    public partial class VisualizaRelatorio : ConsultaBase
    {
        /// <summary>
        /// A name matching neither branch opens nothing. Each branch casts XTRAREPORTS_DS to the
        /// list type its report takes, so the caller must store exactly that type.
        /// </summary>
        private void CreateReportByName(string reportName)
        {

            #region Vendas
            if (reportName == "REL_VENDA")
            {
                RelVenda rep = new RelVenda((List<Vendas>)this.Session["XTRAREPORTS_DS"],
                                            "Relatório de Vendas",
                                            this.NomeUsuarioLogado,
                                            this.Session["XTRAREPORTS_FILTRO"].ToString());
                DV.OpenReport(rep);
            }
            #endregion

            #region Boleto Venda
            if (reportName == "REL_BOLETO_VENDA")
            {
                RelBoletoVenda rep = new RelBoletoVenda((List<BoletoVendasRel>)this.Session["XTRAREPORTS_DS"],
                                                        "Relatório de Boletos x Vendas",
                                                        this.NomeUsuarioLogado,
                                                        this.Session["XTRAREPORTS_FILTRO"].ToString());
                DV.OpenReport(rep);
            }
            #endregion
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing class key shows an alert, while an empty string silently shows nothing.
            if (this.Session["XTRAREPORTS_CLASSE"] != null)
            {
                string reportClasse = (string)this.Session["XTRAREPORTS_CLASSE"];

                if (!String.IsNullOrEmpty(reportClasse))
                    CreateReportByName(reportClasse);
            }
            else
            {
                Utilitarios.Alerta(this.Page, "A Variavel de Sessão XTRAREPORTS_CLASSE não foi criada ! . Informe ao Administrador do Sistema.");
            }
        }

        protected void PageToolbar_ItemClick(object source, DevExpress.Web.MenuItemEventArgs e)
        {
            if (e.Item.Name == "Voltar")
            {
                // A UrlOrigem present but failing UrlLocal makes the button do nothing; an absent
                // one is still passed on as null.
                string urlOrigem = Request.QueryString["UrlOrigem"];
                if (urlOrigem != null && !UrlLocal(urlOrigem))
                    return;

                // An Id in the query string is forwarded so the origin page can reopen that
                // record.
                if (Request.QueryString["Id"] != null)
                {
                    Response.Redirect(Utilitarios.Redirecionar(urlOrigem,
                                                               AcoesPagina.Cancelar,
                                                               "Id",
                                                               Request.QueryString["Id"]));
                }
                else
                {
                    Response.Redirect(Utilitarios.Redirecionar(urlOrigem,
                                                               AcoesPagina.Cancelar,
                                                               null));
                }
            }
        }

        /// <summary>
        /// Accepts only well-formed relative URLs. It rejects empty strings and anything starting
        /// with //, /\ or \, which browsers can read as pointing to another host; for example,
        /// /Vendas passes and //host/x fails.
        /// </summary>
        private static bool UrlLocal(string url)
        {
            if (String.IsNullOrEmpty(url))
                return false;
            if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
                return false;
            return Uri.IsWellFormedUriString(url, UriKind.Relative);
        }
    }
}
