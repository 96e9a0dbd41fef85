/*
 * Static helpers for ASP.NET Web Forms pages: masks for CPF, CNPJ, CEP and phone numbers, client
 * script for alerts, popups and Enter-key clicks, and access to the query string, session and
 * ViewState. A second group binds TextBoxUtils, DropDownListUtils, CheckBoxUtils and
 * RadioButtonListUtils controls to a DataRow whose table name equals their DataMember or Tabela
 * and whose column equals their DataField or Campo. Pages fill the controls with PreparaAlteracao
 * or PreparaVisualizacao and check them with ValidaPreenchimento. They then call Gravar, which
 * copies control values into the row and runs the stored procedure named spMnt plus the table
 * name. Error texts use backslash-n separators, which the alert helpers turn into line breaks.
 */
#pragma warning disable

#region Referencia
using System;
using System.Web;
using System.Web.UI;
using System.Text;
using System.Collections;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;
using Utils.Controls;
#endregion

namespace Utils.Classes
{
  /// <summary>
  /// Holds only static members and no per-instance state. The one mutable static used by the code
  /// is the close-window script at the bottom, so calls from concurrent requests do not interfere
  /// except through the ASP.NET objects passed in.
  /// </summary>
  public class Utilitarios
  {
    public static event RegisterScript RegistrandoAlerta;

    /// <summary>
    /// Popup size used by the one-argument WindowOpen, so WindowOpenOnClick(ctrl, url) opens a
    /// window 700 pixels wide and 500 high.
    /// </summary>
    public const int DefaultWindowWidth = 700;
    public const int DefaultWindowHeight = 500;
    private static bool FECHARAPOSALERTA = false;

    /// <summary>
    /// Wires the Enter key in one text box to a button: the onkeypress handler finds the button by
    /// its rendered ClientID and clicks it. ClientID is read here, so the button must already sit
    /// in its final naming container when this runs.
    /// </summary>
    public static void AddEnterActionTextBox(TextBox textBox, WebControl botao)
    {
      string strJavascript;
      // Checks both event.which and event.keyCode so that either browser event model is covered.
      // On key 13 the handler clicks the button and returns false, which cancels the browser's
      // default form submit; other keys fall through to normal typing.
      strJavascript = "if (event.which || event.keyCode){if ((event.which == 13) || (event.keyCode == 13)) {document.getElementById('" + botao.ClientID + "').click();return false;}} else {return true}; ";

      textBox.Attributes.Add("onkeypress", strJavascript);
    }

    /// <summary>
    /// Same Enter handler, but attached to the page's form, so Enter pressed in any field of the
    /// form clicks the given button. Page.Form must exist, which means the page needs a server-side
    /// form element.
    /// </summary>
    public static void AddEnterActionForm(Page page, WebControl botao)
    {
      string strJavascript;
      strJavascript = "if (event.which || event.keyCode){if ((event.which == 13) || (event.keyCode == 13)) {document.getElementById('" + botao.ClientID + "').click();return false;}} else {return true}; ";

      page.Form.Attributes.Add("onkeypress", strJavascript);
    }

    /// <summary>
    /// Stores a value under a name prefixed with two underscores, the same prefix GetViewState
    /// adds, so both sides must go through these helpers to see each other's keys. A null StateBag
    /// is silently ignored.
    /// </summary>
    public static void AddViewState(StateBag state, string name, object value)
    {
      if (state != null)
      {
        name = "__" + name;
        state.Add(name, value);
      }
    }

    /// <summary>
    /// Reads a prefixed ViewState entry without creating it and turns a missing entry or null state
    /// into an empty string, so callers can't tell an absent key from a stored empty string.
    /// </summary>
    public static string GetViewState(StateBag state, string name)
    {
      object valor;
      valor = GetViewState(state, name, false, null);
      if (valor == null)
        return string.Empty;
      else
        return valor.ToString();
    }
    /// <summary>
    /// Reads a prefixed entry and, when it is missing, stores valor as its first value. Example:
    /// the first call with valor "1" saves and returns "1"; later calls return whatever is stored,
    /// even if a different default is passed.
    /// </summary>
    public static string GetViewState(StateBag state, string name, string valor)
    {
      object retorno;
      retorno = GetViewState(state, name, true, valor);
      if (retorno == null)
        return string.Empty;
      else
        return retorno.ToString();
    }

    /// <summary>
    /// Core lookup shared by both string overloads. It returns null when the state bag is null, and
    /// also when the key is missing and criar is false.
    /// </summary>
    public static object GetViewState(StateBag state, string name, bool criar, object valor)
    {
      object retorno = null;

      if (state != null)
      {
        name = "__" + name;
        retorno = state[name];
        // Both operands are plain bools, so the non-short-circuit & gives the same result as &&:
        // the default is written only when the key has no value and creation was asked for.
        if (retorno == null & criar)
        {
          state[name] = valor;
          retorno = valor;
        }
      }

      return retorno;
    }

    /// <summary>
    /// Only adds the "R$ " prefix; the number is not formatted. Example: "10,50" becomes "R$
    /// 10,50". RemoveMaskMoeada strips exactly these three characters.
    /// </summary>
    public static string FormataMoedaReal(string real)
    {
      return string.Format("R$ {0}", real);
    }

    /// <summary>
    /// Picks the mask by length alone: 11 characters go to FormataCPF, 14 to FormataCNPJ, and any
    /// other length throws ArgumentException. A string of the right length but with non-digits
    /// still comes back empty from the chosen formatter, and a null input throws before any check.
    /// </summary>
    public static string FormataCPFCNPJ(string cpfCnpj)
    {
      string strRetorno = string.Empty;

      if (cpfCnpj.Length == 11)
        strRetorno = FormataCPF(cpfCnpj);
      else
      {
        if (cpfCnpj.Length == 14)
          strRetorno = FormataCNPJ(cpfCnpj);
        else
          throw new System.ArgumentException("CPF Inválido !!");
      }

      return strRetorno;
    }

    /// <summary>
    /// Accepts exactly eleven digits and groups them 3.3.3-2. Example: "12345678901" becomes
    /// "123.456.789-01"; input that is already masked or has spaces fails the anchored pattern and
    /// gives an empty string.
    /// </summary>
    public static string FormataCPF(string cpf)
    {
      string patternCpf = @"^(?<1>\d{3})(?<2>\d{3})(?<3>\d{3})(?<4>\d{2})$";

      if (Regex.IsMatch(cpf, patternCpf))
        return Regex.Replace(cpf, patternCpf, "${1}.${2}.${3}-${4}");

      return string.Empty;
    }

    /// <summary>
    /// Accepts exactly fourteen digits and groups them 2.3.3/4-2. Example: "11222333000144" becomes
    /// "11.222.333/0001-44"; any other input gives an empty string.
    /// </summary>
    public static string FormataCNPJ(string cnpj)
    {
      string patternCpf = @"^(?<1>\d{2})(?<2>\d{3})(?<3>\d{3})(?<4>\d{4})(?<5>\d{2})$";

      if (Regex.IsMatch(cnpj, patternCpf))
        return Regex.Replace(cnpj, patternCpf, "${1}.${2}.${3}/${4}-${5}");

      return string.Empty;
    }

    /// <summary>
    /// Splits on every non-digit and joins the pieces, which leaves only ASCII digits. Example:
    /// "123.456.789-01" gives "12345678901", and "(11) 1234-5678" gives "1112345678".
    /// </summary>
    public static string RemoveMask(string value)
    {
      return String.Join("", Regex.Split(value, @"[^\d]"));
    }

    /// <summary>
    /// Drops the first three characters, the "R$ " that FormataMoedaReal adds, then keeps only
    /// digits. Example: "R$ 1.234,56" gives "123456", so the decimal separator is lost. Inputs
    /// shorter than three characters make Substring throw.
    /// </summary>
    public static string RemoveMaskMoeada(string value)
    {
      return Utilitarios.RemoveMask(value.Substring(3));
    }
    
    /// <summary>
    /// Accepts exactly eight digits and inserts a dash after the fifth. Example: "12345678" gives
    /// "12345-678"; anything else gives an empty string.
    /// </summary>
    public static string FormataCEP(string cep)
    {
      string patternCep = @"^(?<1>\d{5})(?<2>\d{3})$";

      if (Regex.IsMatch(cep, patternCep))
        return Regex.Replace(cep, patternCep, "${1}-${2}");

      return string.Empty;
    }

    /// <summary>
    /// Formats an eight-digit number without area code as 4-4. Example: "12345678" gives
    /// "1234-5678"; nine-digit numbers do not match and give an empty string.
    /// </summary>
    public static string FormataTelefone(string telefone)
    {
      string patternTelefone = @"^(?<1>\d{4})(?<2>\d{4})$";

      if (Regex.IsMatch(telefone, patternTelefone))
        return Regex.Replace(telefone, patternTelefone, "${1}-${2}");

      return string.Empty;
    }

    /// <summary>
    /// Formats ten digits, with the first two as area code, as (DD)NNNN-NNNN. Example: "1112345678"
    /// gives "(11)1234-5678"; there is no space after the parenthesis.
    /// </summary>
    public static string FormataTelefoneConDDD(string telefone)
    {
      string patternTelefone = @"^(?<ddd>\d{2})(?<1>\d{4})(?<2>\d{4})$";

      if (Regex.IsMatch(telefone, patternTelefone))
        return Regex.Replace(telefone, patternTelefone, "(${ddd})${1}-${2}");

      return string.Empty;
    }

    /// <summary>
    /// Same as the landline version but with a five-digit first block, so eleven digits are needed.
    /// Example: "11912345678" gives "(11)91234-5678".
    /// </summary>
    public static string FormataTelefoneCelularConDDD(string telefone)
    {
      string patternTelefone = @"^(?<ddd>\d{2})(?<1>\d{5})(?<2>\d{4})$";

      if (Regex.IsMatch(telefone, patternTelefone))
        return Regex.Replace(telefone, patternTelefone, "(${ddd})${1}-${2}");

      return string.Empty;
    }

    /// <summary>
    /// Session keys are the name of the page's base type followed by name, which scopes entries to
    /// one page class. Remove, AddSession and GetSession all build the key the same way and must be
    /// called with the same name.
    /// </summary>
    public static void RemoveSession(Page page, string name)
    {
      page.Session.Remove(page.GetType().BaseType.Name + name);
    }

    public static void AddSession(Page page, string name, object value)
    {
      page.Session[page.GetType().BaseType.Name + name] = value;
    }

    /// <summary>
    /// Stores the value like the non-generic AddSession and returns it, so the call can be used
    /// inline in an assignment or expression.
    /// </summary>
    public static T AddSession<T>(Page page, string name, T value)
    {
      page.Session[page.GetType().BaseType.Name + name] = value;

      return value;
    }

    /// <summary>
    /// Uses clearSessionOnPostBack = true, so on a first (non-postback) load the entry is wiped and
    /// this returns null or throws for value types.
    /// </summary>
    public static T GetSession<T>(Page page, string name)
    {
      return GetSession<T>(page, name, true);
    }

    /// <summary>
    /// Reads a page-scoped session entry cast to T. The flag, despite its name, acts on requests
    /// that are not postbacks: with it set, each fresh load of the page starts from an empty entry,
    /// and only postbacks see the stored value.
    /// </summary>
    public static T GetSession<T>(Page page, string name, bool clearSessionOnPostBack)
    {
      try
      {
        // The nested ifs mean the entry is cleared only when the request is not a postback and the
        // flag is true.
        if (!page.IsPostBack)
          if (clearSessionOnPostBack)
            page.Session[page.GetType().BaseType.Name + name] = null;

        // Casting a missing entry works for reference types and nullable types, giving null, but
        // unboxing null into a non-nullable value type throws. A stored value of a different type
        // throws InvalidCastException.
        return (T)page.Session[page.GetType().BaseType.Name + name];
      }
      catch (Exception e)
      {
        // Whatever fails, callers receive a plain Exception carrying only the original message;
        // the original exception type and stack are not passed on.
        throw new Exception(e.Message);
      }
    }

    /// <summary>
    /// Works on a composite control whose second child is the input to mask: it hooks a client-side
    /// formataData function on keypress and blocks paste. A control with one child or none is left
    /// untouched.
    /// </summary>
    public static void AplicarMascaraDataEWorld(WebControl ctrl)
    {
      if (ctrl != null)
      {
        // Controls[1] is the second child; the Count > 1 test keeps the index in range.
        if (ctrl.Controls.Count > 1 && ctrl.Controls[1] != null)
        {
          WebControl ctrlColaborador;
          ctrlColaborador = (WebControl)ctrl.Controls[1];
          ctrlColaborador.Attributes.Add("onkeypress", "return formataData(this, event);");
          ctrlColaborador.Attributes.Add("onpaste", "event.returnValue=false; return false;");
        }
      }
    }

    /// <summary>
    /// Shows a message in an absolutely placed div near the top right of the page and hides it
    /// after the given number of seconds. A yellow background marks success; dark red with white
    /// text marks failure.
    /// </summary>
    public static void AlertaTemporizado(Literal literal, string mensagem, int segundos, bool sucesso)
    {
      StringBuilder sbStyle = new StringBuilder();
      sbStyle.Append("font-family: Tahoma; ");
      sbStyle.Append("font-size: 11px; ");
      sbStyle.Append("font-weight: bold; ");
      sbStyle.Append("visibility: visible; ");
      sbStyle.Append("vertical-align: bottom; ");
      sbStyle.Append("height: 20px; ");
      sbStyle.Append("padding-top: 5px; ");
      sbStyle.Append("padding-right: 10px; ");
      sbStyle.Append("padding-left: 10px; ");
      sbStyle.Append("position: absolute; ");
      sbStyle.Append("right: 10px; ");
      sbStyle.Append("top: 36px; ");

      if (sucesso)
        sbStyle.Append("background-color: #FFCC33;");
      else
      {
        sbStyle.Append("background-color: #990000; ");
        sbStyle.Append("color: #ffffff; ");
      }

      // The message is HTML-encoded before it goes into the div, so markup in the text shows as
      // literal characters. The div id is fixed, so two alerts on one page would share the same
      // element id.
      string mensagemAlerta = string.Format("<div id='divAlertaTemporario' style='{1}'>{0}</div>", HttpUtility.HtmlEncode(mensagem), sbStyle.ToString());
      literal.Text = mensagemAlerta;

      // The timeout is in milliseconds: segundos = 3 gives setTimeout(FecharDivAlerta, 3000). Zero
      // hides the div on the next timer tick.
      string script = "function FecharDivAlerta() { document.getElementById('divAlertaTemporario').style.visibility = 'hidden'; } " +
                      string.Format("window.setTimeout(FecharDivAlerta, {0});", segundos * 1000);

      // The script key is fixed, and ClientScript registers a given type and key only once per
      // request, so a second call in the same request replaces the literal's text but adds no
      // second timer.
      literal.Page.ClientScript.RegisterStartupScript(literal.Page.GetType(), "AlertaSalvoSucesso", script, true);
    }

    /// <summary>
    /// Same alert with the vertical position as a parameter: top = 60 writes "top: 60px;" instead
    /// of the fixed 36px. It shares the div id and script key with the other overload.
    /// </summary>
    public static void AlertaTemporizado(Literal literal, string mensagem, int segundos, bool sucesso, int top)
    {
      StringBuilder sbStyle = new StringBuilder();
      sbStyle.Append("font-family: Tahoma; ");
      sbStyle.Append("font-size: 11px; ");
      sbStyle.Append("font-weight: bold; ");
      sbStyle.Append("visibility: visible; ");
      sbStyle.Append("vertical-align: bottom; ");
      sbStyle.Append("height: 20px; ");
      sbStyle.Append("padding-top: 5px; ");
      sbStyle.Append("padding-right: 10px; ");
      sbStyle.Append("padding-left: 10px; ");
      sbStyle.Append("position: absolute; ");
      sbStyle.Append("right: 10px; ");
      sbStyle.Append("top: " + top.ToString() + "px; ");

      if (sucesso)
        sbStyle.Append("background-color: #FFCC33;");
      else
      {
        sbStyle.Append("background-color: #990000; ");
        sbStyle.Append("color: #ffffff; ");
      }

      string mensagemAlerta = string.Format("<div id='divAlertaTemporario' style='{1}'>{0}</div>", HttpUtility.HtmlEncode(mensagem), sbStyle.ToString());
      literal.Text = mensagemAlerta;

      string script = "function FecharDivAlerta() { document.getElementById('divAlertaTemporario').style.visibility = 'hidden'; } " +
                      string.Format("window.setTimeout(FecharDivAlerta, {0});", segundos * 1000);

      literal.Page.ClientScript.RegisterStartupScript(literal.Page.GetType(), "AlertaSalvoSucesso", script, true);
    }

    /// <summary>
    /// Linear search for a ListItem whose Value equals valor exactly, with case-sensitive ordinal
    /// string equality. An empty array returns false; a null array throws, and the catch passes
    /// that on as a plain Exception with the same message.
    /// </summary>
    public static bool LocalizaremListItem(ListItem[] lista, string valor)
    {
      try
      {
        int iHigh;
        iHigh = lista.Length;

        for (int i = 0; i < iHigh; i++)
        {
          // A null slot ends the search, so arrays with unused trailing slots can be passed; items
          // after the first null are never examined.
          if (lista[i] == null)
            break;

          if (lista[i].Value == valor)
            return true;
        }
        return false;
      }
      catch (Exception e)
      {
        throw new Exception(e.Message);
      }
    }

    /// <summary>
    /// Registers a startup script that shows the alert and then closes the window. The alert text
    /// goes through TextoJavaScript, so quotes and backslash-n separators become valid JavaScript.
    /// </summary>
    public static void WindowClose(Page pagina, string alerta)
    {
      pagina.ClientScript.RegisterStartupScript(pagina.GetType(), "Fechar", "alert('" + TextoJavaScript(alerta) + "');" + SCRIPTFECHARJANELA, true);
    }

    /// <summary>
    /// With isSubmitOpener the script submits the first form of the window that opened this one,
    /// refreshing it, and then closes this window; nothing happens when there is no opener. All
    /// WindowClose overloads use the key "Fechar", so only the first one registered in a request
    /// takes effect.
    /// </summary>
    public static void WindowClose(Page pagina, bool isSubmitOpener)
    {
      if (isSubmitOpener)
        pagina.ClientScript.RegisterStartupScript(pagina.GetType(), "Fechar", "if (window.opener != null) { window.opener.window.document.forms[0].submit();javascript:if (window.navigator.appName.indexOf('Netscape') == -1) { window.opener = ''; } window.close(); }", true);
      else
        pagina.ClientScript.RegisterStartupScript(pagina.GetType(), "Fechar", SCRIPTFECHARJANELA, true);
    }

    /// <summary>
    /// Alert plus opener refresh and close. When isSubmitOpener is false this overload registers
    /// only the plain close script, and the alerta text is not shown.
    /// </summary>
    public static void WindowClose(Page pagina, bool isSubmitOpener, string alerta)
    {
      if (isSubmitOpener)
        pagina.ClientScript.RegisterStartupScript(pagina.GetType(), "Fechar", "alert('" + TextoJavaScript(alerta) + "');" + "if (window.opener != null) { window.opener.window.document.forms[0].submit();javascript:if (window.navigator.appName.indexOf('Netscape') == -1) { window.opener = ''; } window.close(); }", true);
      else
        pagina.ClientScript.RegisterStartupScript(pagina.GetType(), "Fechar", SCRIPTFECHARJANELA, true);
    }

    /// <summary>
    /// Registers only the close script. It clears window.opener for browsers whose appName does not
    /// contain Netscape, then calls window.close().
    /// </summary>
    public static void WindowClose(Page pagina)
    {
      pagina.ClientScript.RegisterStartupScript(pagina.GetType(), "Fechar", SCRIPTFECHARJANELA, true);
    }

    /// <summary>
    /// Makes a control close the window when clicked. ImageButtons get CausesValidation = false so
    /// the click does not run page validators.
    /// </summary>
    public static void WindowCloseOnClick(WebControl ctrl)
    {
      if (ctrl is ImageButton)
        ((ImageButton)ctrl).CausesValidation = false;

      ctrl.Attributes.Add("onclick", SCRIPTFECHARJANELA);
    }

    /// <summary>
    /// Adds a confirmation dialog; when the user cancels, the onclick returns false and the
    /// control's postback does not happen. The message goes through TextoJavaScript, so quotes and
    /// backslash-n separators are encoded.
    /// </summary>
    public static void Confirm(WebControl ctrl, string message)
    {
      ctrl.Attributes.Add("onclick", "return confirm('" + TextoJavaScript(message) + "');");
    }

    /// <summary>
    /// Opens a popup using the default 700x500 size and appends "return false;" so the click does
    /// not also post the page back.
    /// </summary>
    public static void WindowOpenOnClick(WebControl ctrl, string url)
    {
      ctrl.Attributes.Add("onclick", WindowOpen(url) + "return false;" + ";");
    }

    /// <summary>
    /// Same as above with an explicit size; the private WindowOpen builds the script with status
    /// bar on and toolbar, scroll bars, resizing and menu bar off.
    /// </summary>
    public static void WindowOpenOnClick(WebControl ctrl, string url, int width, int height)
    {
      ctrl.Attributes.Add("onclick", WindowOpen(url, width, height) + "return false;" + ";");
    }

    /// <summary>
    /// Builds its script from the maximized helper, which takes only the url.
    /// </summary>
    public static void WindowOpenMaximizedOnClick(WebControl ctrl, string url, int width, int height)
    {
      ctrl.Attributes.Add("onclick", WindowOpenMaximized(url) + "return false;" + ";");
    }

    /// <summary>
    /// Gives the caller control of every window option. Note the parameter order: height comes
    /// before width, the reverse of the other sized overload.
    /// </summary>
    public static void WindowOpenOnClick(WebControl ctrl, string url, int height, int width, string windowName, bool statusBar, bool toolbar, bool resizable, bool scrollBar, bool menuBar)
    {
      BrowserWindow win;
      win = new BrowserWindow();
      win.URL = url;
      win.WindowHeight = height;
      win.WindowWidth = width;
      win.WindowName = windowName;
      win.StatusBar = statusBar;
      win.ToolBar = toolbar;
      win.ScrollBars = scrollBar;
      win.Resizable = resizable;
      win.MenuBar = menuBar;

      ctrl.Attributes.Add("onclick", win.GetScriptCode(false) + "return false" + ";");
    }

    /// <summary>
    /// Builds the maximized open script with a status bar and no toolbar, scroll bars, resizing or
    /// menu bar, and an empty window name.
    /// </summary>
    private static string WindowOpenMaximized(string url)
    {
      BrowserWindow win;

      win = new BrowserWindow();
      win.URL = url;
      win.WindowName = "";
      win.StatusBar = true;
      win.ToolBar = false;
      win.ScrollBars = false;
      win.Resizable = false;
      win.MenuBar = false;

      return win.GetScriptCodeMaximized(false);
    }

    /// <summary>
    /// Sized popup builder: fixed options, not resizable, with an empty window name.
    /// </summary>
    private static string WindowOpen(string url, int width, int height)
    {
      BrowserWindow win;

      win = new BrowserWindow();
      win.URL = url;
      win.WindowHeight = height;
      win.WindowWidth = width;
      win.WindowName = "";
      win.StatusBar = true;
      win.ToolBar = false;
      win.ScrollBars = false;
      win.Resizable = false;
      win.MenuBar = false;

      return win.GetScriptCode(false);
    }

    /// <summary>
    /// Default-size popup builder; unlike the sized one, this window is resizable.
    /// </summary>
    private static string WindowOpen(string url)
    {
      BrowserWindow win;

      win = new BrowserWindow();
      win.URL = url;
      win.WindowHeight = DefaultWindowHeight;
      win.WindowWidth = DefaultWindowWidth;
      win.WindowName = "";
      win.StatusBar = true;
      win.ToolBar = false;
      win.ScrollBars = false;
      win.Resizable = true;
      win.MenuBar = false;

      return win.GetScriptCode(false);
    }

    /// <summary>
    /// Obtém um registro QueryString e converte para o tipo correspondente passado como parâmetro.
    /// </summary>
    /// <param name="nome">Nome do QueryString</param>
    public static T GetParametro<T>(string nome, TypeCode tipo)
    {
      string vlr;

      // A missing key and an empty value both return default(T), so 0, false or null can't be told
      // apart from an absent parameter.
      if (string.IsNullOrEmpty(System.Web.HttpContext.Current.Request.QueryString[nome]))
        return default(T);
      else
        vlr = System.Web.HttpContext.Current.Request.QueryString[nome];

      // Parses the text with the type picked by the TypeCode and casts it through object to T, so
      // T must be exactly that type. Example: GetParametro<int>("id", TypeCode.Int32) with id=42
      // gives 42; asking for long with TypeCode.Int32 throws InvalidCastException, and text that
      // does not parse throws FormatException.
      switch (tipo)
      {
        case TypeCode.Boolean:
          return (T)(object)bool.Parse(vlr);
        case TypeCode.Byte:
          return (T)(object)byte.Parse(vlr);
        case TypeCode.Char:
          return (T)(object)char.Parse(vlr);
        case TypeCode.DBNull:
          return default(T);
        case TypeCode.DateTime:
          return (T)(object)DateTime.Parse(vlr);
        case TypeCode.Decimal:
          return (T)(object)decimal.Parse(vlr);
        case TypeCode.Double:
          return (T)(object)double.Parse(vlr);
        case TypeCode.Empty:
          return default(T);
        case TypeCode.Int16:
          return (T)(object)Int16.Parse(vlr);
        case TypeCode.Int32:
          return (T)(object)int.Parse(vlr);
        case TypeCode.Int64:
          return (T)(object)long.Parse(vlr);
        case TypeCode.Object:
          return default(T);
        case TypeCode.SByte:
          return (T)(object)sbyte.Parse(vlr);
        case TypeCode.Single:
          return (T)(object)float.Parse(vlr);
        case TypeCode.String:
          return (T)(object)vlr;
        case TypeCode.UInt16:
          return (T)(object)UInt16.Parse(vlr);
        case TypeCode.UInt32:
          return (T)(object)UInt32.Parse(vlr);
        case TypeCode.UInt64:
          return (T)(object)UInt64.Parse(vlr);
        default:
          return default(T);
      }
    }

    /// <summary>
    /// Reads a query-string value as int through ConverteValorSelecionado; -1 signals a missing or
    /// non-numeric value, so a real -1 in the URL can't be told apart from those.
    /// </summary>
    public static int GetParametro(string nome)
    {
      if (System.Web.HttpContext.Current.Request.QueryString[nome] != null)
        return ConverteValorSelecionado(System.Web.HttpContext.Current.Request.QueryString[nome].ToString());

      return -1;
    }

    /// <summary>
    /// Returns the int value of any object whose ToString parses as int, else -1. Example: "17"
    /// gives 17, "abc" and "" give -1, and "3000000000" gives -1 because TryParse fails on
    /// overflow.
    /// </summary>
    public static int ConverteValorSelecionado(object valor)
    {
      if (valor != null)
      {
        if (!string.IsNullOrEmpty(valor.ToString()))
        {
          int parametro = 0;
          // TryParse has already validated the text; the value is parsed again with int.Parse and
          // returned.
          if (int.TryParse(valor.ToString(), out parametro))
            return int.Parse(valor.ToString());
          else
            return -1;
        }
        else
          return -1;
      }
      else
        return -1;
    }

    /// <summary>
    /// Builds a URL with four extra query parameters. Hashtable.Add throws on a duplicate or null
    /// name, and a null value throws later when it is turned to text.
    /// </summary>
    public static string Redirecionar(string pagina, AcoesPagina acao, string nome0, object valor0, string nome1, object valor1, string nome2, object valor2, string nome3, object valor3)
    {
      Hashtable ht;
      ht = new Hashtable(4);

      ht.Add(nome0, valor0);
      ht.Add(nome1, valor1);
      ht.Add(nome2, valor2);
      ht.Add(nome3, valor3);

      return Redirecionar(pagina, acao, ht);
    }

    public static string Redirecionar(string pagina, AcoesPagina acao, string nome0, object valor0, string nome1, object valor1, string nome2, object valor2)
    {
      Hashtable ht;
      ht = new Hashtable(3);

      ht.Add(nome0, valor0);
      ht.Add(nome1, valor1);
      ht.Add(nome2, valor2);

      return Redirecionar(pagina, acao, ht);
    }

    public static string Redirecionar(string pagina, AcoesPagina acao, string nome0, object valor0, string nome1, object valor1)
    {
      Hashtable ht;
      ht = new Hashtable(2);

      ht.Add(nome0, valor0);
      ht.Add(nome1, valor1);

      return Redirecionar(pagina, acao, ht);
    }

    public static string Redirecionar(string pagina, AcoesPagina acao, string nome0, object valor0)
    {
      Hashtable ht;
      ht = new Hashtable(1);

      ht.Add(nome0, valor0);

      return Redirecionar(pagina, acao, ht);
    }

    /// <summary>
    /// Builds a URL without the application-path prefix Redirecionar adds, so a page in another
    /// module can be reached. Keys and values are joined as given, with no URL encoding, so they
    /// must not contain &amp; or = unless already encoded.
    /// </summary>
    public static string RedirecionarOutroModulo(string pagina, AcoesPagina acao, Hashtable parametros)
    {
      string url;

      url = string.Empty;

      // When the site runs at the root, the URL becomes absolute using the current request's
      // scheme and authority (host plus port when not the default); otherwise pagina is used as
      // given.
      if (HttpContext.Current.Request.ApplicationPath == "/")
      {
        url = string.Format("{0}://{1}{2}", HttpContext.Current.Request.Url.Scheme, HttpContext.Current.Request.Url.Authority, pagina);
      }
      else
      {
        url = pagina;
      }

      // The action is sent as its integer value. Example: an action with value 2 adds "?acao=2".
      // Nenhuma sends no acao, and then the parameters start with "?".
      if (acao != AcoesPagina.Nenhuma)
        url = url + "?acao=" + acao.GetHashCode().ToString();

      // Hashtable enumeration order is not insertion order, so the order of parameters in the URL
      // is not fixed. Only the separator before the first pair depends on whether acao was
      // written.
      if (parametros != null && parametros.Count > 0)
      {
        url += acao != AcoesPagina.Nenhuma ? "&" : "?";

        int i = 0;
        // The counter spots the last pair so no trailing & is written. Example: {id=5, tipo=2}
        // gives "id=5&tipo=2" or "tipo=2&id=5".
        foreach (DictionaryEntry par in parametros)
        {
          i++;
          if (parametros.Count == i)
          {
            url = url + par.Key.ToString() + "=" + par.Value.ToString();
          }
          else
          {
            url = url + par.Key.ToString() + "=" + par.Value.ToString() + "&";
          }
        }
      }

      return url;
    }

    /// <summary>
    /// Builds an in-application URL and always adds acao, even for Nenhuma. Example with
    /// application path "/Sis" and pagina "/Cad.aspx": the result is "/Sis/Cad.aspx?acao=" followed
    /// by the action's value.
    /// </summary>
    public static string Redirecionar(string pagina, AcoesPagina acao, Hashtable parametros)
    {
      string url;
      url = string.Empty;

      // Three cases: a root application gives an absolute URL; a pagina that already contains the
      // application path is kept as it is; any other pagina is prefixed with the application path.
      // The containment test uses IndexOf, so a match anywhere in the string counts.
      if (HttpContext.Current.Request.ApplicationPath == "/")
      {
        url = string.Format("{0}://{1}{2}", HttpContext.Current.Request.Url.Scheme, HttpContext.Current.Request.Url.Authority, pagina);
      }
      else if (pagina.IndexOf(HttpContext.Current.Request.ApplicationPath) >= 0)
      {
        url = pagina;
      }
      else
      {
        url = string.Format("{0}{1}", HttpContext.Current.Request.ApplicationPath, pagina);
      }

      // With no parameters the URL ends right after the acao value; with parameters an & always
      // follows, because acao is always present here.
      url = url + "?acao=" + acao.GetHashCode().ToString();

      if (parametros != null && parametros.Count > 0)
      {
        url += "&";

        int i = 0;
        foreach (DictionaryEntry par in parametros)
        {
          i++;
          if (parametros.Count == i)
          {
            url = url + par.Key.ToString() + "=" + par.Value.ToString();
          }
          else
          {
            url = url + par.Key.ToString() + "=" + par.Value.ToString() + "&";
          }
        }
      }

      return url;
    }

    // pega a acao passada na querystring
    public static AcoesPagina GetAcao()
    {
      // Enum.Parse accepts both the member name and its number, so "acao=2" and the name both
      // work. A number with no defined member parses without error, and any other text throws
      // ArgumentException. No acao in the query string gives Nenhuma.
      if (HttpContext.Current.Request.QueryString["acao"] != null)
        return (AcoesPagina)Enum.Parse(typeof(AcoesPagina), HttpContext.Current.Request.QueryString["acao"]);
      else
        return AcoesPagina.Nenhuma;
    }

    /// <summary>
    /// Retorna o DML correspondente a acao
    /// </summary>
    public static string GetDML(AcoesPagina acao)
    {
      // Maps the action to the one-letter code the stored procedures expect; any other action,
      // including Nenhuma, gives an empty string.
      string dml = string.Empty;

      switch (acao)
      {
        case AcoesPagina.Incluir:
          dml = "I";
          break;
        case AcoesPagina.Alterar:
          dml = "A";
          break;
        case AcoesPagina.Excluir:
          dml = "E";
          break;
      }

      return dml;
    }

    // exibir Alertas de mensagens
    public static void Alerta(Control controle, string mensagem)
    {
      // The added text is a literal backslash followed by n, which TextoJavaScript turns into a
      // real line break, so every message ends with a newline. The message is also encoded for use
      // inside a JavaScript string.
      mensagem = mensagem + "\\n";
      // ScriptManager registration also works during partial postbacks inside UpdatePanels.
      // addScriptTags is false because the string carries its own script tags. The key "MSG" is
      // shared with the other alert helpers.
      ScriptManager.RegisterStartupScript(controle, controle.GetType(), "MSG", "<script language='javascript'> alert('" + TextoJavaScript(mensagem) + "');</script>", false);
    }

    /// <summary>
    /// Shows the alert and then sends the browser to url. Both parts sit in one script under the
    /// "MSG" key, so the redirect happens only after the user dismisses the alert.
    /// </summary>
    public static void AlertaRedireciona(Control controle, string mensagem, string url)
    {
      mensagem = mensagem + "\\n";

      StringBuilder sbJs = new StringBuilder();

      sbJs.AppendLine("<script language='javascript'>");
      sbJs.AppendLine("    alert('" + TextoJavaScript(mensagem) + "');");
      // The url is JavaScript-string-encoded, so quotes in it can't end the string literal.
      sbJs.AppendLine("    window.location.href = '" + HttpUtility.JavaScriptStringEncode(url) + "';");
      sbJs.AppendLine("</script>");

      ScriptManager.RegisterStartupScript(controle, controle.GetType(), "MSG", sbJs.ToString(), false);
    }

    // exibir Alertas de mensagens
    public static void Alerta(Page page, string mensagem)
    {
      // Page-level variant for pages without a ScriptManager. The overload without addScriptTags
      // wraps nothing, which is why the string includes its own script tags.
      mensagem = mensagem + "\\n";
      page.ClientScript.RegisterStartupScript(page.GetType(), "MSG", "<script language='javascript'> alert('" + TextoJavaScript(mensagem) + "');</script>");
    }

    // converte o texto para literal de string JavaScript, mantendo as quebras de linha "\n" das mensagens
    private static string TextoJavaScript(string texto)
    {
      // A null text becomes an empty string, so the alert shows a blank line rather than throwing.
      if (texto == null)
        return string.Empty;

      // Turns the two-character sequence backslash-n into a real newline first, then encodes.
      // Example: "Salvo" + backslash-n becomes "Salvo" + newline, which JavaScriptStringEncode
      // writes back as the escape \n inside the quotes, so the browser shows a line break.
      return HttpUtility.JavaScriptStringEncode(texto.Replace("\\n", "\n"));
    }

    /// <summary>
    /// Takes the app-relative path and keeps what follows the last slash. Example:
    /// "~/Cadastro/Cliente.aspx" gives "Cliente.aspx".
    /// </summary>
    public static string GetNamePage(Page page)
    {
      string namePage = page.Request.AppRelativeCurrentExecutionFilePath;
      return namePage.Remove(0, namePage.LastIndexOf('/') + 1);
    }

    public static void RegistraScriptValidacaoData(Page pagina)
    {
      // Registers a client function IsStrData that accepts d/m/y text with 1-2 digit day and month
      // and a 1-4 digit year. It requires year > 1752 and month 1-12, checks the day against the
      // month length, and allows 29 February only in leap years. Example: 29/02/2000 passes,
      // 29/02/1900 fails; the && binds tighter than ||, so the test reads "not divisible by 4, or
      // divisible by 100 but not by 400".
      pagina.ClientScript.RegisterClientScriptBlock(pagina.GetType(), @"validacaoData", @"<script language='javascript'>
		    <!--
                function IsStrData(Dado)
	                {
                    var DiasMes = new Array(31,29,31,30,31,30,31,31,30,31,30,31);
                    var Dia, Mes, Ano;
                    var Result = false;

	                // Pré-analisa o String:
	                if (Dado != '')
		                {
						var v_exp = /^(\d{1,2}\/\d{1,2}\/\d{1,4})$/;
						if (v_exp.test(Dado)){
			                Dia = Dado.split('/')[0];
			                Mes = Dado.split('/')[1];
			                Ano = Dado.split('/')[2];

			                // Analisa Ano e Mês:
			                if ((Ano > 1752) && (Mes >= 1) && (Mes <= 12))
				                {
				                // Analisa Dia:
				                if ((Dia >= 1) && (Dia <= DiasMes[Mes - 1]))
					                {
					                // Analisa os casos não-bissextos:
					                if ((Mes == 2) && ((Ano%4 != 0) || (Ano%100 == 0) && (Ano%400 != 0)))
						                {
						                if (Dia <= 28) Result = true;
						                }
					                else
						                {
						                Result = true;
						                }
					                }
				                }
			                }
		                }		
	                return Result;
	                }	

		    // -->
            </script>");
    }

    /// <summary>
    /// Cuts off decimals toward zero without rounding. Example: 12.3456 with casas = 2 gives
    /// 1234.56, then 1234, then 12.34; -12.3456 gives -12.34.
    /// </summary>
    public static decimal Truncar(decimal valor, int casas)
    {
      double potencia;
      decimal calculo;

      // 10^casas goes through Convert.ToInt32, so casas above 9 overflows int and throws
      // OverflowException. A negative casas rounds to 0, which makes the later division by zero
      // throw.
      potencia = Convert.ToInt32(Math.Pow(10, (double)casas));
      valor *= (decimal)potencia;
      valor = Math.Truncate(valor);
      calculo = valor / (decimal)potencia;

      return calculo;
    }

    /// <summary>
    /// Decomposes the text into base letters plus combining marks (FormD) and drops the marks.
    /// Example: "ação" gives "acao". Characters with no decomposed form, such as "ø", are kept as
    /// they are, and a null text throws.
    /// </summary>
    public static string RemoverAcentos(string texto)
    {
      string comAcento;
      string comAcentoNormalized;
      StringBuilder retorno = new StringBuilder();
      int i;

      comAcento = texto;
      comAcentoNormalized = comAcento.Normalize(NormalizationForm.FormD);

      for (i = 0; i < comAcentoNormalized.Length; i++)
      {
        if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(comAcentoNormalized[i]) != System.Globalization.UnicodeCategory.NonSpacingMark)
          retorno.Append(comAcentoNormalized[i]);
      }

      return retorno.ToString();
    }

    /// <summary>
    /// Turns null or "" into null and leaves anything else unchanged, including whitespace-only
    /// text.
    /// </summary>
    public static string StrEmptyNull(string text)
    {
      if (!string.IsNullOrEmpty(text))
        return text;
      else
        return null;
    }

    #region Controles

    /// <summary>
    /// Resets bound controls for a new record: each TextBoxUtils gets its DefaultValue, and
    /// date-format boxes get today's date in the current culture's short format. Other controls are
    /// searched recursively for more bound controls.
    /// </summary>
    public static void PreparaInclusao(Control page)
    {
      if (page.Controls.Count > 0)
      {
        foreach (Control ctrl in page.Controls)
        {
          // The type tests in this loop look at the container, not at ctrl. For an ordinary
          // container they fall through to recursion into each child, and each child is then
          // handled by the leaf branch below. GetType() == typeof means exact types only, so
          // subclasses of these controls are treated as containers.
          if (page.GetType() == typeof(TextBoxUtils))
          {
            // The "d" format follows the current culture; for example, under pt-BR the result
            // looks like 25/12/2024.
            if (((TextBoxUtils)page).Formato != TextBoxUtils.Formatacao.Data)
              ((TextBoxUtils)page).Text = ((TextBoxUtils)page).DefaultValue;
            else
              ((TextBoxUtils)page).Text = DateTime.Now.ToString("d", System.Globalization.CultureInfo.CurrentCulture);
          }
          else
          {
            if (page.GetType() == typeof(CheckBoxUtils))
            {
              ((CheckBoxUtils)page).Checked = ((CheckBoxUtils)page).Checked;
            }
            else
            {
              if (page.GetType() == typeof(RadioButtonListUtils))
              {
                ((RadioButtonListUtils)page).SelectedIndex = ((RadioButtonListUtils)page).SelectedIndex;
              }
              else
              {
                PreparaInclusao(ctrl);
              }
            }
          }
        }
      }
      else
      {
        // A control with no children is itself the field to reset; this branch is where recursion
        // normally ends.
        if (page.GetType() == typeof(TextBoxUtils))
        {
          if (((TextBoxUtils)page).Formato != TextBoxUtils.Formatacao.Data)
            ((TextBoxUtils)page).Text = ((TextBoxUtils)page).DefaultValue;
          else
            ((TextBoxUtils)page).Text = DateTime.Now.ToString("d", System.Globalization.CultureInfo.CurrentCulture);
        }
        else
        {
          if (page.GetType() == typeof(CheckBoxUtils))
          {
            ((CheckBoxUtils)page).Checked = ((CheckBoxUtils)page).Checked;
          }
          else
          {
            if (page.GetType() == typeof(RadioButtonListUtils))
            {
              ((RadioButtonListUtils)page).SelectedIndex = ((RadioButtonListUtils)page).SelectedIndex;
            }
          }
        }
      }
    }

    /// <summary>
    /// Loads one DataRow into the bound controls of a tree. Text boxes get the column text,
    /// drop-down lists and radio lists get a selection, and check boxes get a checked state.
    /// Controls bound to another table or column are left alone.
    /// </summary>
    public static void PreparaAlteracao(Control page, DataRow dr)
    {
      if (page.Controls.Count > 0)
      {
        foreach (Control ctrl in page.Controls)
        {
          if (page.GetType() == typeof(TextBoxUtils))
          {
            // Binding rule: DataMember must equal the row's table name and DataField must name an
            // existing column. The column's ColumnName is read, so a missing column throws
            // NullReferenceException. The indexer also finds names that differ only in case; the
            // ColumnName equality rejects those.
            if (((TextBoxUtils)page).DataMember != null && ((TextBoxUtils)page).DataMember != string.Empty &&
                ((TextBoxUtils)page).DataMember == dr.Table.TableName &&
                ((TextBoxUtils)page).DataField != null && ((TextBoxUtils)page).DataField != string.Empty &&
                ((TextBoxUtils)page).DataField == dr.Table.Columns[((TextBoxUtils)page).DataField].ColumnName)
            {
              // DBNull and empty text both clear the box, so a stale value from earlier is not
              // kept.
              if (dr[((TextBoxUtils)page).DataField] != DBNull.Value)
              {
                if (Convert.ToString(dr[((TextBoxUtils)page).DataField]) != string.Empty)
                {
                  // Date columns are shown as short dates in the current culture; all other types
                  // use the value's ToString.
                  if (dr.Table.Columns[((TextBoxUtils)page).DataField].DataType != typeof(DateTime))
                  {
                    ((TextBoxUtils)page).Text = dr[((TextBoxUtils)page).DataField].ToString();
                  }
                  else
                  {
                    DateTime data = (DateTime)dr[((TextBoxUtils)page).DataField];
                    ((TextBoxUtils)page).Text = data.ToString("d", System.Globalization.CultureInfo.CurrentCulture);
                  }
                }
                else
                {
                  ((TextBoxUtils)page).Text = string.Empty;
                }
              }
              else
              {
                ((TextBoxUtils)page).Text = string.Empty;
              }
            }
          }
          else
          {
            if (page.GetType() == typeof(DropDownListUtils))
            {
              if (((DropDownListUtils)page).Tabela != null && ((DropDownListUtils)page).Tabela != string.Empty &&
                  ((DropDownListUtils)page).Tabela == dr.Table.TableName &&
                  ((DropDownListUtils)page).Campo != null && ((DropDownListUtils)page).Campo != string.Empty &&
                  ((DropDownListUtils)page).Campo == dr.Table.Columns[((DropDownListUtils)page).Campo].ColumnName)
              {
                // Boolean columns map to the item values "1" and "0", so such lists must contain
                // items with those values.
                if (dr.Table.Columns[((DropDownListUtils)page).Campo].DataType == typeof(Boolean))
                {
                  if (dr[((DropDownListUtils)page).Campo].ToString() == "True")
                    ((DropDownListUtils)page).SelectedValue = "1";
                  else
                    ((DropDownListUtils)page).SelectedValue = "0";
                }
                else
                {
                  if (dr[((DropDownListUtils)page).Campo] != DBNull.Value)
                  {
                    ListItem item = new ListItem();
                    // The value is selected only if an item with that exact text exists, since
                    // assigning an unknown SelectedValue throws. A value not in the list leaves
                    // the current selection as it is.
                    if (((DropDownListUtils)page).Items.FindByValue(dr[((DropDownListUtils)page).Campo].ToString()) != null)
                      ((DropDownListUtils)page).SelectedValue = dr[((DropDownListUtils)page).Campo].ToString();
                  }
                }
              }
            }
            else
            {
              if (page.GetType() == typeof(CheckBoxUtils))
              {
                if (((CheckBoxUtils)page).DataMember != null && ((CheckBoxUtils)page).DataMember != string.Empty &&
                    ((CheckBoxUtils)page).DataMember == dr.Table.TableName &&
                    ((CheckBoxUtils)page).DataField != null && ((CheckBoxUtils)page).DataField != string.Empty &&
                    ((CheckBoxUtils)page).DataField == dr.Table.Columns[((CheckBoxUtils)page).DataField].ColumnName)
                {
                  // Boolean columns are tested through their text "True". Decimal or int columns
                  // count as checked only when their text is exactly "1", so a decimal stored as
                  // 1.0 shows as unchecked. Other column types leave Checked unchanged.
                  if (dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(Boolean))
                  {
                    if (dr[((CheckBoxUtils)page).DataField].ToString() == "True")
                      ((CheckBoxUtils)page).Checked = true;
                    else
                      ((CheckBoxUtils)page).Checked = false;
                  }
                  else
                  {
                    if (dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(decimal) || dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(int))
                    {
                      if (dr[((CheckBoxUtils)page).DataField].ToString() == "1")
                        ((CheckBoxUtils)page).Checked = true;
                      else
                        ((CheckBoxUtils)page).Checked = false;
                    }
                  }
                }
              }
              else
              {
                if (page.GetType() == typeof(RadioButtonListUtils))
                {
                  // There is no DBNull check here: DBNull's text is empty, so FindByValue looks
                  // for an item with an empty value.
                  if (((RadioButtonListUtils)page).Tabela != null && ((RadioButtonListUtils)page).Tabela != string.Empty &&
                      ((RadioButtonListUtils)page).Tabela == dr.Table.TableName &&
                      ((RadioButtonListUtils)page).Campo != null && ((RadioButtonListUtils)page).Campo != string.Empty &&
                      ((RadioButtonListUtils)page).Campo == dr.Table.Columns[((RadioButtonListUtils)page).Campo].ColumnName)
                  {
                    ListItem item = new ListItem();
                    if (((RadioButtonListUtils)page).Items.FindByValue(dr[((RadioButtonListUtils)page).Campo].ToString()) != null)
                      ((RadioButtonListUtils)page).SelectedValue = dr[((RadioButtonListUtils)page).Campo].ToString();
                  }
                }
                else
                {
                  // caso não, vai executando novamente a funcao recursiva - PreparaAlteracao
                  PreparaAlteracao(ctrl, dr);
                }
              }
            }
          }
        }
      }
      else
      {
        // Leaf handling, the same rules as above applied to a control with no children. Recursion
        // from a container normally ends here.
        if (page.GetType() == typeof(TextBoxUtils))
        {
          if (((TextBoxUtils)page).DataMember != null && ((TextBoxUtils)page).DataMember != string.Empty &&
              ((TextBoxUtils)page).DataMember == dr.Table.TableName &&
              ((TextBoxUtils)page).DataField != null && ((TextBoxUtils)page).DataField != string.Empty &&
              ((TextBoxUtils)page).DataField == dr.Table.Columns[((TextBoxUtils)page).DataField].ColumnName)
          {
            if (dr[((TextBoxUtils)page).DataField] != DBNull.Value)
            {
              if (Convert.ToString(dr[((TextBoxUtils)page).DataField]) != string.Empty)
              {
                if (dr.Table.Columns[((TextBoxUtils)page).DataField].DataType != typeof(DateTime))
                {
                  ((TextBoxUtils)page).Text = dr[((TextBoxUtils)page).DataField].ToString();
                }
                else
                {
                  DateTime data = (DateTime)dr[((TextBoxUtils)page).DataField];
                  ((TextBoxUtils)page).Text = data.ToString("d", System.Globalization.CultureInfo.CurrentCulture);
                }
              }
              else
              {
                ((TextBoxUtils)page).Text = string.Empty;
              }
            }
            else
            {
              ((TextBoxUtils)page).Text = string.Empty;
            }
          }
        }
        else
        {
          if (page.GetType() == typeof(DropDownListUtils))
          {
            if (((DropDownListUtils)page).Tabela != null && ((DropDownListUtils)page).Tabela != string.Empty &&
                ((DropDownListUtils)page).Tabela == dr.Table.TableName &&
                ((DropDownListUtils)page).Campo != null && ((DropDownListUtils)page).Campo != string.Empty &&
                ((DropDownListUtils)page).Campo == dr.Table.Columns[((DropDownListUtils)page).Campo].ColumnName)
            {
              if (dr.Table.Columns[((DropDownListUtils)page).Campo].DataType == typeof(Boolean))
              {
                if (dr[((DropDownListUtils)page).Campo].ToString() == "True")
                  ((DropDownListUtils)page).SelectedValue = "1";
                else
                  ((DropDownListUtils)page).SelectedValue = "0";
              }
              else
              {
                if (dr[((DropDownListUtils)page).Campo] != DBNull.Value)
                {
                  ListItem item = new ListItem();
                  if (((DropDownListUtils)page).Items.FindByValue(dr[((DropDownListUtils)page).Campo].ToString()) != null)
                    ((DropDownListUtils)page).SelectedValue = dr[((DropDownListUtils)page).Campo].ToString();
                }
              }
            }
          }
          else
          {
            if (page.GetType() == typeof(CheckBoxUtils))
            {
              if (((CheckBoxUtils)page).DataMember != null && ((CheckBoxUtils)page).DataMember != string.Empty &&
                  ((CheckBoxUtils)page).DataMember == dr.Table.TableName &&
                  ((CheckBoxUtils)page).DataField != null && ((CheckBoxUtils)page).DataField != string.Empty &&
                  ((CheckBoxUtils)page).DataField == dr.Table.Columns[((CheckBoxUtils)page).DataField].ColumnName)
              {
                if (dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(Boolean))
                {
                  if (dr[((CheckBoxUtils)page).DataField].ToString() == "True")
                    ((CheckBoxUtils)page).Checked = true;
                  else
                    ((CheckBoxUtils)page).Checked = false;
                }
                else
                {
                  if (dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(decimal) || dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(int))
                  {
                    if (dr[((CheckBoxUtils)page).DataField].ToString() == "1")
                      ((CheckBoxUtils)page).Checked = true;
                    else
                      ((CheckBoxUtils)page).Checked = false;
                  }
                }
              }
            }
            else
            {
              if (page.GetType() == typeof(RadioButtonListUtils))
              {
                if (((RadioButtonListUtils)page).Tabela != null && ((RadioButtonListUtils)page).Tabela != string.Empty &&
                    ((RadioButtonListUtils)page).Tabela == dr.Table.TableName &&
                    ((RadioButtonListUtils)page).Campo != null && ((RadioButtonListUtils)page).Campo != string.Empty &&
                    ((RadioButtonListUtils)page).Campo == dr.Table.Columns[((RadioButtonListUtils)page).Campo].ColumnName)
                {
                  ListItem item = new ListItem();
                  if (((RadioButtonListUtils)page).Items.FindByValue(dr[((RadioButtonListUtils)page).Campo].ToString()) != null)
                    ((RadioButtonListUtils)page).SelectedValue = dr[((RadioButtonListUtils)page).Campo].ToString();
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Same loading as PreparaAlteracao, then disables each TextBoxUtils, DropDownListUtils,
    /// CheckBoxUtils and RadioButtonListUtils it reaches, so the form becomes read-only. Disabling
    /// happens even when the control is bound to another table or column.
    /// </summary>
    public static void PreparaVisualizacao(Control page, DataRow dr)
    {
      if (page.Controls.Count > 0)
      {
        foreach (Control ctrl in page.Controls)
        {
          // As in the other tree walkers, these tests look at the container; an ordinary container
          // only recurses into its children.
          if (page.GetType() == typeof(TextBoxUtils))
          {
            if (((TextBoxUtils)page).DataMember != null && ((TextBoxUtils)page).DataMember != string.Empty &&
                ((TextBoxUtils)page).DataMember == dr.Table.TableName &&
                ((TextBoxUtils)page).DataField != null && ((TextBoxUtils)page).DataField != string.Empty &&
                ((TextBoxUtils)page).DataField == dr.Table.Columns[((TextBoxUtils)page).DataField].ColumnName)
            {
              if (dr[((TextBoxUtils)page).DataField] != System.DBNull.Value)
              {
                if (System.Convert.ToString(dr[((TextBoxUtils)page).DataField]) != string.Empty)
                {
                  if (dr.Table.Columns[((TextBoxUtils)page).DataField].DataType != typeof(DateTime))
                  {
                    ((TextBoxUtils)page).Text = dr[((TextBoxUtils)page).DataField].ToString();
                  }
                  else
                  {
                    DateTime data = (DateTime)dr[((TextBoxUtils)page).DataField];
                    ((TextBoxUtils)page).Text = data.ToString("d", System.Globalization.CultureInfo.CurrentCulture);
                  }
                }
                else
                {
                  ((TextBoxUtils)page).Text = string.Empty;
                }
              }
              else
              {
                ((TextBoxUtils)page).Text = string.Empty;
              }
            }

            // seta o TextBox como Indisponivel
            ((TextBoxUtils)page).Enabled = false;
          }
          else
          {
            if (page.GetType() == typeof(DropDownListUtils))
            {
              if (((DropDownListUtils)page).Tabela != null && ((DropDownListUtils)page).Tabela != string.Empty &&
                  ((DropDownListUtils)page).Tabela == dr.Table.TableName &&
                  ((DropDownListUtils)page).Campo != null && ((DropDownListUtils)page).Campo != string.Empty &&
                  ((DropDownListUtils)page).Campo == dr.Table.Columns[((DropDownListUtils)page).Campo].ColumnName)
              {
                if (dr.Table.Columns[((DropDownListUtils)page).Campo].DataType == typeof(Boolean))
                {
                  if (dr[((DropDownListUtils)page).Campo].ToString() == "True")
                    ((DropDownListUtils)page).SelectedValue = "1";
                  else
                    ((DropDownListUtils)page).SelectedValue = "0";
                }
                else
                {
                  if (dr[((DropDownListUtils)page).Campo] != DBNull.Value)
                  {
                    ListItem item = new ListItem();
                    if (((DropDownListUtils)page).Items.FindByValue(dr[((DropDownListUtils)page).Campo].ToString()) != null)
                      ((DropDownListUtils)page).SelectedValue = dr[((DropDownListUtils)page).Campo].ToString();
                  }
                }
              }

              // seta o DropDownList como Indisponivel
              ((DropDownListUtils)page).Enabled = false;
            }
            else
            {
              if (page.GetType() == typeof(CheckBoxUtils))
              {
                if (((CheckBoxUtils)page).DataMember != null && ((CheckBoxUtils)page).DataMember != string.Empty &&
                    ((CheckBoxUtils)page).DataMember == dr.Table.TableName &&
                    ((CheckBoxUtils)page).DataField != null && ((CheckBoxUtils)page).DataField != string.Empty &&
                    ((CheckBoxUtils)page).DataField == dr.Table.Columns[((CheckBoxUtils)page).DataField].ColumnName)
                {
                  if (dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(Boolean))
                  {
                    if (dr[((CheckBoxUtils)page).DataField].ToString() == "True")
                      ((CheckBoxUtils)page).Checked = true;
                    else
                      ((CheckBoxUtils)page).Checked = false;
                  }
                  else
                  {
                    if (dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(decimal) || dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(int))
                    {
                      if (dr[((CheckBoxUtils)page).DataField].ToString() == "1")
                        ((CheckBoxUtils)page).Checked = true;
                      else
                        ((CheckBoxUtils)page).Checked = false;
                    }
                  }
                }

                // seta o CheckBox como Indisponivel
                ((CheckBoxUtils)page).Enabled = false;
              }
              else
              {
                if (page.GetType() == typeof(RadioButtonListUtils))
                {
                  if (((RadioButtonListUtils)page).Tabela != null && ((RadioButtonListUtils)page).Tabela != string.Empty &&
                      ((RadioButtonListUtils)page).Tabela == dr.Table.TableName &&
                      ((RadioButtonListUtils)page).Campo != null && ((RadioButtonListUtils)page).Campo != string.Empty &&
                      ((RadioButtonListUtils)page).Campo == dr.Table.Columns[((RadioButtonListUtils)page).Campo].ColumnName)
                  {
                    ListItem item = new ListItem();
                    if (((RadioButtonListUtils)page).Items.FindByValue(dr[((RadioButtonListUtils)page).Campo].ToString()) != null)
                      ((RadioButtonListUtils)page).SelectedValue = dr[((RadioButtonListUtils)page).Campo].ToString();
                  }

                  // seta o RadioButtonList como Indisponivel
                  ((RadioButtonListUtils)page).Enabled = false;
                }
                else
                {
                  // caso nao, vai executando novamente a funcao recursiva - PreparaVisualizacao
                  PreparaVisualizacao(ctrl, dr);
                }
              }
            }
          }
        }
      }
      else
      {
        // Leaf branch: fills the control and disables it. This is where recursion stops.
        if (page.GetType() == typeof(TextBoxUtils))
        {
          if (((TextBoxUtils)page).DataMember != null && ((TextBoxUtils)page).DataMember != string.Empty &&
              ((TextBoxUtils)page).DataMember == dr.Table.TableName &&
              ((TextBoxUtils)page).DataField != null && ((TextBoxUtils)page).DataField != string.Empty &&
              ((TextBoxUtils)page).DataField == dr.Table.Columns[((TextBoxUtils)page).DataField].ColumnName)
          {
            if (dr[((TextBoxUtils)page).DataField] != System.DBNull.Value)
            {
              if (Convert.ToString(dr[((TextBoxUtils)page).DataField]) != string.Empty)
              {
                if (dr.Table.Columns[((TextBoxUtils)page).DataField].DataType != typeof(DateTime))
                {
                  ((TextBoxUtils)page).Text = dr[((TextBoxUtils)page).DataField].ToString();
                }
                else
                {
                  DateTime data = (DateTime)dr[((TextBoxUtils)page).DataField];
                  ((TextBoxUtils)page).Text = data.ToString("d", System.Globalization.CultureInfo.CurrentCulture);
                }
              }
              else
              {
                ((TextBoxUtils)page).Text = string.Empty;
              }
            }
            else
            {
              ((TextBoxUtils)page).Text = string.Empty;
            }
          }

          // seta o TextBox como Indisponivel
          ((TextBoxUtils)page).Enabled = false;
        }
        else
        {
          if (page.GetType() == typeof(DropDownListUtils))
          {
            if (((DropDownListUtils)page).Tabela != null && ((DropDownListUtils)page).Tabela != string.Empty &&
                ((DropDownListUtils)page).Tabela == dr.Table.TableName &&
                ((DropDownListUtils)page).Campo != null && ((DropDownListUtils)page).Campo != string.Empty &&
                ((DropDownListUtils)page).Campo == dr.Table.Columns[((DropDownListUtils)page).Campo].ColumnName)
            {
              if (dr.Table.Columns[((DropDownListUtils)page).Campo].DataType == typeof(Boolean))
              {
                if (dr[((DropDownListUtils)page).Campo].ToString() == "True")
                  ((DropDownListUtils)page).SelectedValue = "1";
                else
                  ((DropDownListUtils)page).SelectedValue = "0";
              }
              else
              {
                if (dr[((DropDownListUtils)page).Campo] != DBNull.Value)
                {
                  ListItem item = new ListItem();
                  if (((DropDownListUtils)page).Items.FindByValue(dr[((DropDownListUtils)page).Campo].ToString()) != null)
                    ((DropDownListUtils)page).SelectedValue = dr[((DropDownListUtils)page).Campo].ToString();
                }
              }
            }

            // seta o DropDownList como Indisponivel
            ((DropDownListUtils)page).Enabled = false;
          }
          else
          {
            if (page.GetType() == typeof(CheckBoxUtils))
            {
              if (((CheckBoxUtils)page).DataMember != null && ((CheckBoxUtils)page).DataMember != string.Empty &&
                  ((CheckBoxUtils)page).DataMember == dr.Table.TableName &&
                  ((CheckBoxUtils)page).DataField != null && ((CheckBoxUtils)page).DataField != string.Empty &&
                  ((CheckBoxUtils)page).DataField == dr.Table.Columns[((CheckBoxUtils)page).DataField].ColumnName)
              {
                if (dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(Boolean))
                {
                  if (dr[((CheckBoxUtils)page).DataField].ToString() == "True")
                    ((CheckBoxUtils)page).Checked = true;
                  else
                    ((CheckBoxUtils)page).Checked = false;
                }
                else
                {
                  if (dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(decimal) || dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(int))
                  {
                    if (dr[((CheckBoxUtils)page).DataField].ToString() == "1")
                      ((CheckBoxUtils)page).Checked = true;
                    else
                      ((CheckBoxUtils)page).Checked = false;
                  }
                }
              }

              // seta o CheckBox como Indisponivel
              ((CheckBoxUtils)page).Enabled = false;
            }
            else
            {
              if (page.GetType() == typeof(RadioButtonListUtils))
              {
                if (((RadioButtonListUtils)page).Tabela != null && ((RadioButtonListUtils)page).Tabela != string.Empty &&
                    ((RadioButtonListUtils)page).Tabela == dr.Table.TableName &&
                    ((RadioButtonListUtils)page).Campo != null && ((RadioButtonListUtils)page).Campo != string.Empty &&
                    ((RadioButtonListUtils)page).Campo == dr.Table.Columns[((RadioButtonListUtils)page).Campo].ColumnName)
                {
                  ListItem item = new ListItem();
                  if (((RadioButtonListUtils)page).Items.FindByValue(dr[((RadioButtonListUtils)page).Campo].ToString()) != null)
                    ((RadioButtonListUtils)page).SelectedValue = dr[((RadioButtonListUtils)page).Campo].ToString();
                }

                // seta o RadioButtonList como Indisponivel
                ((RadioButtonListUtils)page).Enabled = false;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Validar os campos que nao podem ficar em branco e os campos data
    /// </summary>
    /// <param name="page">controle que contem os filhos que serao verificados</param>
    /// <returns>vazio = sucesso, caso tenha alguma msg eh pq nao passou na validacao</returns>
    public static string ValidaPreenchimento(Control page)
    {
      StringBuilder mensagem;

      mensagem = new StringBuilder();

      // Without a row only the control-level rules apply: Required, SomenteNumeros and the date
      // format. Column nullability and column types are not checked.
      ValidaPreenchimento(page, null, mensagem);

      return mensagem.ToString();
    }

    /// <summary>
    /// Validar os campos que nao podem ficar em branco e os campos data
    /// </summary>
    /// <param name="page">controle que contem os filhos que serao verificados</param>
    /// <param name="dr">linha de dados para ser verificado que os campos não aceitam NULL</param>
    /// <returns>vazio = sucesso, caso tenha alguma msg eh pq nao passou na validacao</returns>
    public static string ValidaPreenchimento(Control page, DataRow dr)
    {
      StringBuilder mensagem;

      mensagem = new StringBuilder();

      // With a row, columns that don't allow DBNull also count as required, and decimal, int or
      // DateTime columns get type checks. Controls bound to missing columns add a message of their
      // own.
      ValidaPreenchimento(page, dr, mensagem);

      return mensagem.ToString();
    }

    #endregion Controles

    #region Controles DropDownList

    // Montar Lista de For DropDownList
    public static ListItem[] MontaListaDropDown(DataTable dataSource, string dataValueField, string dataTextField)
    {
      // Builds n + 1 items for n rows, with an empty first item that means "no selection".
      // Example: 3 rows give 4 items, index 0 blank. Validation treats that blank value as not
      // filled.
      ListItem[] list = new ListItem[((dataSource.Rows.Count) + 1)];

      for (int i = 0; i < (dataSource.Rows.Count) + 1; i++)
      {
        ListItem itemAux = new ListItem();
        // The blank item has empty Value and Text; the row at index i - 1 fills item i.
        if (i == 0)
        {
          itemAux.Value = "";
          itemAux.Text = "";
        }
        else
        {
          itemAux.Value = dataSource.Rows[i - 1][dataValueField].ToString();
          itemAux.Text = dataSource.Rows[i - 1][dataTextField].ToString();
        }
        list.SetValue(itemAux, i);
      }
      return list;
    }

    public static ListItem[] MontaListaDropDown(DataRow[] dataSource, string dataValueField, string dataTextField)
    {
      // Same list built from a DataRow array, for example the result of DataTable.Select; the
      // blank first item is included here too.
      ListItem[] list = new ListItem[((dataSource.Length) + 1)];

      for (int i = 0; i < (dataSource.Length) + 1; i++)
      {
        ListItem itemAux = new ListItem();
        if (i == 0)
        {
          itemAux.Value = "";
          itemAux.Text = "";
        }
        else
        {
          itemAux.Value = dataSource[i - 1][dataValueField].ToString();
          itemAux.Text = dataSource[i - 1][dataTextField].ToString();
        }
        list.SetValue(itemAux, i);
      }
      return list;
    }

    public static ListItem[] MontaListaDropDown(DropDownList dropDown)
    {
      // Copies Value and Text into new ListItem objects, so the array does not share items with
      // the source list; Selected, Enabled and attributes are not copied.
      ListItem[] list = new ListItem[dropDown.Items.Count];

      for (int i = 0; i < dropDown.Items.Count; i++)
      {
        ListItem itemAux = new ListItem();
        itemAux.Value = dropDown.Items[i].Value;
        itemAux.Text = dropDown.Items[i].Text;
        list.SetValue(itemAux, i);
      }
      return list;
    }

    #endregion Controles DropDownList

    #region SPs

    /// <summary>
    /// Copies control values into the row (skipped for deletes, and when page is null) and runs the
    /// row's stored procedure on its own connection. Every column, except read-only ones, is sent
    /// as a parameter.
    /// </summary>
    public static void Gravar(Control page, DataRow dr, AcoesPagina acao, string ConnectionStrings)
    {
      try
      {
        // Deletes send the row's original values, so there is nothing to copy from the controls.
        if (acao != AcoesPagina.Excluir && page != null)
        {
          PreparaGravacao(page, dr, acao);
        }
        Exec_sp(dr, acao, dr.Table.Columns.Count, ConnectionStrings);
      }
      catch (Exception e)
      {
        // Validation messages from PreparaGravacao and database errors both come back as a plain
        // Exception with the original message only.
        throw new Exception(e.Message);
      }
    }

    /// <summary>
    /// Runs inside the caller's OLE DB transaction and returns the procedure's output text. Commit,
    /// rollback and closing the connection stay with the caller.
    /// </summary>
    public static string Gravar(Control page, DataRow dr, AcoesPagina acao, OleDbConnection cnx, OleDbTransaction tran)
    {
      try
      {
        if (acao != AcoesPagina.Excluir && page != null)
        {
          PreparaGravacao(page, dr, acao);
        }
        return Exec_sp_Retorna(dr, acao, dr.Table.Columns.Count, cnx, tran);
      }
      catch (Exception msg)
      {
        throw new Exception(msg.Message);
      }
    }
    /// <summary>
    /// OracleClient version of the above, also returning the procedure's output text and leaving
    /// the transaction to the caller.
    /// </summary>
    public static string Gravar(Control page, DataRow dr, AcoesPagina acao, OracleConnection cnx, OracleTransaction tran)
    {
      try
      {
        if (acao != AcoesPagina.Excluir && page != null)
        {
          PreparaGravacao(page, dr, acao);
        }
        return Exec_sp_Retorna(dr, acao, dr.Table.Columns.Count, cnx, tran);
      }
      catch (Exception msg)
      {
        throw new Exception(msg.Message);
      }
    }

    /// <summary>
    /// Saves every pending change of a table in one transaction it owns. Deletes run first, then
    /// updates, then inserts. Any failure rolls everything back, and the connection is closed in
    /// all cases. The connection string always goes to an OleDbConnection.
    /// </summary>
    public static void Gravar(DataTable dt, string ConnectionStrings)
    {
      if (dt != null)
      {
        OleDbConnection cnx;
        cnx = new OleDbConnection(ConnectionStrings);
        cnx.Open();

        OleDbTransaction tran;
        tran = cnx.BeginTransaction();

        try
        {
          int i;
          DataRow[] rowsDel;

          // An empty filter and sort with a row-state filter returns every deleted row. Deleting
          // first frees keys that updated or inserted rows might reuse.
          rowsDel = dt.Select("", "", DataViewRowState.Deleted);
          for (i = 0; i < rowsDel.Length; i++)
          {
            Exec_sp(rowsDel[i], AcoesPagina.Excluir, rowsDel[i].Table.Columns.Count, cnx, tran);
          }

          DataRow[] rowsModif;
          // ModifiedOriginal selects modified rows; reading them without a version gives their
          // current values, which are what is sent for updates.
          rowsModif = dt.Select("", "", DataViewRowState.ModifiedOriginal);

          for (i = 0; i < rowsModif.Length; i++)
          {
            Exec_sp(rowsModif[i], AcoesPagina.Alterar, rowsModif[i].Table.Columns.Count, cnx, tran);
          }

          DataRow[] rowsIns;
          rowsIns = dt.Select("", "", DataViewRowState.Added);

          for (i = 0; i < rowsIns.Length; i++)
          {
            Exec_sp(rowsIns[i], AcoesPagina.Incluir, rowsIns[i].Table.Columns.Count, cnx, tran);
          }

          // Commits only after all three groups succeed. AcceptChanges is not called, so the table
          // still shows the same pending changes afterwards.
          tran.Commit();
        }
        catch (Exception ex)
        {
          // Rollback undoes every procedure already run in this batch, then the error is passed on
          // with only its message.
          tran.Rollback();
          throw new Exception(ex.Message);
        }
        finally
        {
          cnx.Close();
        }
      }
    }

    /// <summary>
    /// Same three-phase save on a caller-owned OLE DB connection and transaction. RetorValor picks
    /// the executor that also binds an output Retorno parameter; the text it returns is not kept
    /// here.
    /// </summary>
    public static void Gravar(DataTable dt, OleDbConnection cnx, OleDbTransaction tran, bool RetorValor)
    {
      /// <summary>
      /// Caso a procedure retorne valor como por exemplo um incremento ou no caso do Apontamento produtivo
      /// um retorno confimando que é permitido ou não inserir mais padrões para um produto se caso já estiver
      /// login do operador presente, para expecificar usar no parametro o RetorValor = true, caso não RetorValor = false
      /// </summary>
      try
      {
        if (dt != null)
        {
          int i;
          DataRow[] rowsDel;

          rowsDel = dt.Select("", "", DataViewRowState.Deleted);
          for (i = 0; i < rowsDel.Length; i++)
          {
            // RejectChanges turns the deleted row back into an unchanged row with its original
            // values. The caller's table therefore no longer holds these rows as deleted after the
            // call.
            rowsDel[i].RejectChanges();
            // With RetorValor false the procedure is called without the extra output parameter, so
            // procedures that declare one must use true.
            if (RetorValor == false)
            {
              Exec_sp(rowsDel[i], AcoesPagina.Excluir, rowsDel[i].Table.Columns.Count, cnx, tran);
            }
            else
            {
              Exec_sp_Retorna(rowsDel[i], AcoesPagina.Excluir, rowsDel[i].Table.Columns.Count, cnx, tran);
            }
          }

          DataRow[] rowsModif;
          rowsModif = dt.Select("", "", DataViewRowState.ModifiedOriginal);
          for (i = 0; i < rowsModif.Length; i++)
          {
            if (RetorValor == false)
            {
              Exec_sp(rowsModif[i], AcoesPagina.Alterar, rowsModif[i].Table.Columns.Count, cnx, tran);
            }
            else
            {
              Exec_sp_Retorna(rowsModif[i], AcoesPagina.Alterar, rowsModif[i].Table.Columns.Count, cnx, tran);
            }
          }

          DataRow[] rowsIns;
          rowsIns = dt.Select("", "", DataViewRowState.Added);
          for (i = 0; i < rowsIns.Length; i++)
          {
            if (RetorValor == false)
            {
              Exec_sp(rowsIns[i], AcoesPagina.Incluir, rowsIns[i].Table.Columns.Count, cnx, tran);
            }
            else
            {
              Exec_sp_Retorna(rowsIns[i], AcoesPagina.Incluir, rowsIns[i].Table.Columns.Count, cnx, tran);
            }
          }
        }
      }
      catch (Exception ex)
      {
        throw new Exception(ex.Message);
      }
    }

    /// <summary>
    /// OracleClient counterpart of the RetorValor overload; deleted rows are also restored with
    /// RejectChanges before their procedure runs.
    /// </summary>
    public static void Gravar(DataTable dt, OracleConnection cnx, OracleTransaction tran, bool RetorValor)
    {
      /// <summary>
      /// Caso a procedure retorne valor como por exemplo um incremento ou no caso do Apontamento produtivo
      /// um retorno confimando que é permitido ou não inserir mais padrões para um produto se caso já estiver
      /// login do operador presente, para expecificar usar no parametro o RetorValor = true, caso não RetorValor = false
      /// </summary>
      try
      {
        if (dt != null)
        {
          int i;
          DataRow[] rowsDel;

          rowsDel = dt.Select("", "", DataViewRowState.Deleted);
          for (i = 0; i < rowsDel.Length; i++)
          {
            rowsDel[i].RejectChanges();
            if (RetorValor == false)
            {
              Exec_sp(rowsDel[i], AcoesPagina.Excluir, rowsDel[i].Table.Columns.Count, cnx, tran);
            }
            else
            {
              Exec_sp_Retorna(rowsDel[i], AcoesPagina.Excluir, rowsDel[i].Table.Columns.Count, cnx, tran);
            }
          }

          DataRow[] rowsModif;
          rowsModif = dt.Select("", "", DataViewRowState.ModifiedOriginal);
          for (i = 0; i < rowsModif.Length; i++)
          {
            if (RetorValor == false)
            {
              Exec_sp(rowsModif[i], AcoesPagina.Alterar, rowsModif[i].Table.Columns.Count, cnx, tran);
            }
            else
            {
              Exec_sp_Retorna(rowsModif[i], AcoesPagina.Alterar, rowsModif[i].Table.Columns.Count, cnx, tran);
            }
          }

          DataRow[] rowsIns;
          rowsIns = dt.Select("", "", DataViewRowState.Added);
          for (i = 0; i < rowsIns.Length; i++)
          {
            if (RetorValor == false)
            {
              Exec_sp(rowsIns[i], AcoesPagina.Incluir, rowsIns[i].Table.Columns.Count, cnx, tran);
            }
            else
            {
              Exec_sp_Retorna(rowsIns[i], AcoesPagina.Incluir, rowsIns[i].Table.Columns.Count, cnx, tran);
            }
          }
        }
      }
      catch (Exception ex)
      {
        throw new Exception(ex.Message);
      }
    }

    /// <summary>
    /// Three-phase save on a caller-owned OLE DB transaction without output parameters. The caller
    /// commits or rolls back, and deleted rows end up restored in the table.
    /// </summary>
    public static void Gravar(DataTable dt, OleDbConnection cnx, OleDbTransaction tran)
    {
      try
      {
        if (dt != null)
        {
          int i;
          DataRow[] rowsDel;

          rowsDel = dt.Select("", "", DataViewRowState.Deleted);
          for (i = 0; i < rowsDel.Length; i++)
          {
            rowsDel[i].RejectChanges();
            Exec_sp(rowsDel[i], AcoesPagina.Excluir, rowsDel[i].Table.Columns.Count, cnx, tran);
          }

          DataRow[] rowsModif;
          rowsModif = dt.Select("", "", DataViewRowState.ModifiedOriginal);
          for (i = 0; i < rowsModif.Length; i++)
          {
            Exec_sp(rowsModif[i], AcoesPagina.Alterar, rowsModif[i].Table.Columns.Count, cnx, tran);
          }

          DataRow[] rowsIns;
          rowsIns = dt.Select("", "", DataViewRowState.Added);
          for (i = 0; i < rowsIns.Length; i++)
          {
            Exec_sp(rowsIns[i], AcoesPagina.Incluir, rowsIns[i].Table.Columns.Count, cnx, tran);
          }
        }
      }
      catch (Exception ex)
      {
        throw new Exception(ex.Message);
      }
    }
    /// <summary>
    /// OracleClient counterpart: caller-owned transaction, no output parameter, deleted rows
    /// restored in the table.
    /// </summary>
    public static void Gravar(DataTable dt, OracleConnection cnx, OracleTransaction tran)
    {
      try
      {
        if (dt != null)
        {
          int i;
          DataRow[] rowsDel;

          rowsDel = dt.Select("", "", DataViewRowState.Deleted);
          for (i = 0; i < rowsDel.Length; i++)
          {
            rowsDel[i].RejectChanges();
            Exec_sp(rowsDel[i], AcoesPagina.Excluir, rowsDel[i].Table.Columns.Count, cnx, tran);
          }

          DataRow[] rowsModif;
          rowsModif = dt.Select("", "", DataViewRowState.ModifiedOriginal);
          for (i = 0; i < rowsModif.Length; i++)
          {
            Exec_sp(rowsModif[i], AcoesPagina.Alterar, rowsModif[i].Table.Columns.Count, cnx, tran);
          }

          DataRow[] rowsIns;
          rowsIns = dt.Select("", "", DataViewRowState.Added);
          for (i = 0; i < rowsIns.Length; i++)
          {
            Exec_sp(rowsIns[i], AcoesPagina.Incluir, rowsIns[i].Table.Columns.Count, cnx, tran);
          }
        }
      }
      catch (Exception ex)
      {
        throw new Exception(ex.Message);
      }
    }

    /// <summary>
    /// Copies values from bound controls into the row before saving. It applies the same matching
    /// and exact-type rules as the loaders, and it throws on the first problem with a message
    /// ending in backslash-n, ready for Alerta.
    /// </summary>
    private static void PreparaGravacao(Control page, DataRow dr, AcoesPagina acao)
    {
      if (page.Controls.Count > 0)
      {
        foreach (Control ctrl in page.Controls)
        {
          if (page.GetType() == typeof(TextBoxUtils))
          {
            if (((TextBoxUtils)page).DataMember != null && ((TextBoxUtils)page).DataField != null)
            {
              // The column indexer returns null for an unknown name; this turns a wrongly set
              // DataField into an exception naming the field, the control ID and the table.
              if (dr.Table.Columns[((TextBoxUtils)page).DataField] == null)
                throw new Exception("O campo : " + ((TextBoxUtils)page).DataField + " indicado no TextBox: " + ((TextBoxUtils)page).ID + " para a tabela: " + ((TextBoxUtils)page).DataMember + " não existe para o DataTable!\\n");

              // A control bound to another table is skipped without error, which lets one form
              // hold controls for several tables saved one row at a time.
              if (((TextBoxUtils)page).DataMember == dr.Table.TableName &&
                  ((TextBoxUtils)page).DataField == dr.Table.Columns[((TextBoxUtils)page).DataField].ColumnName)
              {
                if (((TextBoxUtils)page).Text != string.Empty)
                {
                  // The length limit applies only to string columns. Non-string columns pass
                  // regardless of MaxLength, and so do string columns with no declared limit
                  // (MaxLength -1).
                  if (dr.Table.Columns[((TextBoxUtils)page).DataField].MaxLength >= ((TextBoxUtils)page).Text.Length ||
                      dr.Table.Columns[((TextBoxUtils)page).DataField].MaxLength == -1 ||
                      dr.Table.Columns[((TextBoxUtils)page).DataField].DataType != typeof(string))
                  {
                    if (dr.Table.Columns[((TextBoxUtils)page).DataField].DataType != typeof(DateTime))
                    {
                      dr[((TextBoxUtils)page).DataField] = ((TextBoxUtils)page).Text;
                    }
                    else
                    {
                      try
                      {
                        // Date columns are parsed with the current culture, the same format the
                        // loaders write. A failure becomes a message naming the control's Label,
                        // or "[não Identificado]" when it has none.
                        dr[((TextBoxUtils)page).DataField] = Convert.ToDateTime(((TextBoxUtils)page).Text, System.Globalization.CultureInfo.CurrentCulture);
                      }
                      catch
                      {
                        if (((TextBoxUtils)page).Label != null && ((TextBoxUtils)page).Label != string.Empty)
                          throw new Exception("- O campo " + ((TextBoxUtils)page).Label + " foi Preenchido com uma Data Inválida!\\n");
                        else
                          throw new Exception("- O campo [não Identificado] foi Preenchido com uma Data Inválida!\\n");
                      }
                    }
                  }
                  else
                  {
                    // Example: a string column with MaxLength 10 and 11 characters typed throws "-
                    // O campo <Label> suporta até 10 digitos!" followed by the separator.
                    if (((TextBoxUtils)page).Label != null && ((TextBoxUtils)page).Label != string.Empty)
                      throw new Exception("- O campo " + ((TextBoxUtils)page).Label + " suporta até " + dr.Table.Columns[((TextBoxUtils)page).DataField].MaxLength.ToString() + " digitos!\\n");
                    else
                      throw new Exception("- O campo [não Identificado] suporta até " + dr.Table.Columns[((TextBoxUtils)page).DataField].MaxLength.ToString() + " digitos!\\n");
                  }
                }
                else
                {
                  // An empty box leaves the column as it was; it is not cleared. The one exception
                  // is an insert into an AutoIncremento field, which gets "0", presumably replaced
                  // by the procedure.
                  if (acao == AcoesPagina.Incluir && ((TextBoxUtils)page).AutoIncremento == true)
                    dr[((TextBoxUtils)page).DataField] = "0";
                }
              }
            }
          }
          else
          {
            if (page.GetType() == typeof(DropDownListUtils))
            {
              // Only a missing column throws here; the table-name and exact-column checks below
              // decide whether the list is used at all.
              if (((DropDownListUtils)page).Tabela != null && ((DropDownListUtils)page).Campo != null)
              {
                if (dr.Table.Columns[((DropDownListUtils)page).Campo] == null)
                  throw new Exception("O campo : " + ((DropDownListUtils)page).Campo + " indicado no Objeto ComBoBox: " + ((DropDownListUtils)page).ID + " para a tabela: " + ((DropDownListUtils)page).Tabela + " não existe para o DataTable!\\n");

                if (((DropDownListUtils)page).Tabela != string.Empty && ((DropDownListUtils)page).Campo != string.Empty &&
                    ((DropDownListUtils)page).Tabela == dr.Table.TableName &&
                    ((DropDownListUtils)page).Campo == dr.Table.Columns[((DropDownListUtils)page).Campo].ColumnName)
                {
                  if (dr.Table.Columns[((DropDownListUtils)page).Campo].DataType == typeof(Boolean))
                  {
                    // Boolean columns are true only for the selected value "1"; any other
                    // selection, including the blank item, stores false.
                    if (((DropDownListUtils)page).SelectedValue == "1")
                      dr[((DropDownListUtils)page).Campo] = true;
                    else
                      dr[((DropDownListUtils)page).Campo] = false;
                  }
                  else
                  {
                    // An empty selection leaves the column value unchanged, so a column can't be
                    // cleared through the list.
                    if (((DropDownListUtils)page).SelectedValue != string.Empty)
                    {
                      dr[((DropDownListUtils)page).Campo] = ((DropDownListUtils)page).SelectedValue;
                    }
                  }
                }
              }
            }
            else
            {
              if (page.GetType() == typeof(CheckBoxUtils))
              {
                // The null checks are repeated in the condition below; an empty DataMember or
                // DataField fails the table or column comparison there.
                if (((CheckBoxUtils)page).DataMember != null && ((CheckBoxUtils)page).DataField != null)
                {
                  if (dr.Table.Columns[((CheckBoxUtils)page).DataField] == null)
                    throw new Exception("O campo : " + ((CheckBoxUtils)page).DataField + " indicado no Objeto CheckBox: " + ((CheckBoxUtils)page).ID + " para a tabela: " + ((CheckBoxUtils)page).DataMember + " não existe para o DataTable!\\n");

                  if (((CheckBoxUtils)page).DataMember != null && ((CheckBoxUtils)page).DataField != null &&
                      ((CheckBoxUtils)page).DataMember == dr.Table.TableName &&
                      ((CheckBoxUtils)page).DataField == dr.Table.Columns[((CheckBoxUtils)page).DataField].ColumnName)
                  {
                    if (dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(Boolean))
                    {
                      dr[((CheckBoxUtils)page).DataField] = ((CheckBoxUtils)page).Checked;
                    }
                    else
                    {
                      // Decimal or int columns store 1 or 0. Other column types are left
                      // untouched, so binding a check box to a string column has no effect.
                      if (dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(decimal) || dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(int))
                      {
                        if (((CheckBoxUtils)page).Checked)
                          dr[((CheckBoxUtils)page).DataField] = 1;
                        else
                          dr[((CheckBoxUtils)page).DataField] = 0;
                      }
                    }
                  }
                }
              }
              else
              {
                if (page.GetType() == typeof(RadioButtonListUtils))
                {
                  // Unlike the other controls, empty Tabela or Campo values are filtered before
                  // the column lookup, so unbound radio lists never reach the missing-column
                  // exception.
                  if (((RadioButtonListUtils)page).Tabela != null && ((RadioButtonListUtils)page).Campo != null &&
                      ((RadioButtonListUtils)page).Tabela != string.Empty && ((RadioButtonListUtils)page).Campo != string.Empty)
                  {
                    if (dr.Table.Columns[((RadioButtonListUtils)page).Campo] == null)
                      throw new Exception("O campo : " + ((RadioButtonListUtils)page).Campo + " indicado no Objeto RadioButton: " + ((RadioButtonListUtils)page).ID + " para a tabela: " + ((RadioButtonListUtils)page).Tabela + " não existe para o DataTable!\\n");

                    if (((RadioButtonListUtils)page).Tabela != string.Empty && ((RadioButtonListUtils)page).Campo != string.Empty &&
                      ((RadioButtonListUtils)page).Tabela == dr.Table.TableName &&
                      ((RadioButtonListUtils)page).Campo == dr.Table.Columns[((RadioButtonListUtils)page).Campo].ColumnName)
                    {
                      if (((RadioButtonListUtils)page).SelectedValue != string.Empty)
                      {
                        dr[((RadioButtonListUtils)page).Campo] = ((RadioButtonListUtils)page).SelectedValue;
                      }
                    }
                  }
                }
                else
                {
                  // caso nao, vai executando novamente a funcao recursiva - PreparaGravacao
                  PreparaGravacao(ctrl, dr, acao);
                }
              }
            }
          }
        }
      }
      else
      {
        // Leaf branch with the same copy rules as above; TextBoxUtils normally lands here because
        // it has no child controls.
        if (page.GetType() == typeof(TextBoxUtils))
        {
          if (((TextBoxUtils)page).DataMember != null && ((TextBoxUtils)page).DataField != null)
          {
            if (dr.Table.Columns[((TextBoxUtils)page).DataField] == null)
              throw new Exception("O campo : " + ((TextBoxUtils)page).DataField + " indicado no TextBox: " + ((TextBoxUtils)page).ID + " para a tabela: " + ((TextBoxUtils)page).DataMember + " não existe para o DataTable!\\n");

            if (((TextBoxUtils)page).DataMember == dr.Table.TableName &&
               ((TextBoxUtils)page).DataField == dr.Table.Columns[((TextBoxUtils)page).DataField].ColumnName)
            {
              if (((TextBoxUtils)page).Text != string.Empty)
              {
                if (dr.Table.Columns[((TextBoxUtils)page).DataField].MaxLength >= ((TextBoxUtils)page).Text.Length ||
                    dr.Table.Columns[((TextBoxUtils)page).DataField].MaxLength == -1 ||
                    dr.Table.Columns[((TextBoxUtils)page).DataField].DataType != typeof(string))
                {
                  if (dr.Table.Columns[((TextBoxUtils)page).DataField].DataType != typeof(DateTime))
                  {
                    dr[((TextBoxUtils)page).DataField] = ((TextBoxUtils)page).Text;
                  }
                  else
                  {
                    try
                    {
                      dr[((TextBoxUtils)page).DataField] = Convert.ToDateTime(((TextBoxUtils)page).Text, System.Globalization.CultureInfo.CurrentCulture);
                    }
                    catch
                    {
                      if (((TextBoxUtils)page).Label != null && ((TextBoxUtils)page).Label != string.Empty)
                        throw new Exception("- O campo " + ((TextBoxUtils)page).Label + " foi Preenchido com uma Data Inválida!\\n");
                      else
                        throw new Exception("- O campo [não Identificado] foi Preenchido com uma Data Inválida!\\n");
                    }
                  }
                }
                else
                {
                  if (((TextBoxUtils)page).Label != null && ((TextBoxUtils)page).Label != string.Empty)
                    throw new Exception("- O campo " + ((TextBoxUtils)page).Label + " suporta até " + dr.Table.Columns[((TextBoxUtils)page).DataField].MaxLength.ToString() + " digitos!\\n");
                  else
                    throw new Exception("- O campo [não Identificado] suporta até " + dr.Table.Columns[((TextBoxUtils)page).DataField].MaxLength.ToString() + " digitos!\\n");
                }
              }
              else
              {
                if (acao == AcoesPagina.Incluir && ((TextBoxUtils)page).AutoIncremento == true)
                  dr[((TextBoxUtils)page).DataField] = "0";
              }
            }
          }
        }
        else
        {
          if (page.GetType() == typeof(DropDownListUtils))
          {
            if (((DropDownListUtils)page).Tabela != null && ((DropDownListUtils)page).Campo != null)
            {
              if (dr.Table.Columns[((DropDownListUtils)page).Campo] == null)
                throw new Exception("O campo : " + ((DropDownListUtils)page).Campo + " indicado no Objeto ComBoBox: " + ((DropDownListUtils)page).ID + " para a tabela: " + ((DropDownListUtils)page).Tabela + " não existe para o DataTable!\\n");

              if (((DropDownListUtils)page).Tabela != string.Empty && ((DropDownListUtils)page).Campo != string.Empty &&
                  ((DropDownListUtils)page).Tabela == dr.Table.TableName &&
                  ((DropDownListUtils)page).Campo == dr.Table.Columns[((DropDownListUtils)page).Campo].ColumnName)
              {
                if (dr.Table.Columns[((DropDownListUtils)page).Campo].DataType == typeof(Boolean))
                {
                  if (((DropDownListUtils)page).SelectedValue == "1")
                    dr[((DropDownListUtils)page).Campo] = true;
                  else
                    dr[((DropDownListUtils)page).Campo] = false;
                }
                else
                {
                  if (((DropDownListUtils)page).SelectedValue != string.Empty)
                  {
                    dr[((DropDownListUtils)page).Campo] = ((DropDownListUtils)page).SelectedValue;
                  }
                }
              }
            }
          }
          else
          {
            if (page.GetType() == typeof(CheckBoxUtils))
            {
              if (((CheckBoxUtils)page).DataMember != null && ((CheckBoxUtils)page).DataField != null)
              {
                if (dr.Table.Columns[((CheckBoxUtils)page).DataField] == null)
                  throw new Exception("O campo : " + ((CheckBoxUtils)page).DataField + " indicado no Objeto CheckBox: " + ((CheckBoxUtils)page).ID + " para a tabela: " + ((CheckBoxUtils)page).DataMember + " não existe para o DataTable!\\n");

                if (((CheckBoxUtils)page).DataMember == dr.Table.TableName &&
                    ((CheckBoxUtils)page).DataField == dr.Table.Columns[((CheckBoxUtils)page).DataField].ColumnName)
                {
                  if (dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(Boolean))
                  {
                    dr[((CheckBoxUtils)page).DataField] = ((CheckBoxUtils)page).Checked;
                  }
                  else
                  {
                    if (dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(decimal) || dr.Table.Columns[((CheckBoxUtils)page).DataField].DataType == typeof(int))
                    {
                      if (((CheckBoxUtils)page).Checked)
                        dr[((CheckBoxUtils)page).DataField] = 1;
                      else
                        dr[((CheckBoxUtils)page).DataField] = 0;
                    }
                  }
                }
              }
            }
            else
            {
              if (page.GetType() == typeof(RadioButtonListUtils))
              {
                if (((RadioButtonListUtils)page).Tabela != null && ((RadioButtonListUtils)page).Campo != null &&
                    ((RadioButtonListUtils)page).Tabela != string.Empty && ((RadioButtonListUtils)page).Campo != string.Empty)
                {
                  if (dr.Table.Columns[((RadioButtonListUtils)page).Campo] == null)
                    throw new Exception("O campo : " + ((RadioButtonListUtils)page).Campo + " indicado no Objeto RadioButton: " + ((RadioButtonListUtils)page).ID + " para a tabela: " + ((RadioButtonListUtils)page).Tabela + " não existe para o DataTable!\\n");

                  if (((RadioButtonListUtils)page).Tabela == dr.Table.TableName &&
                      ((RadioButtonListUtils)page).Campo == dr.Table.Columns[((RadioButtonListUtils)page).Campo].ColumnName)
                  {
                    if (((RadioButtonListUtils)page).SelectedValue != string.Empty)
                    {
                      dr[((RadioButtonListUtils)page).Campo] = ((RadioButtonListUtils)page).SelectedValue;
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Runs the row's spMnt procedure on a connection it opens and closes itself. The connection
    /// string decides between OLE DB and OracleClient.
    /// </summary>
    private static void Exec_sp(DataRow dr, AcoesPagina acao, int numPar, string ConnectionStrings)
    {
      // Contains is case-sensitive, so the string must hold OLEDB in capitals, as in
      // Provider=SQLOLEDB or Provider=OraOLEDB.Oracle. Anything else is taken as an OracleClient
      // connection string.
      if (ConnectionStrings.Contains("OLEDB"))
      {
        OleDbCommand cmd;

        cmd = new OleDbCommand();
        cmd.CommandType = CommandType.StoredProcedure;
        // The procedure name comes from the DataTable's TableName. Example: a table named Cliente
        // calls spMntCliente, which must exist and take a DML flag followed by one argument per
        // writable column.
        cmd.CommandText = "spMnt" + dr.Table.TableName;

        OleDbConnection cnx = new OleDbConnection(ConnectionStrings);
        cmd.Connection = cnx;

        cnx.Open();
        try
        {
          string provider;

          provider = cnx.Provider;

          cmd.Parameters.Clear();
          // The name prefix follows the provider: V for an exact provider text of
          // "OraOLEDB.Oracle.1", @ otherwise. OLE DB binds command parameters by position, so the
          // order of the parameter list is what reaches the procedure.
          if (provider == "OraOLEDB.Oracle.1")
            cmd.Parameters.AddWithValue("VDML", OleDbType.Char);
          else
            cmd.Parameters.AddWithValue("@DML", OleDbType.Char);

          if (acao == AcoesPagina.Incluir)
          {
            cmd.Parameters[0].Value = "I";
          }
          else if (acao == AcoesPagina.Alterar)
          {
            cmd.Parameters[0].Value = "A";
          }
          else
          {
            cmd.Parameters[0].Value = "E";
          }

          // Walks columns in table order, skipping read-only ones. AddWithValue puts the column's
          // Type object in as a placeholder value, which the next lines replace with the row
          // value. Example: columns Id (read-only), Nome and Ativo give DML, Nome, Ativo.
          for (int i = 1; i <= numPar; i++)
          {
            if (dr.Table.Columns[i - 1].ReadOnly == false)
            {
              if (provider == "OraOLEDB.Oracle.1")
                cmd.Parameters.AddWithValue("V" + dr.Table.Columns[i - 1].ColumnName, dr.Table.Columns[i - 1].DataType);
              else
                cmd.Parameters.AddWithValue("@" + dr.Table.Columns[i - 1].ColumnName, dr.Table.Columns[i - 1].DataType);

              // Deletes read the Original version, the only one a deleted row still exposes;
              // reading its current values would throw DeletedRowInaccessibleException. Inserts
              // and updates send the current values.
              if (acao != AcoesPagina.Excluir)
              {
                cmd.Parameters[cmd.Parameters.Count - 1].Value = dr[i - 1];
              }
              else
              {
                cmd.Parameters[cmd.Parameters.Count - 1].Value = dr[i - 1, DataRowVersion.Original];
              }
            }
          }
          cmd.ExecuteNonQuery();
        }
        finally
        {
          // The connection opened here is closed even when the procedure fails, and the command is
          // disposed.
          cnx.Close();
          cmd.Dispose();
        }
      }
      else
      {
        // OracleClient branch: parameters are named with the V prefix and bound by name, so their
        // names must match the procedure's argument names, and column order matters less than
        // naming.
        OracleCommand cmd;

        cmd = new OracleCommand();
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "spMnt" + dr.Table.TableName;

        OracleConnection cnx = new OracleConnection(ConnectionStrings);
        cmd.Connection = cnx;

        cnx.Open();
        try
        {
          cmd.Parameters.Clear();

          cmd.Parameters.AddWithValue("VDML", OleDbType.Char);

          if (acao == AcoesPagina.Incluir)
          {
            cmd.Parameters[0].Value = "I";
          }
          else if (acao == AcoesPagina.Alterar)
          {
            cmd.Parameters[0].Value = "A";
          }
          else
          {
            cmd.Parameters[0].Value = "E";
          }

          for (int i = 1; i <= numPar; i++)
          {
            if (dr.Table.Columns[i - 1].ReadOnly == false)
            {
              cmd.Parameters.AddWithValue("V" + dr.Table.Columns[i - 1].ColumnName, dr.Table.Columns[i - 1].DataType);

              if (acao != AcoesPagina.Excluir)
              {
                cmd.Parameters[cmd.Parameters.Count - 1].Value = dr[i - 1];
              }
              else
              {
                cmd.Parameters[cmd.Parameters.Count - 1].Value = dr[i - 1, DataRowVersion.Original];
              }
            }
          }
          cmd.ExecuteNonQuery();
        }
        finally
        {
          cnx.Close();
          cmd.Dispose();
        }
      }
    }

    /// <summary>
    /// Same parameter building on a caller-owned OLE DB connection and transaction. The connection
    /// must already be open, and it is not closed here.
    /// </summary>
    private static void Exec_sp(DataRow dr, AcoesPagina acao, int numPar, OleDbConnection cnx, OleDbTransaction tran)
    {
      OleDbCommand cmd;

      cmd = new OleDbCommand();
      cmd.CommandType = CommandType.StoredProcedure;
      cmd.CommandText = "spMnt" + dr.Table.TableName;
      cmd.Connection = cnx;
      // The transaction must be attached to the command explicitly, or OLE DB refuses to run a
      // command on a connection that has a pending transaction.
      cmd.Transaction = tran;

      try
      {
        string provider;

        provider = cnx.Provider;

        cmd.Parameters.Clear();
        if (provider == "OraOLEDB.Oracle.1")
          cmd.Parameters.AddWithValue("VDML", OleDbType.Char);
        else
          cmd.Parameters.AddWithValue("@DML", OleDbType.Char);

        if (acao == AcoesPagina.Incluir)
        {
          cmd.Parameters[0].Value = "I";
        }
        else if (acao == AcoesPagina.Alterar)
        {
          cmd.Parameters[0].Value = "A";
        }
        else
        {
          cmd.Parameters[0].Value = "E";
        }

        for (int i = 1; i <= numPar; i++)
        {
          if (dr.Table.Columns[i - 1].ReadOnly == false)
          {
            if (provider == "OraOLEDB.Oracle.1")
              cmd.Parameters.AddWithValue("V" + dr.Table.Columns[i - 1].ColumnName, dr.Table.Columns[i - 1].DataType);
            else
              cmd.Parameters.AddWithValue("@" + dr.Table.Columns[i - 1].ColumnName, dr.Table.Columns[i - 1].DataType);

            if (acao != AcoesPagina.Excluir)
            {
              cmd.Parameters[cmd.Parameters.Count - 1].Value = dr[i - 1];
            }
            else
            {
              cmd.Parameters[cmd.Parameters.Count - 1].Value = dr[i - 1, DataRowVersion.Original];
            }
          }
        }
        cmd.ExecuteNonQuery();
      }
      finally
      {
        cmd.Dispose();
      }
    }

    /// <summary>
    /// OracleClient executor on a caller-owned transaction; parameters are bound by name with the V
    /// prefix.
    /// </summary>
    private static void Exec_sp(DataRow dr, AcoesPagina acao, int numPar, OracleConnection cnx, OracleTransaction tran)
    {
      OracleCommand cmd;

      cmd = new OracleCommand();
      cmd.CommandType = CommandType.StoredProcedure;
      cmd.CommandText = "spMnt" + dr.Table.TableName;
      cmd.Connection = cnx;
      cmd.Transaction = tran;

      try
      {
        cmd.Parameters.Clear();
        cmd.Parameters.AddWithValue("VDML", OleDbType.Char);

        if (acao == AcoesPagina.Incluir)
        {
          cmd.Parameters[0].Value = "I";
        }
        else if (acao == AcoesPagina.Alterar)
        {
          cmd.Parameters[0].Value = "A";
        }
        else
        {
          cmd.Parameters[0].Value = "E";
        }

        for (int i = 1; i <= numPar; i++)
        {
          if (dr.Table.Columns[i - 1].ReadOnly == false)
          {
            // byte[] columns are declared as BLOB so binary data is sent as a large object; other
            // columns pass their .NET type to the OracleParameter constructor.
            if (dr.Table.Columns[i - 1].DataType == typeof(byte[]))
            {
              cmd.Parameters.Add(new OracleParameter("V" + dr.Table.Columns[i - 1].ColumnName, OracleType.Blob));
            }
            else
            {
              cmd.Parameters.Add(new OracleParameter("V" + dr.Table.Columns[i - 1].ColumnName, dr.Table.Columns[i - 1].DataType));
            }

            if (acao != AcoesPagina.Excluir)
            {
              cmd.Parameters[cmd.Parameters.Count - 1].Value = dr[i - 1];
            }
            else
            {
              cmd.Parameters[cmd.Parameters.Count - 1].Value = dr[i - 1, DataRowVersion.Original];
            }
          }
        }
        cmd.ExecuteNonQuery();
      }
      finally
      {
        cmd.Dispose();
      }
    }

    /// <summary>
    /// Like Exec_sp, but adds a 200-character output parameter as the last argument and returns its
    /// text after execution. The procedure must therefore declare that argument after all column
    /// arguments.
    /// </summary>
    private static string Exec_sp_Retorna(DataRow dr, AcoesPagina acao, int numPar, OleDbConnection cnx, OleDbTransaction tran)
    {
      OleDbCommand cmd;

      cmd = new OleDbCommand();
      cmd.CommandType = CommandType.StoredProcedure;
      cmd.CommandText = "spMnt" + dr.Table.TableName;
      cmd.Connection = cnx;
      cmd.Transaction = tran;

      try
      {
        string provider;

        provider = cnx.Provider;

        cmd.Parameters.Clear();
        if (provider == "OraOLEDB.Oracle.1")
          cmd.Parameters.AddWithValue("VDML", OleDbType.Char);
        else
          cmd.Parameters.AddWithValue("@DML", OleDbType.Char);

        if (acao == AcoesPagina.Incluir)
        {
          cmd.Parameters[0].Value = "I";
        }
        else if (acao == AcoesPagina.Alterar)
        {
          cmd.Parameters[0].Value = "A";
        }
        else
        {
          cmd.Parameters[0].Value = "E";
        }

        for (int i = 1; i <= numPar; i++)
        {
          if (dr.Table.Columns[i - 1].ReadOnly == false)
          {
            if (provider == "OraOLEDB.Oracle.1")
              cmd.Parameters.AddWithValue("V" + dr.Table.Columns[i - 1].ColumnName, dr.Table.Columns[i - 1].DataType);
            else
              cmd.Parameters.AddWithValue("@" + dr.Table.Columns[i - 1].ColumnName, dr.Table.Columns[i - 1].DataType);

            if (acao != AcoesPagina.Excluir)
            {
              cmd.Parameters[cmd.Parameters.Count - 1].Value = dr[i - 1];
            }
            else
            {
              cmd.Parameters[cmd.Parameters.Count - 1].Value = dr[i - 1, DataRowVersion.Original];
            }
          }
        }

        // The output parameter is added after the column parameters because OLE DB binds by
        // position; its name follows the same V or @ prefix rule.
        if (provider == "OraOLEDB.Oracle.1")
        {
          cmd.Parameters.Add("VRetorno", OleDbType.VarChar, 200);
          cmd.Parameters["VRetorno"].Direction = ParameterDirection.Output;
        }
        else
        {
          cmd.Parameters.Add("@Retorno", OleDbType.VarChar, 200);
          cmd.Parameters["@Retorno"].Direction = ParameterDirection.Output;
        }

        cmd.ExecuteNonQuery();

        if (provider == "OraOLEDB.Oracle.1")
        {
          // When the procedure leaves the output as DBNull its text is empty, so callers get ""
          // rather than null; a procedure that returns more than 200 characters may have its value
          // cut to fit.
          return cmd.Parameters["VRetorno"].Value.ToString();
        }
        else
        {
          return cmd.Parameters["@Retorno"].Value.ToString();
        }
      }
      finally
      {
        cmd.Dispose();
      }
    }

    /// <summary>
    /// OracleClient version: it always uses the VRetorno output name, bound by name, and returns
    /// its text.
    /// </summary>
    private static string Exec_sp_Retorna(DataRow dr, AcoesPagina acao, int numPar, OracleConnection cnx, OracleTransaction tran)
    {
      OracleCommand cmd;

      cmd = new OracleCommand();
      cmd.CommandType = CommandType.StoredProcedure;
      cmd.CommandText = "spMnt" + dr.Table.TableName;
      cmd.Connection = cnx;
      cmd.Transaction = tran;

      try
      {
        cmd.Parameters.Clear();
        cmd.Parameters.AddWithValue("VDML", OleDbType.Char);

        if (acao == AcoesPagina.Incluir)
        {
          cmd.Parameters[0].Value = "I";
        }
        else if (acao == AcoesPagina.Alterar)
        {
          cmd.Parameters[0].Value = "A";
        }
        else
        {
          cmd.Parameters[0].Value = "E";
        }

        for (int i = 1; i <= numPar; i++)
        {
          if (dr.Table.Columns[i - 1].ReadOnly == false)
          {
            if (dr.Table.Columns[i - 1].DataType == typeof(byte[]))
            {
              cmd.Parameters.Add(new OracleParameter("V" + dr.Table.Columns[i - 1].ColumnName, OracleType.Blob));
            }
            else
            {
              cmd.Parameters.Add(new OracleParameter("V" + dr.Table.Columns[i - 1].ColumnName, dr.Table.Columns[i - 1].DataType));
            }

            if (acao != AcoesPagina.Excluir)
            {
              cmd.Parameters[cmd.Parameters.Count - 1].Value = dr[i - 1];
            }
            else
            {
              cmd.Parameters[cmd.Parameters.Count - 1].Value = dr[i - 1, DataRowVersion.Original];
            }
          }
        }

        cmd.Parameters.Add("VRetorno", OracleType.VarChar, 200);
        cmd.Parameters["VRetorno"].Direction = ParameterDirection.Output;

        cmd.ExecuteNonQuery();


        return cmd.Parameters["VRetorno"].Value.ToString();
      }
      finally
      {
        cmd.Dispose();
      }
    }

    /// <summary>
    /// Walks the control tree and appends one line per problem to mensagem instead of stopping at
    /// the first one, so the user sees every empty, non-numeric or badly dated field at once. An
    /// empty result means every check passed.
    /// </summary>
    private static void ValidaPreenchimento(Control page, DataRow dr, StringBuilder mensagem)
    {
      if (page.Controls.Count > 0)
      {
        foreach (Control ctrl in page.Controls)
        {
          #region TextBoxUtils

          // These tests look at the container itself; containers of other types recurse into each
          // child, whose checks then run in the leaf branch.
          if (page.GetType() == typeof(TextBoxUtils))
          {
            if (dr != null)
            {
              // With a row, controls bound to no field are skipped entirely, including their
              // Required check; without a row every TextBoxUtils is checked.
              if (((TextBoxUtils)page).DataMember == null || ((TextBoxUtils)page).DataField == null)
                continue;

              // A field pointing at a missing column adds a message and skips the other checks,
              // which would otherwise read the null column and throw.
              if (dr.Table.Columns[((TextBoxUtils)page).DataField] == null)
              {
                mensagem.Append("-O campo : " + ((TextBoxUtils)page).DataField + " indicado no TextBox: " + ((TextBoxUtils)page).ID + " para a tabela: " + ((TextBoxUtils)page).DataMember + " não existe para o DataTable!\\n");
                continue;
              }
            }

            // Empty counts as a failure when Required is set, or when a row is given, the field is
            // not AutoIncremento and its column does not allow DBNull. Example: a non-nullable
            // column left blank adds "- O campo <Label> deve ser preenchido!". AutoIncremento
            // fields are exempt because the save fills "0" for them.
            if ((((TextBoxUtils)page).Required &&
                (((TextBoxUtils)page).Text == string.Empty)) || ((dr != null && ((TextBoxUtils)page).AutoIncremento == false) &&
                ((dr != null && dr.Table.Columns[((TextBoxUtils)page).DataField].Table.TableName == ((TextBoxUtils)page).DataMember) &&
                 (dr != null && dr.Table.Columns[((TextBoxUtils)page).DataField].ColumnName == ((TextBoxUtils)page).DataField) &&
                 (dr != null && dr.Table.Columns[((TextBoxUtils)page).DataField].AllowDBNull == false) &&
                 ((TextBoxUtils)page).Text == string.Empty)))
            {
              if (((TextBoxUtils)page).Label != null && ((TextBoxUtils)page).Label != string.Empty)
              {
                mensagem.Append("- O campo " + ((TextBoxUtils)page).Label + " deve ser preenchido!\\n");
              }
              else
              {
                mensagem.Append("- O campo [não identificado] deve ser preenchido!\\n");
              }
            }
            if (((TextBoxUtils)page).Text != string.Empty)
            {
              // Text in a SomenteNumeros box, or bound to a decimal or int column, must parse as
              // decimal in the current culture. Example under pt-BR: "12,5" passes and "abc" adds
              // a message; an int column also accepts "12,5" here.
              if (((TextBoxUtils)page).SomenteNumeros == true ||
                  (dr != null && dr.Table.Columns[((TextBoxUtils)page).DataField].Table.TableName == ((TextBoxUtils)page).DataMember &&
                  dr.Table.Columns[((TextBoxUtils)page).DataField].ColumnName == ((TextBoxUtils)page).DataField &&
                  (dr.Table.Columns[((TextBoxUtils)page).DataField].DataType == typeof(decimal) || dr.Table.Columns[((TextBoxUtils)page).DataField].DataType == typeof(int))))
              {
                try
                {
                  Convert.ToDecimal(((TextBoxUtils)page).Text);
                }
                catch
                {
                  if (((TextBoxUtils)page).Label != null)
                  {
                    mensagem.Append("- O campo " + ((TextBoxUtils)page).Label + " deve ser preenchido com Números!\\n");
                  }
                  else
                  {
                    mensagem.Append("- O campo [não identificado] deve ser preenchido com Números!\\n");
                  }
                }
              }
            }
            // A non-empty date-format box, or one bound to a DateTime column, must parse as a date
            // in the current culture, the same parse PreparaGravacao uses when saving.
            if ((((TextBoxUtils)page).Text != string.Empty) &&
                ((((TextBoxUtils)page).Formato == TextBoxUtils.Formatacao.Data) ||
                 (dr != null && dr.Table.Columns[((TextBoxUtils)page).DataField].Table.TableName == ((TextBoxUtils)page).DataMember &&
                  dr.Table.Columns[((TextBoxUtils)page).DataField].ColumnName == ((TextBoxUtils)page).DataField &&
                  dr.Table.Columns[((TextBoxUtils)page).DataField].DataType == typeof(DateTime))))
            {
              try
              {
                Convert.ToDateTime(((TextBoxUtils)page).Text, System.Globalization.CultureInfo.CurrentCulture);
              }
              catch
              {
                if (((TextBoxUtils)page).Label != null)
                {
                  mensagem.Append("- Data Inválida no campo " + ((TextBoxUtils)page).Label + "!\\n");
                }
                else
                {
                  mensagem.Append("- Data Inválida no campo [não identificado]!\\n");
                }
              }
            }
          }

          #endregion TextBoxUtils

          #region DropDownListUtils

          else
          {
            // With a row, drop-down lists without Campo or Tabela are skipped, and a missing
            // column adds a message. The message text says TextBox even for lists.
            if (page.GetType() == typeof(DropDownListUtils))
            {
              if (dr != null)
              {
                if (((DropDownListUtils)page).Campo == null || ((DropDownListUtils)page).Tabela == null || ((DropDownListUtils)page).Campo == string.Empty)
                  continue;

                if (dr.Table.Columns[((DropDownListUtils)page).Campo] == null)
                {
                  mensagem.Append("-O campo : " + ((DropDownListUtils)page).Campo + " indicado no TextBox: " + ((DropDownListUtils)page).ID + " para a tabela: " + ((DropDownListUtils)page).Tabela + " não existe para o DataTable!\\n");
                  continue;
                }
              }

              // A list is required when Required is set or its column does not allow DBNull. The
              // blank first item from MontaListaDropDown, with an empty value, then counts as not
              // filled.
              if (((DropDownListUtils)page).Required ||
                 (dr != null && dr.Table.Columns[((DropDownListUtils)page).Campo].Table.TableName == ((DropDownListUtils)page).Tabela &&
                      dr.Table.Columns[((DropDownListUtils)page).Campo].ColumnName == ((DropDownListUtils)page).Campo &&
                      !dr.Table.Columns[((DropDownListUtils)page).Campo].AllowDBNull))
              {
                ListItem item = new ListItem();

                item = ((DropDownListUtils)page).SelectedItem;

                // SelectedItem is null when the list has no items; both that case and an
                // empty-valued selection report the field as missing.
                if (item == null || item.Value == string.Empty)
                {
                  if (((DropDownListUtils)page).Label != null && ((DropDownListUtils)page).Label != string.Empty)
                  {
                    mensagem.Append("- O campo " + ((DropDownListUtils)page).Label + " deve ser preenchido!\\n");
                  }
                  else
                  {
                    mensagem.Append("- O campo [não identificado] deve ser preenchido!\\n");
                  }
                }
              }
            }

            #endregion DropDownListUtils

            #region RadioButtonListUtils

            else
            {
              // Radio lists follow the drop-down rules, and having no selection at all counts as
              // not filled.
              if (page.GetType() == typeof(RadioButtonListUtils))
              {
                if (dr != null)
                {
                  if (((RadioButtonListUtils)page).Campo == null || ((RadioButtonListUtils)page).Campo == string.Empty ||
                      ((RadioButtonListUtils)page).Tabela == null)
                    continue;

                  if (dr.Table.Columns[((RadioButtonListUtils)page).Campo] == null)
                  {
                    mensagem.Append("-O campo : " + ((RadioButtonListUtils)page).Campo + " indicado no TextBox: " + ((RadioButtonListUtils)page).ID + " para a tabela: " + ((RadioButtonListUtils)page).Tabela + " não existe para o DataTable!\\n");
                    continue;
                  }
                }

                if (((RadioButtonListUtils)page).Required ||
                           (dr != null && dr.Table.Columns[((RadioButtonListUtils)page).Campo].Table.TableName == ((RadioButtonListUtils)page).Tabela &&
                           dr.Table.Columns[((RadioButtonListUtils)page).Campo].ColumnName == ((RadioButtonListUtils)page).Campo &&
                           !dr.Table.Columns[((RadioButtonListUtils)page).Campo].AllowDBNull))
                {
                  ListItem item = new ListItem();
                  item = ((RadioButtonListUtils)page).SelectedItem;
                  if (item == null || item.Value == string.Empty)
                  {
                    if (((RadioButtonListUtils)page).Label != null && ((RadioButtonListUtils)page).Label != string.Empty)
                    {
                      mensagem.Append("- O campo " + ((RadioButtonListUtils)page).Label + " deve ser preenchido!\\n");
                    }
                    else
                    {
                      mensagem.Append("- O campo [não identificado] deve ser preenchido!\\n");
                    }
                  }
                }
              }

              #endregion RadioButtonListUtils

              else
              {
                // caso nao, vai executando novamente a funcao recursiva - ValidaPreenchimento
                ValidaPreenchimento(ctrl, dr, mensagem);
              }
            }
          }
        }
      }
      else
      {
        #region TextBoxUtils

        // Leaf branch with the same checks as in the loop; here return takes the place of continue
        // to skip the remaining checks for this control.
        if (page.GetType() == typeof(TextBoxUtils))
        {
          if (dr != null)
          {
            // With a row, a text box bound to nothing is not validated at all, not even for
            // Required.
            if (((TextBoxUtils)page).DataMember == null || ((TextBoxUtils)page).DataField == null)
              return;

            if (dr.Table.Columns[((TextBoxUtils)page).DataField] == null)
            {
              mensagem.Append("- O campo : " + ((TextBoxUtils)page).DataField + " indicado no TextBox: " + ((TextBoxUtils)page).ID + " para a tabela: " + ((TextBoxUtils)page).DataMember + " não existe para o DataTable!\\n");
              return;
            }
          }

          if ((((TextBoxUtils)page).Required &&
              (((TextBoxUtils)page).Text == string.Empty)) || ((dr != null && ((TextBoxUtils)page).AutoIncremento == false) &&
              ((dr != null && dr.Table.Columns[((TextBoxUtils)page).DataField].Table.TableName == ((TextBoxUtils)page).DataMember) &&
               (dr != null && dr.Table.Columns[((TextBoxUtils)page).DataField].ColumnName == ((TextBoxUtils)page).DataField) &&
               (dr != null && dr.Table.Columns[((TextBoxUtils)page).DataField].AllowDBNull == false) &&
               ((TextBoxUtils)page).Text == string.Empty)))
          {
            if (((TextBoxUtils)page).Label != null && ((TextBoxUtils)page).Label != string.Empty)
            {
              mensagem.Append("- O campo " + ((TextBoxUtils)page).Label + " deve ser preenchido!\\n");
            }
            else
            {
              mensagem.Append("- O campo [não identificado] deve ser preenchido!\\n");
            }
          }
          if (((TextBoxUtils)page).Text != string.Empty)
          {
            if (((TextBoxUtils)page).SomenteNumeros == true ||
                (dr != null && dr.Table.Columns[((TextBoxUtils)page).DataField].Table.TableName == ((TextBoxUtils)page).DataMember &&
                dr.Table.Columns[((TextBoxUtils)page).DataField].ColumnName == ((TextBoxUtils)page).DataField &&
                (dr.Table.Columns[((TextBoxUtils)page).DataField].DataType == typeof(decimal) || dr.Table.Columns[((TextBoxUtils)page).DataField].DataType == typeof(int))))
            {
              try
              {
                Convert.ToDecimal(((TextBoxUtils)page).Text);
              }
              catch
              {
                if (((TextBoxUtils)page).Label != null)
                {
                  mensagem.Append("- O campo " + ((TextBoxUtils)page).Label + " deve ser preenchido com Números!\\n");
                }
                else
                {
                  mensagem.Append("- O campo [não identificado] deve ser preenchido com Números!\\n");
                }
              }
            }
          }
          if ((((TextBoxUtils)page).Text != string.Empty) &&
              ((((TextBoxUtils)page).Formato == TextBoxUtils.Formatacao.Data) ||
               (dr != null && dr.Table.Columns[((TextBoxUtils)page).DataField].Table.TableName == ((TextBoxUtils)page).DataMember &&
                dr.Table.Columns[((TextBoxUtils)page).DataField].ColumnName == ((TextBoxUtils)page).DataField &&
                dr.Table.Columns[((TextBoxUtils)page).DataField].DataType == typeof(DateTime))))
          {
            try
            {
              Convert.ToDateTime(((TextBoxUtils)page).Text, System.Globalization.CultureInfo.CurrentCulture);
            }
            catch
            {
              if (((TextBoxUtils)page).Label != null)
              {
                mensagem.Append("- Data Inválida no campo " + ((TextBoxUtils)page).Label + "!\\n");
              }
              else
              {
                mensagem.Append("- Data Inválida no campo [não identificado]!\\n");
              }
            }
          }
        }

        #endregion TextBoxUtils

        #region DropDownListUtils

        else
        {
          if (page.GetType() == typeof(DropDownListUtils))
          {
            if (dr != null)
            {
              if (((DropDownListUtils)page).Campo == null || ((DropDownListUtils)page).Tabela == null || ((DropDownListUtils)page).Campo == string.Empty)
                return;

              if (dr.Table.Columns[((DropDownListUtils)page).Campo] == null)
              {
                mensagem.Append("- O campo : " + ((DropDownListUtils)page).Campo + " indicado no TextBox: " + ((DropDownListUtils)page).ID + " para a tabela: " + ((DropDownListUtils)page).Tabela + " não existe para o DataTable!\\n");
                return;
              }
            }

            if (((DropDownListUtils)page).Required ||
               (dr != null && dr.Table.Columns[((DropDownListUtils)page).Campo].Table.TableName == ((DropDownListUtils)page).Tabela &&
                    dr.Table.Columns[((DropDownListUtils)page).Campo].ColumnName == ((DropDownListUtils)page).Campo &&
                    !dr.Table.Columns[((DropDownListUtils)page).Campo].AllowDBNull))
            {
              ListItem item = new ListItem();

              item = ((DropDownListUtils)page).SelectedItem;

              if (item == null || item.Value == string.Empty)
              {
                if (((DropDownListUtils)page).Label != null && ((DropDownListUtils)page).Label != string.Empty)
                {
                  mensagem.Append("- O campo " + ((DropDownListUtils)page).Label + " deve ser preenchido!\\n");
                }
                else
                {
                  mensagem.Append("- O campo [não identificado] deve ser preenchido!\\n");
                }
              }
            }
          }

          #endregion DropDownListUtils

          #region RadioButtonListUtils

          else
          {
            if (page.GetType() == typeof(RadioButtonListUtils))
            {
              if (dr != null)
              {
                if (((RadioButtonListUtils)page).Campo == null || ((RadioButtonListUtils)page).Campo == string.Empty ||
                    ((RadioButtonListUtils)page).Tabela == null)
                  return;

                if (dr.Table.Columns[((RadioButtonListUtils)page).Campo] == null)
                {
                  mensagem.Append("- O campo : " + ((RadioButtonListUtils)page).Campo + " indicado no TextBox: " + ((RadioButtonListUtils)page).ID + " para a tabela: " + ((RadioButtonListUtils)page).Tabela + " não existe para o DataTable!\\n");
                  return;
                }
              }

              if (((RadioButtonListUtils)page).Required ||
                         (dr != null && dr.Table.Columns[((RadioButtonListUtils)page).Campo].Table.TableName == ((RadioButtonListUtils)page).Tabela &&
                         dr.Table.Columns[((RadioButtonListUtils)page).Campo].ColumnName == ((RadioButtonListUtils)page).Campo &&
                         !dr.Table.Columns[((RadioButtonListUtils)page).Campo].AllowDBNull))
              {
                ListItem item = new ListItem();
                item = ((RadioButtonListUtils)page).SelectedItem;
                if (item == null || item.Value == string.Empty)
                {
                  if (((RadioButtonListUtils)page).Label != null && ((RadioButtonListUtils)page).Label != string.Empty)
                  {
                    mensagem.Append("- O campo " + ((RadioButtonListUtils)page).Label + " deve ser preenchido!\\n");
                  }
                  else
                  {
                    mensagem.Append("- O campo [não identificado] deve ser preenchido!\\n");
                  }
                }
              }
            }
          }

          #endregion RadioButtonListUtils
        }
      }
    }

    #endregion SPs

    #region Textos e Datas

    /// <summary>
    /// Turns an exception into a one-line message for the user. Two SQL Server error numbers get
    /// fixed texts: 547, a constraint conflict such as deleting a referenced row, and 2627, a
    /// duplicate unique or primary key.
    /// </summary>
    public static string MensagemErro(Exception ex)
    {
      string mensagem = "";

      if (ex.GetType().ToString() == "System.Data.SqlClient.SqlException")
      {
        SqlException sqlEx = (SqlException)ex;

        // The type is matched by its full name, so only SqlException itself takes this branch; OLE
        // DB and OracleClient errors use the generic text below.
        if (sqlEx.Number == 547)
        {
          mensagem = "Registro não pode ser Excluído devido a Existência de Relacionamentos!";
        }
        else if (sqlEx.Number == 2627)
        {
          mensagem = "Registro já Existente no Banco de Dados!";
        }
        else
        {
          // Newlines, single quotes and commas are removed, which keeps the text on one line and
          // free of quote characters; a message with commas loses them.
          mensagem = ex.Message.Replace("\n", "");
          mensagem = mensagem.Replace("\r", "");
          mensagem = mensagem.Replace("'", "");
          mensagem = mensagem.Replace(",", "");
          mensagem = "Ocorreu um erro: " + mensagem;
        }
      }
      else
      {
        mensagem = ex.Message.Replace("\n", "");
        mensagem = mensagem.Replace("\r", "");
        mensagem = mensagem.Replace("'", "");
        mensagem = mensagem.Replace(",", "");
        mensagem = "Ocorreu um erro: " + mensagem;
      }

      return mensagem;
    }

    /// <summary>
    /// Removes every space, not only the ones at the ends: " a b " gives "ab". Tabs and other
    /// whitespace are kept, and null throws.
    /// </summary>
    public static string AllTrim(string texto)
    {
      return texto.Replace(" ", "");
    }

    /// <summary>
    /// Keeps only characters char.IsDigit accepts, which also includes digits from other scripts.
    /// Example: "(11) 9876-5432" gives "1198765432".
    /// </summary>
    public static string JustNumbers(string texto)
    {
      StringBuilder retorno = new StringBuilder("");

      texto = texto.Trim();

      foreach (char caracter in texto)
      {
        if (char.IsDigit(caracter))
          retorno.Append(caracter);
      }

      return retorno.ToString();
    }

    /// <summary>
    /// Trims the ends and collapses each run of spaces into one. Example: "  a   b " gives "a b".
    /// Only the space character counts; tabs and newlines are kept.
    /// </summary>
    public static string TextoJusto(string texto)
    {
      bool espaco = false;
      StringBuilder retorno = new StringBuilder("");

      texto = texto.Trim();

      foreach (char caracter in texto)
      {
        if (caracter == ' ')
        {
          if (!espaco)
            retorno.Append(caracter.ToString());

          espaco = true;
        }
        else
        {
          retorno.Append(caracter.ToString());
          espaco = false;
        }
      }

      return retorno.ToString();
    }

    /// <summary>
    /// Returns midnight on day 1 of the same month; the time of day is dropped.
    /// </summary>
    public static DateTime FirstDayOfAMonth(DateTime data)
    {
      return new DateTime(data.Year, data.Month, 1);
    }

    /// <summary>
    /// Moves one month ahead, then steps back a day at a time until the month matches again, which
    /// lands on the last day. Example: 15 Jan goes to 15 Feb and back to 31 Jan; 10 Dec goes to 10
    /// Jan of the next year and back to 31 Dec. December of year 9999 throws, since AddMonths can't
    /// go past it.
    /// </summary>
    public static DateTime LastDayOfAMonth(DateTime data)
    {
      int mes = data.Month;

      data = data.AddMonths(1);

      while (data.Month != mes)
        data = data.AddDays(-1);

      return new DateTime(data.Year, data.Month, data.Day);
    }

    /// <summary>
    /// 1 January 1753 is the earliest value SQL Server's datetime type accepts.
    /// </summary>
    public static DateTime DataMinimaSql()
    {
      return new DateTime(1753, 1, 1);
    }

    /// <summary>
    /// 31 December 9999 at midnight, the last day .NET and SQL Server dates can hold.
    /// </summary>
    public static DateTime DataMaximaSql()
    {
      return new DateTime(9999, 12, 31);
    }

    /// <summary>
    /// Writes a quoted month/day/year literal for SQL text; hasTime = true adds 23:59:59 so the
    /// value means the end of that day. Example: 5 March 2024 gives '03/05/2024 23:59:59'. The
    /// slash in the format takes the current culture's date separator, so cultures that use another
    /// separator produce a different literal.
    /// </summary>
    public static string DataSql(DateTime data, bool hasTime)
    {
      return "'" + (hasTime ? data.ToString("MM/dd/yyyy") + " 23:59:59" : data.ToString("MM/dd/yyyy")) + "'";
    }

    /// <summary>
    /// Case-sensitive ordinal equality; a null texto throws, while null entries in the array just
    /// don't match.
    /// </summary>
    public static bool IsIn(string texto, string[] conjunto)
    {
      foreach (string item in conjunto)
      {
        if (texto.Equals(item))
          return true;
      }

      return false;
    }

    /// <summary>
    /// Linear search of an int array; an empty array gives false.
    /// </summary>
    public static bool IsIn(int numero, int[] conjunto)
    {
      foreach (int item in conjunto)
      {
        if (item.Equals(numero))
          return true;
      }

      return false;
    }

    /// <summary>
    /// Keeps only the digits, then left-pads with zeros to qtd. Example: "12-3" with 6 gives
    /// "000123"; longer results are not truncated.
    /// </summary>
    public static string Zeros(string texto, short qtd)
    {
      return JustNumbers(texto).PadLeft(qtd, '0');
    }

    /// <summary>
    /// Left to right keeps the first qtd characters; right to left removes characters from the
    /// front until qtd remain. Example: "abcdef" gives "ab" or "ef" for qtd 2. Shorter text is
    /// returned whole.
    /// </summary>
    public static string SubString(string text, bool leftToRight, int qtd)
    {
      string retorno = "";

      if (leftToRight)
      {
        if (text.Length >= qtd)
          retorno = text.Substring(0, qtd);
        else
          retorno = text;
      }
      else
      {
        while (text.Length > qtd)
          text = text.Remove(0, 1);

        retorno = text;
      }

      return retorno;
    }

    /// <summary>
    /// Concatenates texto qtd times; zero or a negative count gives "".
    /// </summary>
    public static string Replicate(string texto, int qtd)
    {
      string retorno = "";

      for (int i = 0; i < qtd; i++)
        retorno += texto;

      return retorno;
    }

    public static string Space(int qtd)
    {
      return Replicate(" ", qtd);
    }

    /// <summary>
    /// Truncates to at most tam characters; shorter text is returned as it is.
    /// </summary>
    public static string Slice(string text, int tam)
    {
      if (text.Length > tam)
        text = text.Substring(0, tam);

      return text;
    }

    /// <summary>
    /// Wraps text into lines of exactly qtdChar characters, breaking at spaces and padding each
    /// line with fillChar. Spaces are first collapsed with TextoJusto. Example: "abc def gh" with 5
    /// and '.' gives "abc..", "def..", "gh...". An empty text gives one line made only of fill
    /// characters.
    /// </summary>
    public static ArrayList FormataLinhas(string texto, int qtdChar, char fillChar)
    {
      ArrayList linhas = new ArrayList();

      texto = TextoJusto(texto);

      // Text that fits yields a single padded line; the loop below runs only for longer text.
      if (texto.Length <= qtdChar)
      {
        linhas.Add(texto.PadRight(qtdChar, fillChar));
      }
      else
      {
        while (texto.Length > 0)
        {
          if (texto.Length > qtdChar)
          {
            string linha = texto.Substring(0, qtdChar);

            // When the cut falls right after a word, the slice is used whole. Example: "abcd efg"
            // with 5 gives "abcd." and leaves "efg".
            if (linha[linha.Length - 1] == ' ')
            {
              linhas.Add(texto.Substring(0, qtdChar).Trim().PadRight(qtdChar, fillChar));
              texto = texto.Remove(0, qtdChar).Trim();
            }
            else
            {
              // Otherwise characters are dropped from the end of the slice back to the last space,
              // so a word is not split across lines.
              while (linha.Length > 0 && linha[linha.Length - 1] != ' ')
                linha = linha.Remove(linha.Length - 1, 1);

              if (linha.Length > 0)
              {
                linhas.Add(linha.Trim().PadRight(qtdChar, fillChar));
                texto = texto.Remove(0, linha.Length).Trim();
              }
              else
              {
                // A single word longer than the line has no space to break at, so it is hard-cut.
                // Example: "abcdefgh" with 5 gives "abcde" and leaves "fgh".
                linhas.Add(texto.Substring(0, qtdChar).Trim().PadRight(qtdChar, fillChar));
                texto = texto.Remove(0, qtdChar).Trim();
              }
            }
          }
          else
          {
            linhas.Add(texto.Trim().PadRight(qtdChar, fillChar));
            texto = "";
          }
        }
      }

      return linhas;
    }

    /// <summary>
    /// Caps vlr at vlrMax; values at or below the cap are returned unchanged.
    /// </summary>
    public static decimal ValorMaximo(decimal vlr, decimal vlrMax)
    {
      if (vlr > vlrMax)
        return vlrMax;

      return vlr;
    }

    /// <summary>
    /// Returns null when the text does not parse. Convert.ToInt32 turns a null string into 0, so
    /// null input gives 0 rather than null; "" and "abc" give null, and surrounding spaces are
    /// accepted.
    /// </summary>
    public static int? StrToIntNull(string text)
    {
      int? retorno = null;

      try
      {
        retorno = Convert.ToInt32(text);
      }
      catch
      {
        retorno = null;
      }

      return retorno;
    }

    /// <summary>
    /// Same parse with a fallback: failures return def, but a null string still gives 0, because
    /// Convert.ToInt32 maps null to 0.
    /// </summary>
    public static int StrToIntDef(string text, int def)
    {
      int retorno = def;

      try
      {
        retorno = Convert.ToInt32(text);
      }
      catch
      {
        retorno = def;
      }

      return retorno;
    }

    /// <summary>
    /// Depth-first search by ID across the whole tree, root first, crossing naming-container
    /// boundaries that Control.FindControl does not cross. The first match in document order wins,
    /// and a null id matches the first control that has no ID.
    /// </summary>
    public static Control FindControl(Control root, string id)
    {
      if (root.ID == id)
        return root;

      foreach (Control ctrl in root.Controls)
      {
        Control encontrado = FindControl(ctrl, id);

        if (encontrado != null)
          return encontrado;
      }

      return null;
    }

    #endregion Textos e Datas

    #region MAP

    /// <summary>
    /// Shared close-window script used by the WindowClose helpers and WindowCloseOnClick. Static
    /// initializers run before any static method is first used, so it is set before those calls
    /// even though it is declared last.
    /// </summary>
    private static string SCRIPTFECHARJANELA = "javascript:if (window.navigator.appName.indexOf('Netscape') == -1) { window.opener = ''; } window.close(); ";

    #endregion MAP

  }
}
