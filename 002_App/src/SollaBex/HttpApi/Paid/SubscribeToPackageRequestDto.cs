/*
 * Request on route "packages/subscribe" carrying a package id and a SubscriptionPeriod value.
 */
using SollaBex.HttpApi.Infrastructure;
namespace SollaBex.HttpApi.Paid
{
	[Route("packages/subscribe")]
	public class SubscribeToPackageRequestDto : RequestDtoBase<SubscribeToPackageResponseDto>
	{
		public int PackageId { get; set; }
		public SubscriptionPeriod Period { get; set; }
	}
}
