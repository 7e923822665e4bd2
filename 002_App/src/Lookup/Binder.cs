/*
 * Resolves an ItemCatalog into an EntityCollection.
 */
namespace Lookup
{
    using CatalogStore;
    using Documents;

    public interface Binder
    {
        EntityCollection Resolve(ItemCatalog catalog);
    }
}
