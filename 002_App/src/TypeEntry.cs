/// <summary>
/// What Di.Locators.TypeDescriptor2 finds for a type; nothing in the program locates one.
/// </summary>
public class TypeEntry
{
}
