/*
 * Values are numbered from 1, running from Byte to FloatLH at 7, so the default value 0 names no
 * member.
 */
namespace SollaBex.Core.Metadata
{
    public enum DataType
    {
        Byte = 1,
        ShortHL,
        ShortLH,
        IntHL,
        IntLH,
        FloatHL,
        FloatLH
    }
}
