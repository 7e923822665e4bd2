/*
 * Plain holder of a code string and a URL, filled through either constructor or the setters.
 */
using SollaBex.HttpApi.Infrastructure;
namespace SollaBex.HttpApi.Paid
{
	public class PaymentMethodDto
	{
		public PaymentMethodDto(string code, string url)
		{
			Code = code;
			Url = url;
		}

        public PaymentMethodDto()
        {
            
        }

        public string Code { get; set; }
        public string Url { get; set; }
	}
}
