namespace FixedWidthFormat
{
    public partial class FixedWidthField
    {
        /// <summary>Exactly GetLength() characters, captured in a group named after the field.</summary>
        public virtual string GetPattern()
        {
            return "(?<" + Name + ">.{" + GetLength() + "})";
        }
    }
}
