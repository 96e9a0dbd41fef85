using System.Web.UI.WebControls;

namespace Utils.Controls
{
  /// <summary>
  /// CheckBox ligado a uma coluna booleana ou numérica (1/0).
  /// </summary>
  public class CheckBoxUtils : CheckBox
  {
    public string DataMember { get; set; }

    public string DataField { get; set; }
  }
}
