namespace Core.Callbacks
{
    /// <summary>
    /// Parameterless callback; invoking a null variable of this type throws NullReferenceException.
    /// </summary>
    public delegate void ActionHandler();
}
