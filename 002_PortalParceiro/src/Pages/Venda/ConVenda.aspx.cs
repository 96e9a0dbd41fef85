/*
 * Sales query page: on first load it fills the store lookup from the logged-in user's store list,
 * sets both date edits to today and, when arriving with the Cancelar action, restores saved
 * filters and reruns the search. The toolbar drives two paths. Atualizar checks the dates, builds
 * the store list from the lookup selection (or uses all the user's stores when the lookup text is
 * empty), asks IVendaService for sales and caches them in session. Imprimir copies the cached rows
 * into session keys read by VisualizaRelatorio and redirects there. Because results and stores
 * live in session, postbacks rebind the grid and lookup from session without querying again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI.WebControls;
using DevExpress.Web;


using Utils.Classes;
using PortalParceiro.Business.Entities;
using PortalParceiro.Business.Contracts;
using PortalParceiro.Classes;

namespace PortalParceiro.Pages.Venda
{
    public partial class ConVenda : ConsultaBase
    {
        #region Objetos Gerais
        
        /// <summary>
        /// Injected through the constructor; it is the only source of sales rows and is called once
        /// per search in Pesquisar.
        /// </summary>
        private readonly IVendaService _vendaService;
        /// <summary>
        /// Grid key column; Bind assigns it before every DataBind.
        /// </summary>
        private const string KeyField = "IdTransacao";
        private const string PaginaRelatorio = "/Relatorios/VisualizaRelatorio.aspx";
        /// <summary>
        /// Sent to the report page as UrlOrigem so that its Voltar button can route back here.
        /// </summary>
        private const string PaginaLocal = "/Vendas";

        /// <summary>
        /// Cached search results kept in session across postbacks. Reading never yields null: when
        /// the entry is absent, a fresh empty list is returned without being stored.
        /// </summary>
        private List<Vendas> Dados
        {
            get
            {
                try
                {
                    var dados = (List<Vendas>)Page.Session["Dados_Vendas"];
                    return dados == null ? new List<Vendas>() : dados;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            set
            {
                // Session.Add replaces any existing entry under the same key, so each search
                // overwrites the previous results.
                Page.Session.Add("Dados_Vendas", value);
            }
        }

        /// <summary>
        /// Stores the logged-in user may see, copied into this page's own session key by
        /// CarregarLojas. It feeds the lookup, the all-stores search, and the store-name lookups in
        /// the grid and the report.
        /// </summary>
        private List<UsuarioLojas> listaLoja
        {
            get { return Utilitarios.GetSession<List<UsuarioLojas>>(this.Page, "listaLoja", false); }
            set { Utilitarios.AddSession(this.Page, "listaLoja", value); }

        }
        /// <summary>
        /// Filters saved by GuardaFiltros before leaving for the report, in the order initial date
        /// text, final date text, lookup text; RecuperaFiltros reads them back by those indexes.
        /// </summary>
        public Object[] Filtros
        {
            get
            {
                try
                {
                    return Utilitarios.GetSession<Object[]>(this, "Filtros", false);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            set { Utilitarios.AddSession(this, "Filtros", value); }
        }
        #endregion

        public ConVenda(IVendaService vendaService)
        {
            _vendaService = vendaService;
        }

        #region Eventos de pagina

        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request; postbacks take the else branch.
            if (!this.IsPostBack)
            {
                CarregarLojas();
                BindLojas();

                // Date-only values for today, so the default range is the current day.
                txtDataIni.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                txtDataFin.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                // With exactly one store available, it is preselected in the lookup.
                if (listaLoja.Count == 1)
                    ddlLoja.GridView.Selection.SetSelectionByKey(listaLoja[0].IdLoja, true);
                // The report page's Voltar button sends Cancelar, so the earlier filters are
                // restored and the search is rerun to show the same results again.
                if (Utilitarios.GetAcao() == AcoesPagina.Cancelar)
                {
                    RecuperaFiltros();
                    Pesquisar();
                }
                txtDataIni.Focus();
            }
            else
            {
                // The grid and lookup lose their data source between requests, so on every
                // postback they are rebound from the session copies.
                Bind();
                BindLojas();
            }
        }
        #endregion

        #region Eventos de Controle

        protected void PageToolbar_ItemClick(object source, DevExpress.Web.MenuItemEventArgs e)
        {
            // Toolbar items are told apart by Name; any other item does nothing here.
            if (e.Item.Name == "Atualizar")
                Pesquisar();
            else
                if (e.Item.Name == "Imprimir")
                    Imprimir();
        }

		protected void grdConsulta_CustomColumnDisplayText(object sender, DevExpress.Web.ASPxGridViewColumnDisplayTextEventArgs e)
		{
            // Replaces the numeric store id with the store name. This relies on every row's IdLoja
            // being present in listaLoja.
            if (e.Column.FieldName == "IdLoja")
                e.DisplayText = listaLoja.First(t => t.IdLoja == (Int32)e.Value).Loja;
        }


        protected void ddlLoja_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            // The lookup's clear button drops every selected store.
            ddlLoja.GridView.Selection.UnselectAll();
        }

        protected void txtDataIni_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            // Clearing a date makes Pesquisar stop with an alert until a new date is chosen.
            txtDataIni.Value = null;
        }

        protected void txtDataFin_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            txtDataFin.Value = null;
        }

        #endregion

        #region Metodos Privados

        private void CarregarLojas()
        {
            try
            {
                // Copies the logged-in user's stores from the shared session entry into listaLoja.
                // A failure is rethrown as a new exception that carries only the original message.
                listaLoja = SessionsRep.GetSession<List<UsuarioLojas>>(this.Page, Classes.Sessoes.Lojas_Usuario_Logado);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void Pesquisar()
        {
            try
            {
                // Both dates are required. The first missing one gets an alert and focus, and the
                // search ends without changing Dados.
                if (txtDataIni.Value == null)
                {
                    Utilitarios.Alerta(PageToolbar, "Selecione a data inicial!");
                    txtDataIni.Focus();
                    return;
                }

                if (txtDataFin.Value == null)
                {
                    Utilitarios.Alerta(PageToolbar, "Selecione a data final!");
                    txtDataFin.Focus();
                    return;
                }

                List<UsuarioLojas> ListLojas = new List<UsuarioLojas>();

                // Non-empty lookup text means specific stores were picked; empty text means
                // searching every store in listaLoja.
                if (ddlLoja.Text != String.Empty)
                {
                    // Obtem as lojas selecionadas
                    string[] key = "IdLoja".Split(';');
                    // With a single field name, each selected value is the IdLoja itself; for
                    // example, selecting stores 3 and 7 yields two entries with IdLoja 3 and 7.
                    var lojas = ddlLoja.GridView.GetSelectedFieldValues(key);
                    for (int i = 0; i < lojas.Count; i++)
                    {
                        object loja = lojas[i];
                        // Each entry carries the logged-in user id, and the store id in both
                        // IdLoja and Loja.
                        ListLojas.Add(new UsuarioLojas
                        {
                            IdUsuario = IdUsuarioLogado,
                            IdLoja = Convert.ToInt32(loja),
                            Loja = Convert.ToString(loja)
                        });
                    }

                }
                else
                {
                    // todas
                    ListLojas = listaLoja;
                }
                
                // The start is set to midnight and the end to 23:59:59, so picking the same day in
                // both fields covers that whole day.
                var dataIni = string.IsNullOrEmpty(txtDataIni.Text) ? DateTime.Today :
                        new DateTime(txtDataIni.Date.Year, txtDataIni.Date.Month, txtDataIni.Date.Day, 0, 0, 0);

                var dataFin = string.IsNullOrEmpty(txtDataFin.Text) ? DateTime.Today :
                        new DateTime(txtDataFin.Date.Year, txtDataFin.Date.Month, txtDataFin.Date.Day, 23, 59, 59);

                // Results are turned into a list and stored in session before binding, so
                // postbacks and Imprimir reuse them without calling the service again.
                Dados = _vendaService.Obter(ListLojas, dataIni, dataFin).ToList();
                Bind();
            }
            catch (Exception e)
            {
                // Any failure is shown as an alert, and the previous results stay cached.
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(e));
            }
        }

        private void Bind()
        {
            try
            {
                grdConsulta.KeyFieldName = KeyField;
                grdConsulta.DataSource = Dados;
                grdConsulta.DataBind();

                PageToolbar.Items.FindByName("Atualizar").Visible = true;
                // Imprimir is shown only when the cached results have at least one row.
                PageToolbar.Items.FindByName("Imprimir").Visible = Dados.Count > 0;

            }
            catch (Exception e)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(e));
            }

        }

        private void BindLojas()
        {
            try
            {
                // Binds the user's stores keyed by IdLoja, which is also the field Pesquisar reads
                // from the selection.
                ddlLoja.DataSource = listaLoja;
                ddlLoja.KeyFieldName = "IdLoja";
                ddlLoja.DataBind();
            }
            catch (Exception e)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(e));
            }
        }

        private void Imprimir()
        {
            try
            {
                // Filters are saved first so that coming back from the report with Cancelar can
                // restore them.
                GuardaFiltros();
                List<Vendas> lstVendas = new List<Vendas>();
                DateTime dtI = Convert.ToDateTime(txtDataIni.Value);
                DateTime dtF = Convert.ToDateTime(txtDataFin.Value);
                // The lookup text goes into the report header, or Todas when no store was picked.
                var lojas = string.IsNullOrEmpty(ddlLoja.Text) ? "Todas" : ddlLoja.Text;

                // Copies each cached row, replacing Loja with "id - name"; for example, store 12
                // named Centro becomes "12 - Centro".
                foreach (var venda in Dados)
                {
                    lstVendas.Add(new Vendas
                    {
                        IdTransacao = venda.IdTransacao
                      ,
                        TipoTransacao = venda.TipoTransacao
                      ,
                        DataHoraTransacao = venda.DataHoraTransacao
                      ,
                        DataHoraConfirmacao = venda.DataHoraConfirmacao
                      ,

                        IdRedeVenda = venda.IdRedeVenda
                      ,
                        IdCredenciado = venda.IdCredenciado
                      ,
                        IdLoja = venda.IdLoja
                      ,
                        Loja = venda.IdLoja + " - " + listaLoja.First(t => t.IdLoja == venda.IdLoja).Loja

                      ,
                        IdTerminal = venda.IdTerminal
                      ,
                        IdSessao = venda.IdSessao
                      ,
                        IdTipoTerminal = venda.IdTipoTerminal
                      ,
                        IdProduto = venda.IdProduto
                      ,
                        NumeroCartaoTransporte = venda.NumeroCartaoTransporte
                      ,
                        ValorTransacao = venda.ValorTransacao
                      ,
                        ValorTaxa = venda.ValorTaxa
                      ,
                        Status = venda.Status
                      ,
                        NumeroSAM = venda.NumeroSAM
                      ,
                        IdBoleto = venda.IdBoleto
                      ,
                        NossoNumero = venda.NossoNumero

                    });
                }
                // The report page reads three session keys: the class name selects the report, the
                // list supplies its rows, and the filter text becomes its header line.
                if (lstVendas.Count > 0)
                {
                    this.Session.Add("XTRAREPORTS_CLASSE", "REL_VENDA");
                    this.Session.Add("XTRAREPORTS_DS", lstVendas);

                    StringBuilder str = new StringBuilder();
                    // Dates are printed as dd/MM/yyyy, and the store part goes on a following line
                    // that starts with a separator.
                    str.AppendLine("Período: " + dtI.ToString("dd/MM/yyyy") + " até " + dtF.ToString("dd/MM/yyyy"));
                    str.AppendLine(" | Loja(s): " + lojas);
                    this.Session.Add("XTRAREPORTS_FILTRO", str.ToString());

                    // The redirect carries the Pesquisar action and UrlOrigem=/Vendas, which the
                    // report page uses for its Voltar button.
                    Response.Redirect(Utilitarios.Redirecionar(PaginaRelatorio,
                                                           AcoesPagina.Pesquisar,
                                                           "UrlOrigem",
                                                           PaginaLocal));
                }
                else
                {
                    // Reached only when there are no cached results to print.
                    Utilitarios.Alerta(PageToolbar, "Nenhuma Venda Encontrada!");
                }

            }
            catch (Exception e)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(e));
            }

        }
        private void GuardaFiltros()
        {
            // Stores the controls' text rather than their values, so RecuperaFiltros has to parse
            // the dates back.
            Filtros =
                    new Object[]{txtDataIni.Text, txtDataFin.Text,
                                  string.IsNullOrEmpty(ddlLoja.Text) ? string.Empty : ddlLoja.Text,
                                  };
        }

        private void RecuperaFiltros()
        {
            // An empty saved text clears the date; otherwise the text is parsed by
            // Convert.ToDateTime under the current culture.
            txtDataIni.Value = string.IsNullOrEmpty(Filtros[0].ToString()) ? (DateTime?)null : Convert.ToDateTime(Filtros[0].ToString());
            txtDataFin.Value = string.IsNullOrEmpty(Filtros[1].ToString()) ? (DateTime?)null : Convert.ToDateTime(Filtros[1].ToString());
            // Only the lookup text is set back; the grid selection itself is not restored.
            ddlLoja.Text = Filtros[2].ToString();

        }

        #endregion
    }
}
