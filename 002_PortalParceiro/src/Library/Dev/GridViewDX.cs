using DevExpress.Web;

namespace PortalParceiro.Library.Dev
{
    /// <summary>
    /// Métodos de extenssão válidos para qualquer GridView da plataforma WEB DevExpress.
    /// </summary>
    public static class GridViewDX
    {
        /// <summary>
        /// Método que posiciona o cursor do Grid de acordo com a chave passada.
        /// </summary>
        public static void PosicionaLinha(ASPxGridView grid, string keyValue)
        {
            // A negative index means the key is not among the visible rows, so the grid goes back
            // to the first page.
            int indice = grid.FindVisibleIndexByKeyValue(keyValue);
            if (indice < 0) // estado inicial
                grid.PageIndex = 0;
            else {
                if (!IsRowVisibleOnScreen(grid, indice))
                    grid.PageIndex = indice / grid.SettingsPager.PageSize;
                grid.FocusedRowIndex = indice;
            }
        }

        /// <summary>
        /// Método que verifica se a linha está habilitada para Visível.
        /// </summary>
        static bool IsRowVisibleOnScreen(ASPxGridView grid, int rowIndex)
        {
            // The page covers a half-open range, e.g. page 2 of size 10 holds indices 20 to 29.
            int startIndex = grid.PageIndex * grid.SettingsPager.PageSize;
            int endIndex = startIndex + grid.SettingsPager.PageSize;
            return rowIndex >= startIndex && rowIndex < endIndex;
        }
    }
}
