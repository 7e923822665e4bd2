/*
 * Request on route "solutions/by-hash" carrying one hash string, typed by its base on
 * List<SolutionDto>.
 */
using System.Collections.Generic;
using SollaBex.HttpApi.Infrastructure;
namespace SollaBex.HttpApi.Paid
{
    [Route("solutions/by-hash")]
    public class GetSolutionsByHashRequestDto : RequestDtoBase<List<SolutionDto>>
	{
        public string Hash { get; set; }

        public GetSolutionsByHashRequestDto() { }

        public GetSolutionsByHashRequestDto(string hash)
        {
            // Stored as given; null passes unchecked.
            Hash = hash;
        }
    }
}
