/// <summary>Marks a localizer contract (ILocalizer); it carries nothing.</summary>
[System.AttributeUsage(System.AttributeTargets.Interface | System.AttributeTargets.Class)]
public sealed class CustomLocalizationAttribute : System.Attribute
{
}
