namespace App.Renaming
{
    using App.Injection.Attributes;

    /// <summary>
    /// One way of making a taken map name unique (NameMapper.GenerateNames): the candidate is the
    /// name, the key, then the decorated result of Apply. Every implementation is bound.
    /// </summary>
    [AutoBind]
    public interface NameGenerator
    {
        string GetKey();

        string Apply(string name);

        string Decorate(string value);
    }
}
