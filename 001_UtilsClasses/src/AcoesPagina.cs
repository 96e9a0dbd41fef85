namespace Utils.Classes
{
	/// <summary>
	/// Enumeration responsável por definir as ações possíveis de uma página
	/// </summary>
	public enum AcoesPagina
	{
		/// <summary>
		/// Nenhuma ação
		/// </summary>
		Nenhuma = 0,

		/// <summary>
		/// Pesquisar
		/// </summary>
		Pesquisar = 1,

		/// <summary>
		/// Incluir
		/// </summary>
		Incluir = 2,

		/// <summary>
		/// Alterar
		/// </summary>
		Alterar = 3,

		/// <summary>
		/// Excluir
		/// </summary>
		Excluir = 4,

		/// <summary>
		/// Visualizar
		/// </summary>
		Visualizar = 5,

		/// <summary>
		/// Cancelar
		/// </summary>
		Cancelar = 6

	}
}
