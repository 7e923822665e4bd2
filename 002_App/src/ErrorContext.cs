/// <summary>
/// How far an error report reaches: a general one (a closed or cancelled exchange) or a specific
/// failure. ErrorInfoHolder classifies a source code into one of them.
/// </summary>
public enum ErrorContext : byte
{
	General = 1,
	Specific = 2
}
