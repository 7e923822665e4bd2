namespace FaultRecords
{
    /// <summary>
    /// Thrown when a stored DataSet's binary form has a version this code does not read.
    /// </summary>
    public class RecordFault : FaultBase.BaseFault
    {
    }
}
