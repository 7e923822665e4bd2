namespace ToolTipWrapper
{
  public partial class ToolTipNativeWindow
  {
    /// <summary>
    /// Accepts any object and has no effect.
    /// </summary>
    internal static void InitializeWindow(object a) { }
  }
}
