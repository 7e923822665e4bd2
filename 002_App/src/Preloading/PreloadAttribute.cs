namespace Preloading
{
    using System;

    /// <summary>
    /// Marks the method of an assist that AssistHost.AssistManager.InvokeAssists calls, each
    /// parameter filled from the manager's services.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public sealed class PreloadAttribute : Attribute
    {
    }
}
