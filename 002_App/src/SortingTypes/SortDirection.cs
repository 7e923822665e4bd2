namespace SortingTypes
{
    public enum SortDirection
    {
        /// <summary>
        /// None is zero, so it is the default of an unset field.
        /// </summary>
        None,
        Ascending,
        Descending,
    }
}
