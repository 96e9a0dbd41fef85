using System.Web.UI.WebControls;

namespace Utils.Controls
{
  /// <summary>
  /// TextBox ligado a uma coluna (DataMember = tabela, DataField = coluna) que Utilitarios preenche,
  /// valida e grava.
  /// </summary>
  public class TextBoxUtils : TextBox
  {
    public enum Formatacao
    {
      Nenhuma,
      Data
    }

    public string DataMember { get; set; }

    public string DataField { get; set; }

    public string Label { get; set; }

    public bool Required { get; set; }

    public bool AutoIncremento { get; set; }

    public bool SomenteNumeros { get; set; }

    public string DefaultValue { get; set; }

    public Formatacao Formato { get; set; }
  }
}
