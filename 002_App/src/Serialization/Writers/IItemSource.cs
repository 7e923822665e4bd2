namespace Serialization.Writers
{
    public interface IItemSource
    {
        /// <summary>
        /// Implementations write their items through the filter and transformer they are given.
        /// </summary>
        void WriteTo(global::Filters.Rules.Filter filter, global::IEnumerableTransformer transformer);
    }
}
