/// <summary>
/// What a binding is bound to, in the order ObjectFormatter.FormatService describes them: the
/// service itself, a type, a provider, a method, a constant.
/// </summary>
public enum FormatStep
{
    Default,
    Typed,
    TypedInstance,
    Unresolved,
    Recursive
}
