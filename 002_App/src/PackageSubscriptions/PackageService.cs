/*
 * Fetches the full package list through the HTTP client into a cached field, then answers
 * subscription questions from that cache and requests a yearly payment URL for one package.
 * HasActiveSubscriptionAsync reloads the list before checking it. GetPaymentUrlAsync and
 * GetSubscribedPackages only read the cache, so a load must finish before they are called.
 */
namespace PackageSubscriptions
{
    using SollaBex.HttpApi.Paid;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public class PackageService
    {
        /// <summary>
        /// Stored as object, so each request casts it back to the client type.
        /// </summary>
        private readonly object _client;

        /// <summary>
        /// Replaced wholesale on each load and null until the first load completes.
        /// </summary>
        private List<PackageDto> _packages;

        public PackageService(SollaBex.HttpApi.Client client)
        {
            this._client = client;
        }

        public async Task LoadPackagesAsync()
        {
            this._packages = (await TaskExtensions2.TaskExtensions2.AwaitResultWithErrorDialog<List<PackageDto>>(((SollaBex.HttpApi.Client)this._client).SendAsync<List<PackageDto>>(new GetAllPackagesRequestDto()), null)).ToList<PackageDto>();
        }

        public async Task<bool> HasActiveSubscriptionAsync()
        {
            await TaskExtensions2.TaskExtensions2.CS2EOCjos1(this.LoadPackagesAsync(), null);
            // A match needs both the looked-up code and IsSubscribed on the same package.
            return this._packages.Any<PackageDto>(p => p.SpecialCode == Localization3.StringTable.GetFormatName(40784) && p.IsSubscribed);
        }

        public async Task<string> GetPaymentUrlAsync()
        {
            PackageDto package = this._packages.Find(p => p.SpecialCode == Localization3.StringTable.GetFormatName(40796));
            SubscribeToPackageResponseDto response = await TaskExtensions2.TaskExtensions2.AwaitResultWithErrorDialog<SubscribeToPackageResponseDto>(((SollaBex.HttpApi.Client)this._client).SendAsync<SubscribeToPackageResponseDto>(new SubscribeToPackageRequestDto
            {
                PackageId = package.Id,
                Period = SubscriptionPeriod.Year
            }), null);
            return response.PaymentUrl;
        }

        public List<PackageDto> GetSubscribedPackages()
        {
            // Returns a new list, so callers can change it without touching the cache.
            return this._packages.Where<PackageDto>(p => p.IsSubscribed).ToList<PackageDto>();
        }
    }
}
