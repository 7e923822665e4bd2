    /*
     * Converts a GraphicsScopes.CellAlignment into the WinForms HorizontalAlignment and
     * TextFormatFlags values. Each case is decided by four predicates, and each predicate forwards
     * to one Rendering.GraphicsHelpers edge test.
     */
    using System.IO.Compression;

    namespace TextAlignmentMapping
{
public partial class AlignmentConverter
{
/// <summary>
/// Runs the diagnostics bootstrap before the instance hook, so shared setup comes first on every
/// construction.
/// </summary>
public AlignmentConverter ()
{
InitializeLayoutState ();
InitializeInstance (this);
}
/// <summary>
/// The tests are ordered. An inner-edge alignment gives Left whatever the other tests say;
/// otherwise a non-corner edge gives Center and a corner edge gives Right.
/// </summary>
public static global::System.Windows.Forms.HorizontalAlignment ToHorizontalAlignment (global::GraphicsScopes.CellAlignment alignment)
{
if (IsRightToLeft (alignment))
return global::System.Windows.Forms.HorizontalAlignment.Left;
if (!IsCentered (alignment))
return global::System.Windows.Forms.HorizontalAlignment.Center;
return global::System.Windows.Forms.HorizontalAlignment.Right;
}
/// <summary>
/// For the vertical part, a wide edge adds Bottom, otherwise a non-narrow edge adds VerticalCenter,
/// and a narrow edge adds nothing. The horizontal part mirrors ToHorizontalAlignment, except that
/// an inner edge adds no bit and keeps Default's left placement.
/// </summary>
public static global::System.Windows.Forms.TextFormatFlags ToTextFormatFlags (global::GraphicsScopes.CellAlignment alignment)
{
global::System.Windows.Forms.TextFormatFlags flags = global::System.Windows.Forms.TextFormatFlags.Default;
if (HasEllipsis (alignment))
flags |= global::System.Windows.Forms.TextFormatFlags.Bottom;
else if (!IsTopAligned (alignment))
flags |= global::System.Windows.Forms.TextFormatFlags.VerticalCenter;
if (!IsRightToLeft (alignment)) {
if (!IsCentered (alignment))
flags |= global::System.Windows.Forms.TextFormatFlags.HorizontalCenter;
else
flags |= global::System.Windows.Forms.TextFormatFlags.Right;
}
return flags;
}
internal static void InitializeLayoutState ()
{
global::Diagnostics2.Bootstrapper.Initialize ();
}
internal static bool IsRightToLeft (global::GraphicsScopes.CellAlignment alignment)
{
return global::Rendering.GraphicsHelpers.IsInnerEdge (alignment);
}
internal static bool IsCentered (global::GraphicsScopes.CellAlignment alignment)
{
return global::Rendering.GraphicsHelpers.IsCornerEdge (alignment);
}
internal static bool HasEllipsis (global::GraphicsScopes.CellAlignment alignment)
{
return global::Rendering.GraphicsHelpers.IsWideEdge (alignment);
}
internal static bool IsTopAligned (global::GraphicsScopes.CellAlignment alignment)
{
return global::Rendering.GraphicsHelpers.IsNarrowEdge (alignment);
}
    internal static void InitializeInstance(object a) { }
}
}
