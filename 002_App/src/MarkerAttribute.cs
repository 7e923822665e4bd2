/// <summary>Marks the contracts that the main window fetches from the kernel all at once
/// (Core.Lifecycle.SolutionMenuBase); it carries nothing.</summary>
[System.AttributeUsage(System.AttributeTargets.Interface | System.AttributeTargets.Class)]
public sealed class MarkerAttribute : System.Attribute
{
}
