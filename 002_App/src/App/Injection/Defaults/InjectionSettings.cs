namespace App.Injection.Defaults
{
    /// <summary>
    /// The default settings the kernel is built with (ServiceLocator.CreateKernel).
    /// </summary>
    public class InjectionSettings : IInjectionSettings
    {
    }
}
