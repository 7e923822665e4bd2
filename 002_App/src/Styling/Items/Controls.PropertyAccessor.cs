namespace Reflection.Accessors
{
    /// <summary>
    /// Implementations read and write one value per cell reference.
    /// </summary>
    public interface PropertyAccessor : global::IEventArgs
    {
        object GetValue(global::CellEvents.CellReference cell);
        void SetValue(global::CellEvents.CellReference cell, object value);
    }
}
