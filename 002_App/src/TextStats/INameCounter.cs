using System.Collections.Generic;

namespace TextStats
{
    /// <summary>
    /// Numbers repeated names: strips a trailing number from a name and gives the next free
    /// number for it.
    /// </summary>
    public interface INameCounter
    {
        string StripTrailingNumber(string txt);

        string GetOccurrenceLabel(string txt);

        string GetPrefix();

        IEnumerable<string> GetKeys();
    }
}
