/*
 * Holds the reply to a package subscription, with the available payment methods and one payment
 * URL that the constructor taking the methods derives from that list.
 */
using System.Collections.Generic;
using System.Linq;

namespace SollaBex.HttpApi.Paid
{
    public class SubscribeToPackageResponseDto
    {
        public string PaymentUrl { get; set; }
        public List<PaymentMethodDto> Methods { get; set; }

        public SubscribeToPackageResponseDto()
        {
        }

        public SubscribeToPackageResponseDto(IEnumerable<PaymentMethodDto> methods)
        {
            Methods = methods.ToList();
            // Takes the Url of the first method whose Code lower-cases to "yandex", or null if
            // none matches. A null Code met before a match throws.
            PaymentUrl = Methods.Where(m => m.Code.ToLower() == "yandex").Select(x => x.Url).FirstOrDefault();
        }
    }
}
