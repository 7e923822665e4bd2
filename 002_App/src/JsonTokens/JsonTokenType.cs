/*
 * JSON token kinds; None is 0, which is the default value, and the values run in order up to
 * TimeSpan at 17.
 */
namespace JsonTokens
{
    public enum JsonTokenType
    {
        None,
        Object,
        Array,
        Constructor,
        Property,
        Comment,
        Integer,
        Float,
        String,
        Boolean,
        Null,
        Undefined,
        Date,
        Raw,
        Bytes,
        Guid,
        Uri,
        TimeSpan
    }
}
