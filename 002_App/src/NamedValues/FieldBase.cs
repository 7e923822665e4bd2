/*
 * Field with a name, key and priority that formats values to text and parses text back.
 */
namespace NamedValues
{
    public interface FieldBase
    {
        string GetKey();

        int GetPriority();

        string Name { get; }

        string Format(object value);

        object Parse(string text);
    }
}
