// Stand-in for the DevExpress grid and grid lookup (see Editores.cs): the grid renders its rows as
// an HTML table; the lookup is a multiple select whose choice comes back with each postback.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
  public class GridViewDataColumn
  {
    public string FieldName { get; set; }

    public string Caption { get; set; }
  }

  public class GridViewColumnCollection : List<GridViewDataColumn>
  {
  }

  public class ASPxGridViewPagerSettings
  {
    public ASPxGridViewPagerSettings()
    {
      PageSize = 10;
    }

    /// <summary>
    /// PageSize and PageIndex are stored but never read, because RenderContents writes every bound
    /// row. DevExpress instead shows one page of PageSize rows.
    /// </summary>
    public int PageSize { get; set; }
  }

  public class ASPxGridViewColumnDisplayTextEventArgs : EventArgs
  {
    public ASPxGridViewColumnDisplayTextEventArgs(GridViewDataColumn column, object value)
    {
      Column = column;
      Value = value;
      DisplayText = Convert.ToString(value, CultureInfo.CurrentCulture);
    }

    public GridViewDataColumn Column { get; private set; }

    public object Value { get; private set; }

    public string DisplayText { get; set; }
  }

  public delegate void ASPxGridViewColumnDisplayTextEventHandler(object sender, ASPxGridViewColumnDisplayTextEventArgs e);

  public class GridViewSelection
  {
    private readonly HashSet<string> chaves = new HashSet<string>();

    public void SetSelectionByKey(object keyValue, bool selected)
    {
      if (selected)
        chaves.Add(Convert.ToString(keyValue, CultureInfo.InvariantCulture));
      else
        chaves.Remove(Convert.ToString(keyValue, CultureInfo.InvariantCulture));
    }

    public void UnselectAll()
    {
      chaves.Clear();
    }

    internal bool Contem(object keyValue)
    {
      return chaves.Contains(Convert.ToString(keyValue, CultureInfo.InvariantCulture));
    }
  }

  [ParseChildren(true), PersistChildren(false)]
  public class ASPxGridView : WebControl
  {
    private List<object> linhas = new List<object>();

    public ASPxGridView() : base(HtmlTextWriterTag.Table)
    {
      Columns = new GridViewColumnCollection();
      SettingsPager = new ASPxGridViewPagerSettings();
      Selection = new GridViewSelection();
      FocusedRowIndex = -1;
    }

    public event ASPxGridViewColumnDisplayTextEventHandler CustomColumnDisplayText;

    public string KeyFieldName { get; set; }

    public object DataSource { get; set; }

    [PersistenceMode(PersistenceMode.InnerProperty)]
    public GridViewColumnCollection Columns { get; private set; }

    public ASPxGridViewPagerSettings SettingsPager { get; private set; }

    public GridViewSelection Selection { get; private set; }

    public int PageIndex { get; set; }

    public int FocusedRowIndex { get; set; }

    internal List<object> Linhas
    {
      get { return linhas; }
    }

    public override void DataBind()
    {
      base.DataBind();
      linhas = DataSource == null ? new List<object>() : ((IEnumerable)DataSource).Cast<object>().ToList();
    }

    /// <summary>
    /// Does nothing in this stub, unlike DevExpress, which expands every group row.
    /// </summary>
    public void ExpandAll()
    {
    }

    public int FindVisibleIndexByKeyValue(object keyValue)
    {
      return linhas.FindIndex(linha => Convert.ToString(Campo(linha, KeyFieldName), CultureInfo.InvariantCulture) == Convert.ToString(keyValue, CultureInfo.InvariantCulture));
    }

    public List<object> GetSelectedFieldValues(params string[] fieldNames)
    {
      return linhas.Where(linha => Selection.Contem(Campo(linha, KeyFieldName)))
                   .Select(linha => fieldNames.Length == 1 ? Campo(linha, fieldNames[0]) : fieldNames.Select(nome => Campo(linha, nome)).ToArray())
                   .ToList();
    }

    internal static object Campo(object linha, string nome)
    {
      return DataBinder.Eval(linha, nome);
    }

    protected override void RenderContents(HtmlTextWriter writer)
    {
      writer.RenderBeginTag(HtmlTextWriterTag.Tr);
      foreach (GridViewDataColumn coluna in Columns)
      {
        writer.RenderBeginTag(HtmlTextWriterTag.Th);
        writer.WriteEncodedText(coluna.Caption ?? coluna.FieldName);
        writer.RenderEndTag();
      }
      writer.RenderEndTag();

      for (int i = 0; i < linhas.Count; i++)
      {
        if (i == FocusedRowIndex)
          writer.AddAttribute(HtmlTextWriterAttribute.Class, "focada");
        writer.RenderBeginTag(HtmlTextWriterTag.Tr);
        foreach (GridViewDataColumn coluna in Columns)
        {
          var e = new ASPxGridViewColumnDisplayTextEventArgs(coluna, Campo(linhas[i], coluna.FieldName));
          if (CustomColumnDisplayText != null)
            CustomColumnDisplayText(this, e);
          writer.RenderBeginTag(HtmlTextWriterTag.Td);
          writer.WriteEncodedText(e.DisplayText);
          writer.RenderEndTag();
        }
        writer.RenderEndTag();
      }
    }
  }

  /// <summary>
  /// Escolha de várias linhas; Text junta o texto (TextFormatString sobre as colunas) das escolhidas com ";".
  /// </summary>
  [ParseChildren(true), PersistChildren(false)]
  public class ASPxGridLookup : WebControl, IPostBackDataHandler, IPostBackEventHandler
  {
    private const char Separador = ';';

    public ASPxGridLookup() : base(HtmlTextWriterTag.Select)
    {
      GridView = new ASPxGridView();
      TextFormatString = "{0}";
    }

    public event ButtonEditClickEventHandler ButtonClick;

    public ASPxGridView GridView { get; private set; }

    public object DataSource { get; set; }

    public string KeyFieldName { get; set; }

    public string TextFormatString { get; set; }

    [PersistenceMode(PersistenceMode.InnerProperty)]
    public GridViewColumnCollection Columns
    {
      get { return GridView.Columns; }
    }

    public string Text
    {
      get { return string.Join(Separador.ToString(), GridView.Linhas.Where(Escolhida).Select(Texto)); }
      set
      {
        var nomes = (value ?? string.Empty).Split(Separador);
        GridView.Selection.UnselectAll();
        foreach (var linha in GridView.Linhas.Where(linha => nomes.Contains(Texto(linha))))
          GridView.Selection.SetSelectionByKey(ASPxGridView.Campo(linha, KeyFieldName), true);
      }
    }

    public override void DataBind()
    {
      base.DataBind();
      GridView.KeyFieldName = KeyFieldName;
      GridView.DataSource = DataSource;
      GridView.DataBind();
    }

    private bool Escolhida(object linha)
    {
      return GridView.Selection.Contem(ASPxGridView.Campo(linha, KeyFieldName));
    }

    private string Texto(object linha)
    {
      return string.Format(CultureInfo.CurrentCulture, TextFormatString, Columns.Select(coluna => ASPxGridView.Campo(linha, coluna.FieldName)).ToArray());
    }

    protected override void OnPreRender(EventArgs e)
    {
      base.OnPreRender(e);
      Page.RegisterRequiresPostBack(this);
    }

    protected override void AddAttributesToRender(HtmlTextWriter writer)
    {
      writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
      writer.AddAttribute("multiple", "multiple");
      base.AddAttributesToRender(writer);
    }

    protected override void RenderContents(HtmlTextWriter writer)
    {
      foreach (var linha in GridView.Linhas)
      {
        writer.AddAttribute(HtmlTextWriterAttribute.Value, Convert.ToString(ASPxGridView.Campo(linha, KeyFieldName), CultureInfo.InvariantCulture));
        if (Escolhida(linha))
          writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
        writer.RenderBeginTag(HtmlTextWriterTag.Option);
        writer.WriteEncodedText(Texto(linha));
        writer.RenderEndTag();
      }
    }

    public override void RenderEndTag(HtmlTextWriter writer)
    {
      base.RenderEndTag(writer);
      BotaoLimpar.Renderizar(this, writer);
    }

    public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
    {
      GridView.Selection.UnselectAll();
      foreach (string chave in postCollection.GetValues(postDataKey) ?? new string[0])
        GridView.Selection.SetSelectionByKey(chave, true);
      return false;
    }

    public void RaisePostDataChangedEvent()
    {
    }

    /// <summary>
    /// ButtonIndex is always 0 here, whatever the argument, while DevExpress gives the index of the
    /// button that was clicked.
    /// </summary>
    public void RaisePostBackEvent(string eventArgument)
    {
      if (ButtonClick != null)
        ButtonClick(this, new ButtonEditClickEventArgs(0));
    }
  }
}
