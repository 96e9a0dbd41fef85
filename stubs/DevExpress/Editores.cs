// Stand-in for the DevExpress web controls, which can't be had here: only the members that the
// portal calls, each control derived from the nearest System.Web control and rendering plain HTML.
// Postbacks raise the events that the pages handle.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
  public class ASPxWebControl : WebControl
  {
    /// <summary>
    /// Nothing in this stub raises CallbackError, unlike DevExpress, which raises it when a
    /// callback request throws.
    /// </summary>
    public static event EventHandler CallbackError;
  }

  public class ASPxLabel : Label
  {
  }

  public class ASPxTextBox : TextBox
  {
  }

  public class ASPxButtonEdit : TextBox
  {
  }

  public class ASPxCheckBox : CheckBox
  {
  }

  public class ASPxButton : Button
  {
  }

  public class ASPxFormLayout : Panel
  {
  }

  public class ASPxSplitter : Panel
  {
  }

  public class PanelAdaptivitySettings
  {
    /// <summary>
    /// Stored but never read in this stub, unlike DevExpress, where the panel collapses when the
    /// window is narrower than this width.
    /// </summary>
    public int CollapseAtWindowInnerWidth { get; set; }
  }

  public class ASPxPanel : Panel
  {
    public ASPxPanel()
    {
      SettingsAdaptivity = new PanelAdaptivitySettings();
      JSProperties = new Dictionary<string, object>();
    }

    public PanelAdaptivitySettings SettingsAdaptivity { get; private set; }

    public Dictionary<string, object> JSProperties { get; private set; }
  }

  public class ButtonEditClickEventArgs : EventArgs
  {
    public ButtonEditClickEventArgs(int buttonIndex)
    {
      ButtonIndex = buttonIndex;
    }

    public int ButtonIndex { get; private set; }
  }

  public delegate void ButtonEditClickEventHandler(object source, ButtonEditClickEventArgs e);

  /// <summary>
  /// Campo de data (dd/MM/yyyy na cultura corrente) com um botão que limpa e dispara ButtonClick.
  /// </summary>
  public class ASPxDateEdit : TextBox, IPostBackEventHandler
  {
    public event ButtonEditClickEventHandler ButtonClick;

    public object Value
    {
      get
      {
        DateTime data;
        if (DateTime.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out data))
          return data;
        return null;
      }
      set { Text = value == null ? string.Empty : ((DateTime)value).ToString("d", CultureInfo.CurrentCulture); }
    }

    public DateTime Date
    {
      get { return Value == null ? DateTime.MinValue : (DateTime)Value; }
    }

    protected override void Render(HtmlTextWriter writer)
    {
      base.Render(writer);
      BotaoLimpar.Renderizar(this, writer);
    }

    public void RaisePostBackEvent(string eventArgument)
    {
      if (ButtonClick != null)
        ButtonClick(this, new ButtonEditClickEventArgs(0));
    }
  }

  internal static class BotaoLimpar
  {
    internal static void Renderizar(Control controle, HtmlTextWriter writer)
    {
      writer.AddAttribute(HtmlTextWriterAttribute.Href, controle.Page.ClientScript.GetPostBackClientHyperlink(controle, "limpar"));
      writer.AddAttribute(HtmlTextWriterAttribute.Title, "Limpar");
      writer.RenderBeginTag(HtmlTextWriterTag.A);
      writer.Write("&times;");
      writer.RenderEndTag();
    }
  }
}
