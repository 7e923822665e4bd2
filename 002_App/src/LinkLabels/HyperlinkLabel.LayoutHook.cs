namespace LinkLabels
{
    public partial class HyperlinkLabel
    {
        /// <summary>
        /// Does nothing with the object it is given; calling it has no effect.
        /// </summary>
        internal static void PrepareLayout(object a) { }
    }
}
