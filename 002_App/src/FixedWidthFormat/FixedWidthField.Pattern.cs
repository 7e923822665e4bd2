namespace FixedWidthFormat
{
    public partial class FixedWidthField
    {
        public int GetSlot() => GetPosition();

        /// <summary>Exactly GetLength() characters, captured in a group named after the field.</summary>
        public virtual string GetPattern()
        {
            return "(?<" + Name + ">.{" + GetLength() + "})";
        }
    }
}
