namespace Diagnostics
{
    public partial class LocalizedException
    {
        private string message;

        /// <summary>
        /// The catalog's text that the constructor looked up.
        /// </summary>
        public override string Message => message ?? base.Message;

        internal static void ApplyMessage(object a, object b) => ((LocalizedException)a).message = (string)b;
    }
}
