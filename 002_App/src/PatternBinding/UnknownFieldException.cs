namespace PatternBinding
{
    /// <summary>A field that took no part in the last match.</summary>
    public class UnknownFieldException : FaultBase.BaseFault
    {
        public UnknownFieldException(string fieldName) : base(fieldName)
        {
        }
    }
}
