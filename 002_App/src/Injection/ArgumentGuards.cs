namespace Injection
{
    using System;

    public static class ArgumentGuards
    {
        /// <summary>
        /// Any object serves as the name; it is turned to text for the exception.
        /// </summary>
        public static void ThrowIfNull(object value, object name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(Convert.ToString(name));
            }
        }
    }
}
