/*
 * Casts an object to string, either returning it as is or using it as the composite format string
 * for the given arguments.
 */
namespace TextHelpers
{

    /// <summary>
    /// 字符串格式化辅助类
    /// </summary>
    sealed class TextFormatHelper
    {
        private TextFormatHelper()
        {
        }

        public static string AsString(object value)
        {
            return (string)value;
        }

        public static string FormatString(object format, params object[] args)
        {
            // A non-string format throws InvalidCastException at the cast.
            return string.Format((string)format, (object[])args);
        }
    }
}
