/*
 * The package record returned by the API, and the request that fetches all packages.
 */
namespace SollaBex.HttpApi.Paid
{
    using System.Collections.Generic;

    using SollaBex.HttpApi.Infrastructure;

    public class PackageDto
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public decimal YearPrice { get; set; }

        public bool IsSubscribed { get; set; }

        public string SpecialCode { get; set; }

        public PackageDto(int id, string title, string description, string specialCode, decimal yearPrice, bool isSubscribed)
        {
            this.Id = id;
            this.Title = title;
            this.Description = description;
            this.SpecialCode = specialCode;
            this.YearPrice = yearPrice;
            this.IsSubscribed = isSubscribed;
        }

        /// <summary>
        /// Lets a serializer create the object first and then fill in its properties.
        /// </summary>
        public PackageDto()
        {
        }
    }

    /// <summary>
    /// Posted to packages/all; the reply is deserialized as a list of PackageDto.
    /// </summary>
    [Route("packages/all")]
    public class GetAllPackagesRequestDto : RequestDtoBase<List<PackageDto>>
    {
    }
}
