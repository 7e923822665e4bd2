using System;

namespace Platform
{
    /// <summary>The data of an event about a row or group of an object list.</summary>
    public class ListItemBase : EventArgs
    {
    }
}
