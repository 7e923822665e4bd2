/// <summary>
/// An attribute with no members, which nothing in the program applies; it marks and does nothing.
/// </summary>
public sealed class MarkerAttribute : System.Attribute
{
}
