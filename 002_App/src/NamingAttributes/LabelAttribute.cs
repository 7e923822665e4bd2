namespace NamingAttributes
{
    using System;

    /// <summary>
    /// The name under which an assist (a ComponentHost) is known.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class LabelAttribute : Attribute
    {
        public LabelAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
