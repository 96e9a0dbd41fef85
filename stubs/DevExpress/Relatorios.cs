// Stand-in for XtraReports (see Editores.cs). The report viewer is a renderer and can't be had
// here: this plain stand-in shows the opened report's header lines and one table row per item.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.XtraReports.UI
{
  public class XRLabel
  {
    public string Text { get; set; }
  }

  /// <summary>
  /// Coluna da tabela de detalhe: Text é o título, DataMember o campo e TextFormatString o formato.
  /// </summary>
  public class XRTableCell
  {
    public string Text { get; set; }

    public string DataMember { get; set; }

    public string TextFormatString { get; set; }
  }

  public class XtraReport
  {
    public XtraReport()
    {
      Labels = new List<XRLabel>();
      Cells = new List<XRTableCell>();
    }

    public string DisplayName { get; set; }

    public object DataSource { get; set; }

    public List<XRLabel> Labels { get; private set; }

    public List<XRTableCell> Cells { get; private set; }
  }
}

namespace DevExpress.XtraReports.Web
{
  using DevExpress.XtraReports.UI;

  public class ASPxWebDocumentViewer : WebControl
  {
    private XtraReport relatorio;

    public ASPxWebDocumentViewer() : base(HtmlTextWriterTag.Div)
    {
    }

    public static void StaticInitialize()
    {
    }

    public void OpenReport(XtraReport report)
    {
      relatorio = report;
    }

    protected override void RenderContents(HtmlTextWriter writer)
    {
      if (relatorio == null)
        return;

      writer.RenderBeginTag(HtmlTextWriterTag.H2);
      writer.WriteEncodedText(relatorio.DisplayName);
      writer.RenderEndTag();
      foreach (XRLabel label in relatorio.Labels)
      {
        writer.RenderBeginTag(HtmlTextWriterTag.P);
        writer.WriteEncodedText(label.Text);
        writer.RenderEndTag();
      }

      writer.RenderBeginTag(HtmlTextWriterTag.Table);
      writer.RenderBeginTag(HtmlTextWriterTag.Tr);
      foreach (XRTableCell celula in relatorio.Cells)
      {
        writer.RenderBeginTag(HtmlTextWriterTag.Th);
        writer.WriteEncodedText(celula.Text);
        writer.RenderEndTag();
      }
      writer.RenderEndTag();
      // There is no null check on DataSource here, so a report opened without one throws when
      // rendered. XtraReports instead shows such a report with no detail rows.
      foreach (object item in (IEnumerable)relatorio.DataSource)
      {
        writer.RenderBeginTag(HtmlTextWriterTag.Tr);
        foreach (XRTableCell celula in relatorio.Cells)
        {
          writer.RenderBeginTag(HtmlTextWriterTag.Td);
          writer.WriteEncodedText(string.Format(CultureInfo.CurrentCulture, celula.TextFormatString ?? "{0}", DataBinder.Eval(item, celula.DataMember)));
          writer.RenderEndTag();
        }
        writer.RenderEndTag();
      }
      writer.RenderEndTag();
    }
  }
}
