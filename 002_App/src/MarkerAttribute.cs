/// <summary>
/// The attribute the first commit puts on Core.Lifecycle.SolutionMenuBase ([global::Marker]),
/// declared nowhere in it; it marks and does nothing.
/// </summary>
public sealed class MarkerAttribute : System.Attribute
{
}
