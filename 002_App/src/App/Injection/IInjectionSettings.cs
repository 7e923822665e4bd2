namespace App.Injection
{
    /// <summary>
    /// The container's settings, handed to every component (IConfigurable.Settings). The program
    /// reads none of them.
    /// </summary>
    public interface IInjectionSettings
    {
    }
}
