/// <summary>
/// Marker of the parts a cell model holds (value accessor, text, image, check state); the model
/// finds a part by its type.
/// </summary>
public interface IEventArgs
{
}
