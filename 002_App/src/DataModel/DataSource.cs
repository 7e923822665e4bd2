using System.Collections.Generic;
using App.Rules;

namespace DataModel
{
    /// <summary>
    /// The rules a grid draws over its cells after painting them, in order (the selection's
    /// painter among them).
    /// </summary>
    public class DataSource : List<RuleBase>
    {
    }
}
