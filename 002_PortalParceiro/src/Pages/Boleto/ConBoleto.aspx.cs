/*
 * Lets a logged-in partner search boletos by date range and store, shows them in a grid, and
 * prints a report that pairs each boleto with its sales. The first load copies the user's stores
 * from session, binds the store lookup and sets both dates to today. On every postback the grid
 * and lookup are rebound from session-held lists, because the data sources assigned in code are
 * not kept across requests. Pesquisar refills Dados through IBoletoService. Imprimir saves the
 * filters, expands each boleto into sale rows through IVendaService, puts them in session and
 * redirects to the report page, which can send the user back here with the Cancelar action to
 * restore the filters.
 */
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using PortalParceiro.Business.Contracts;
using PortalParceiro.Business.Entities;
using PortalParceiro.Classes;
using Utils.Classes;

namespace PortalParceiro.Pages.Boleto
{
    /// <summary>
    /// Page of ConBoleto.
    /// </summary>
    public partial class ConBoleto : ConsultaBase
    {
        #region [ Constantes ]

        private const string KeyField = "IdBoleto";
        /// <summary>
        /// Imprimir redirects here, passing PaginaLocal as UrlOrigem so the report page has a way
        /// back.
        /// </summary>
        private const string PaginaRelatorio = "/Relatorios/VisualizaRelatorio.aspx";
        /// <summary>
        /// Matches the "Boletos" route in RouterConfig.
        /// </summary>
        private const string PaginaLocal = "/Boletos";

        #endregion [ Constantes ]

        #region [ Services ]

        /// <summary>
        /// Both services come in through the constructor, filled by the Unity container that
        /// Global_asax sets up with DependencyConfig.
        /// </summary>
        private readonly IBoletoService _boletoService;
        private readonly IVendaService _vendaService;

        #endregion [ Services ]

        #region [ Propriedades ]

        /// <summary>
        /// Datasource.
        /// </summary>
        private List<Business.Entities.Boletos> Dados
        {
            get
            {
                try
                {
                    // The last search result lives in session under "Dados_Boletos", so postbacks
                    // can rebind the grid without calling the service again.
                    List<Business.Entities.Boletos> dados =
                        (List<Business.Entities.Boletos>)Page.Session["Dados_Boletos"];

                    // Before the first search a new empty list is returned and not stored, so
                    // Count and binding still work.
                    return (dados == null) ? new List<Business.Entities.Boletos>() : dados;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // Session.Add overwrites an existing item of the same name, so each search replaces
            // the previous result.
            set { Page.Session.Add("Dados_Boletos", value); }
        }

        /// <summary>
        /// This page's own copy of the user's stores, used to fill the lookup, to turn IdLoja into
        /// a store name, and as the full store list when none is selected.
        /// </summary>
        private List<UsuarioLojas> listaLoja
        {
            get { return Utilitarios.GetSession<List<UsuarioLojas>>(Page, "listaLoja", false); }
            set { Utilitarios.AddSession(Page, "listaLoja", value); }
        }

        /// <summary>
        /// Three entries in a fixed order (start date text, end date text, lookup text), written by
        /// GuardaFiltros and read back by index in RecuperaFiltros.
        /// </summary>
        public object[] Filtros
        {
            get { try { return Utilitarios.GetSession<object[]>(this, "Filtros", false); } catch (Exception erro) { throw erro; } }
            set { Utilitarios.AddSession(this, "Filtros", value); }
        }
        #endregion [ Propriedades ]
        public ConBoleto(IBoletoService boletoService, IVendaService vendaService)
        {
            _boletoService = boletoService;
            _vendaService = vendaService;
        }

        #region [ Eventos ]

        /// <summary>
        /// Evento Page_Load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // CarregarLojas must run before BindLojas and before the single-store check, since
                // both read listaLoja.
                CarregarLojas();
                BindLojas();

                // Both dates start as today at midnight, giving a one-day search by default.
                txtDataIni.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                txtDataFin.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                // With only one store, it is preselected so the user need not pick it.
                if (listaLoja.Count == 1)
                    ddlLoja.GridView.Selection.SetSelectionByKey(listaLoja[0].IdLoja, true);

                // The Cancelar action marks a return from the report page: the saved filters are
                // restored and the search rerun, so the grid shows what was printed.
                if (Utilitarios.GetAcao() == AcoesPagina.Cancelar)
                {
                    RecuperaFiltros();
                    Pesquisar();
                }

                txtDataIni.Focus();
            }
            else
            {
                // Postbacks rebind from session so the grid and lookup keep their rows between
                // requests.
                Bind();
                BindLojas();
            }
        }

        /// <summary>
        /// Evento PageToolbar_ItemClick
        /// </summary>
        protected void PageToolbar_ItemClick(object source, MenuItemEventArgs e)
        {
            // Toolbar items are told apart only by their Name.
            if (e.Item.Name == "Atualizar") Pesquisar();
            else if (e.Item.Name == "Imprimir") Imprimir();
        }

        /// <summary>
        /// Evento grdConsulta_CustomColumnDisplayText
        /// </summary>
        protected void grdConsulta_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "IdLoja")
            {
                // Shows the store name in place of its id; First throws if the id is not among the
                // user's stores, and that exception is not handled here.
                e.DisplayText = listaLoja.First(t => t.IdLoja == (int)e.Value).Loja;
            }
        }

        /// <summary>
        /// Evento ddlLoja_ButtonClick.
        /// </summary>
        protected void ddlLoja_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            // With the selection cleared, the lookup text is empty, so the next search uses all of
            // the user's stores.
            ddlLoja.GridView.Selection.UnselectAll();
        }

        /// <summary>
        /// Evento txtDataIni_ButtonClick.
        /// </summary>
        protected void txtDataIni_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            // An empty date makes Pesquisar stop with an alert instead of searching.
            txtDataIni.Value = null;
        }

        /// <summary>
        /// Evento txtDataFin_ButtonClick.
        /// </summary>
        protected void txtDataFin_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            txtDataFin.Value = null;
        }

        #endregion [ Eventos ]

        #region [ Métodos ]

        private void CarregarLojas()
        {
            try
            {
                // SessionsRep redirects to SessaoExpirada when the session is empty, so listaLoja
                // is set only for a live session.
                listaLoja = SessionsRep.GetSession<List<UsuarioLojas>>(Page, Sessoes.Lojas_Usuario_Logado);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Método que obtém dados.
        /// </summary>
        private void Pesquisar()
        {
            try
            {
                // Only one alert is shown per try, and the start date is checked first.
                if (txtDataIni.Value == null)
                {
                    Utilitarios.Alerta(PageToolbar, "Selecione a data inicial!");
                    txtDataIni.Focus();
                }
                else if (txtDataFin.Value == null)
                {
                    Utilitarios.Alerta(PageToolbar, "Selecione a data final!");
                    txtDataFin.Focus();
                }
                else
                {
                    List<UsuarioLojas> lstLojas = new List<UsuarioLojas>();
                    // Non-empty lookup text means stores are selected; otherwise the whole of
                    // listaLoja is sent.
                    if (ddlLoja.Text != string.Empty)
                    {
                        // Splitting "IdLoja" on ';' gives the one-element array {"IdLoja"}, so
                        // each entry in keyValues is a single store id.
                        string[] key = "IdLoja".Split(';');
                        List<object> keyValues = ddlLoja.GridView.GetSelectedFieldValues(key);

                        foreach (object lojaId in keyValues)
                        {
                            // Only the ids matter here, so the store name is filled with the id
                            // text.
                            lstLojas.Add(new UsuarioLojas()
                            {
                                IdUsuario = base.IdUsuarioLogado,
                                IdLoja = Convert.ToInt32(lojaId),
                                Loja = Convert.ToString(lojaId)
                            });
                        }
                    }
                    else
                        lstLojas = listaLoja;


                    // The start is cut to 00:00:00 and the end set to 23:59:59, so day D to day E
                    // covers all of day E. Empty text falls back to today.
                    DateTime dataIni = string.IsNullOrEmpty(txtDataIni.Text) ? DateTime.Today : new DateTime(txtDataIni.Date.Year, txtDataIni.Date.Month, txtDataIni.Date.Day, 0, 0, 0);
                    DateTime dataFin = string.IsNullOrEmpty(txtDataFin.Text) ? DateTime.Today : new DateTime(txtDataFin.Date.Year, txtDataFin.Date.Month, txtDataFin.Date.Day, 23, 59, 59);

                    // ToList materializes the result so the list itself is kept in session.
                    Dados = _boletoService.Obter(lstLojas, dataIni, dataFin).ToList();

                    Bind();
                }
            }
            catch (Exception ex)
            {
                // Failures are shown as an alert on the toolbar, and the grid keeps its previous
                // rows.
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// Método que obtém dados.
        /// </summary>
        private void Bind()
        {
            try
            {
                // The key field is set before binding so rows are identified by IdBoleto.
                grdConsulta.KeyFieldName = KeyField;
                grdConsulta.DataSource = Dados;
                grdConsulta.DataBind();
                // Expands every group row so the boletos are shown at once.
                grdConsulta.ExpandAll();

                PageToolbar.Items.FindByName("Atualizar").Visible = true;
                // Printing is offered only when the last search returned rows.
                PageToolbar.Items.FindByName("Imprimir").Visible = Dados.Count > 0;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// Método que obtém dados.
        /// </summary>
        private void BindLojas()
        {
            try
            {
                ddlLoja.DataSource = listaLoja;
                // Selected values in the lookup are store ids, which Pesquisar reads back as
                // IdLoja.
                ddlLoja.KeyFieldName = "IdLoja";
                ddlLoja.DataBind();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }

        #region | Relatório

        /// <summary>
        /// Imprimir.
        /// </summary>
        private void Imprimir()
        {
            try
            {
                // Filters are saved before the redirect so a Cancelar return can restore them.
                GuardaFiltros();

                List<BoletoVendasRel> dados = new List<BoletoVendasRel>();
                // Convert.ToDateTime turns a null Value into DateTime.MinValue, which would then
                // appear in the filter text.
                DateTime dataIni = Convert.ToDateTime(txtDataIni.Value);
                DateTime dataFin = Convert.ToDateTime(txtDataFin.Value);
                // Empty lookup text is shown as "Todas" in the report header.
                string lojas = string.IsNullOrEmpty(ddlLoja.Text) ? "Todas" : ddlLoja.Text;

                foreach (var boleto in Dados)
                {
                    // One service call per boleto, so printing n boletos makes n sales queries.
                    IEnumerable<Vendas> vendas = _vendaService.Obter(boleto.IdBoleto).ToList();
                    // Boleto totals go only on its first sale row and are zero on the rest, so
                    // summed columns count each boleto once: a boleto of 100 with three sales
                    // gives 100, 0, 0. A boleto with no sales adds no row.
                    bool primeiraVenda = true;
                    foreach (var v in vendas)
                    {
                        dados.Add(new BoletoVendasRel
                        {
                            IdLoja = boleto.IdLoja,
                            Loja = boleto.IdLoja + " - " + listaLoja.First(t => t.IdLoja == boleto.IdLoja).Loja,
                            IdBoleto = boleto.IdBoleto,
                            NossoNumero = boleto.NossoNumero,
                            DataHoraEmissao = boleto.DataHoraEmissao,
                            DataVencimento = boleto.DataVencimento,
                            ValorBoleto = primeiraVenda ? boleto.ValorBoleto : 0m,
                            ValorComissao = primeiraVenda ? boleto.ValorComissao : 0m,
                            ValorVenda = primeiraVenda ? boleto.ValorVenda : 0m,
                            IdTransacao = v.IdTransacao,
                            TipoTransacao = v.TipoTransacao,
                            DataHoraTransacao = v.DataHoraTransacao,
                            DataHoraConfirmacao = v.DataHoraConfirmacao,
                            IdSessao = v.IdSessao,
                            IdTipoTerminal = v.IdTipoTerminal,
                            IdProduto = v.IdProduto,
                            NumeroCartaoTransporte = v.NumeroCartaoTransporte,
                            ValorTransacao = v.ValorTransacao,
                            ValorTaxa = v.ValorTaxa,
                            Status = v.Status,
                            NumeroSAM = v.NumeroSAM
                        });
                        // Cleared after the first sale so the totals are not repeated on later
                        // rows of the same boleto.
                        primeiraVenda = false;
                    }
                }

                // The report is opened only when at least one sale row exists.
                if (dados.Count > 0)
                {
                    // Report class name and rows are handed to the report page through these
                    // session keys.
                    Session.Add("XTRAREPORTS_CLASSE", "REL_BOLETO_VENDA");
                    Session.Add("XTRAREPORTS_DS", dados);

                    StringBuilder filtros = new StringBuilder();
                    // AppendLine puts a line break between the period and the store line.
                    filtros.AppendLine("Período: " + dataIni.ToString("dd/MM/yyyy") + " até " + dataFin.ToString("dd/MM/yyyy"));
                    filtros.AppendLine(" | Loja(s): " + lojas);

                    Session.Add("XTRAREPORTS_FILTRO", filtros.ToString());

                    // The report page gets UrlOrigem = "/Boletos" so it can send the user back to
                    // this page.
                    Response.Redirect(Utilitarios.Redirecionar(PaginaRelatorio, AcoesPagina.Nenhuma, "UrlOrigem", PaginaLocal));
                }
                else
                {
                    Utilitarios.Alerta(PageToolbar, "Nenhum Boleto x Venda Encontrado!");
                }
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }

        private void GuardaFiltros()
        {
            // The order here must match the indexes read in RecuperaFiltros.
            Filtros = new object[] {
                    txtDataIni.Text
                    , txtDataFin.Text
                    , string.IsNullOrEmpty(ddlLoja.Text) ? string.Empty : ddlLoja.Text
                };
        }
        private void RecuperaFiltros()
        {
            // Empty saved text gives a null date, and anything else is parsed with the current
            // culture.
            txtDataIni.Value = string.IsNullOrEmpty(Filtros[0].ToString()) ? null : (DateTime?)Convert.ToDateTime(Filtros[0].ToString());
            txtDataFin.Value = string.IsNullOrEmpty(Filtros[1].ToString()) ? null : (DateTime?)Convert.ToDateTime(Filtros[1].ToString());
            // Only the lookup text is restored; the grid selection is left as it is.
            ddlLoja.Text = Filtros[2].ToString();
        }

        #endregion | Relatório

        #endregion [ Métodos ]
    }
}
