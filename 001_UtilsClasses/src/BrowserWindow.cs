/*
 * Builds the JavaScript window.open call that opens a browser window. The properties hold the URL,
 * the window name, the size and five yes/no features. Both GetScriptCode methods pass through
 * Opcoes for the feature list and Script for the call and the optional script tag. They differ
 * only in how the size part is written.
 */
using System.Text;

namespace Utils.Classes
{
  /// <summary>
  /// Monta o script window.open de uma nova janela do navegador.
  /// </summary>
  public class BrowserWindow
  {
    public string URL { get; set; }

    public int WindowWidth { get; set; } = Utilitarios.DefaultWindowWidth;

    public int WindowHeight { get; set; } = Utilitarios.DefaultWindowHeight;

    public string WindowName { get; set; }

    public bool StatusBar { get; set; }

    public bool ToolBar { get; set; }

    public bool ScrollBars { get; set; }

    public bool Resizable { get; set; }

    public bool MenuBar { get; set; }

    public string GetScriptCode(bool tagScript)
    {
      // The size is fixed when the script is built; e.g. 800 by 600 with every feature off gives
      // 'width=800,height=600,status=no,toolbar=no,scrollbars=no,resizable=no,menubar=no'.
      return Script("'width=" + WindowWidth + ",height=" + WindowHeight + "," + Opcoes() + "'", tagScript);
    }

    /// <summary>
    /// Janela do tamanho da tela, a partir do canto superior esquerdo.
    /// </summary>
    public string GetScriptCodeMaximized(bool tagScript)
    {
      // The quotes close around screen.availWidth and screen.availHeight, so the browser works out
      // the size when the script runs, not the server.
      return Script("'width=' + screen.availWidth + ',height=' + screen.availHeight + ',left=0,top=0," + Opcoes() + "'", tagScript);
    }

    private string Opcoes()
    {
      return "status=" + SimNao(StatusBar) + ",toolbar=" + SimNao(ToolBar) + ",scrollbars=" + SimNao(ScrollBars) +
             ",resizable=" + SimNao(Resizable) + ",menubar=" + SimNao(MenuBar);
    }

    private string Script(string opcoes, bool tagScript)
    {
      StringBuilder script = new StringBuilder();
      // URL and WindowName go through JavaScriptStringEncode before they are put inside quotes;
      // the options string is inserted as it comes.
      script.Append("window.open('" + System.Web.HttpUtility.JavaScriptStringEncode(URL) + "', '" + System.Web.HttpUtility.JavaScriptStringEncode(WindowName) + "', " + opcoes + ");");

      if (tagScript)
        return "<script language='javascript'>" + script + "</script>";

      return script.ToString();
    }

    private static string SimNao(bool valor)
    {
      return valor ? "yes" : "no";
    }
  }
}
