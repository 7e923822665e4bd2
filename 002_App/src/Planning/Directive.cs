namespace Planning
{
    /// <summary>
    /// Marks an entry of a type's activation plan (Directives.IDirectiveCollection).
    /// </summary>
    public interface Directive
    {
    }
}
