/// <summary>
/// The code of an error report's source. ErrorInfoHolder reads it as its byte value only, so no
/// code is named here.
/// </summary>
public enum SourceHandle : byte
{
}
