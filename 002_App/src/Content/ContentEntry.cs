namespace Content
{
    /// <summary>One entry of the quick-search list: the name and type shown, and the node it opens.</summary>
    public class ContentEntry
    {
        public string Name { get; set; }

        public string Type { get; set; }

        /// <summary>The content node the entry stands for.</summary>
        public object Item { get; set; }
    }
}
