/*
 * Empty base whose type argument fixes the response type SendAsync deserializes.
 */
namespace SollaBex.HttpApi.Infrastructure
{
    public class RequestDtoBase<TResp>
    {
    }
}
