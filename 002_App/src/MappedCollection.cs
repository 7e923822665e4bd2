/// <summary>What a Collections.Mapping.CollectionMapper makes of a certificate collection; no code calls one.</summary>
public class MappedCollection
{
}
