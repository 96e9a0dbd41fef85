/*
 * Declares an empty public class in the data namespace, with no members.
 */
namespace PortalParceiro.Data
{
    public class DataPlaceholder
    {
    }
}
