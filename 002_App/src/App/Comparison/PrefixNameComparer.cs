namespace App.Comparison {

    /// <summary>
    /// Defines a StartsWith comparer.
    /// </summary>
    public sealed class PrefixNameComparer : Text.Comparison.INameComparer {

        /// <summary>
        /// Determines whether the beginning of a value matches a specified prefix.
        /// </summary>
        public bool Matches(string prefix, string value) {
            // A null value throws here. The comparison uses the current culture, not an ordinal
            // match.
            return value.StartsWith(prefix);
        }

        bool Text.Comparison.INameComparer.AreEqual(string first, string second) => Matches(first, second);
    }
}
