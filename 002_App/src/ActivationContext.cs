/// <summary>
/// The reference to an activated instance that the activation and cache contracts
/// (IPlugin, IScopedCache) pass along; the kernel keeps its scoped instances itself.
/// </summary>
public class ActivationContext
{
}
