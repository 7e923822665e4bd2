namespace FaultHandlers
{
    /// <summary>
    /// Thrown when a stored DataSet's binary form holds a value flag other than null, DBNull or value.
    /// </summary>
    public class DispatchFault : FaultBase.BaseFault
    {
    }
}
