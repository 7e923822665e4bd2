/*
 * An attribute that carries a GUID written as text: the constructor parses the text once, and
 * GetGuid returns the parsed value for GuidIdentified to read.
 */
namespace Markup {
    
    public partial class GuidAttribute : System.Attribute {
        
        private System.Guid guid;
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        public System.Guid GetGuid() {
            return guid;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        private void SetGuid(System.Guid value) {
            guid = value;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GuidAttribute(string text) {
            InitializeInstance(this);
            // The parse runs when reflection creates the attribute, so malformed text shows up as
            // a FormatException at that point, not at compile time.
            SetGuid(ParseGuid(text));
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Guid ParseGuid(object text) {
            // A null argument makes Guid.Parse throw ArgumentNullException.
            return System.Guid.Parse(((string)(text)));
        }
        internal static void InitializeInstance(object a) { }
    }
}
