namespace App.Injection.Resolution
{
    /// <summary>
    /// What a ToConstructor expression receives to name the constructor's arguments; the program
    /// binds nothing through ToConstructor.
    /// </summary>
    public interface IResolver
    {
    }
}
