using System.Web.UI.WebControls;

namespace Utils.Controls
{
  /// <summary>
  /// DropDownList ligado a uma coluna (Tabela, Campo).
  /// </summary>
  public class DropDownListUtils : DropDownList
  {
    public string Tabela { get; set; }

    public string Campo { get; set; }

    public string Label { get; set; }

    public bool Required { get; set; }
  }
}
