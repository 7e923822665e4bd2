/*
 * Hands out per-text occurrence labels and strips a numeric suffix that follows a delimiter read
 * from the string table at construction. Counts live in _count for the counter's lifetime.
 */
namespace TextStats
{
    using System.Collections.Generic;

    using P = Localization3;

    public sealed class WordCounter : INameCounter
    {
        private readonly Dictionary<string, int> _count;

        private string _id;

        public WordCounter()
        {
            this._count = new Dictionary<string, int>();
            this.SetPrefix(P.StringTable.GetFormatName(336));
        }

        public string StripTrailingNumber(string txt)
        {
            // The suffix is removed only when the last delimiter sits past position 0 and is
            // followed by a digit. With a delimiter '#', 'Item #3' becomes 'Item', while '#3'
            // stays '#3'.
            var delimPos = txt.LastIndexOf(this.GetPrefix());
            if (delimPos <= 0
                || delimPos + 1 >= txt.Length
                || char.IsDigit(txt[delimPos + 1]) == false)
            {
                return txt.Trim();
            }

            return txt.Substring(0, delimPos).Trim();
        }

        public string GetOccurrenceLabel(string txt)
        {
            var c = 0;
            if (this._count.ContainsKey(txt))
            {
                c = this._count[txt];
            }

            if (c == 0)
            {
                this._count.Add(txt, 0);
            }

            // The first call for a text stores 1 and returns "2", and the next call returns "3",
            // so labels run one above the stored count.
            this._count[txt] = this._count[txt] + 1;
            return (this._count[txt] + 1).ToString();
        }

        public string GetPrefix()
        {
            return this._id;
        }

        private void SetPrefix(string value)
        {
            this._id = value;
        }

        public IEnumerable<string> GetKeys()
        {
            return this._count.Keys;
        }
    }
}
