namespace App.Injection.Attributes
{
    using System;

    /// <summary>
    /// Marks an interface whose every concrete implementation ServiceLocator binds to it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class AutoBindAttribute : Attribute
    {
    }
}
