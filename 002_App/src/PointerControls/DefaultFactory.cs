namespace PointerControls
{
    /// <summary>
    /// The cursor behaviour a hit-test panel starts with: the hand cursor while over a cell.
    /// </summary>
    internal static class DefaultFactory
    {
        public static object Create() => CursorEffects.HoverCursorControl.HandCursor;
    }
}
