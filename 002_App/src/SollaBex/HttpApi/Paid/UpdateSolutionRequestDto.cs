/*
 * Request on route "solutions/update" carrying one SolutionDto; its base class is also
 * parameterised with SolutionDto.
 */
using SollaBex.HttpApi.Infrastructure;
namespace SollaBex.HttpApi.Paid
{
	[Route("solutions/update")]
	public class UpdateSolutionRequestDto : RequestDtoBase<SolutionDto>
	{
		public SolutionDto Solution { get; set; }

        public UpdateSolutionRequestDto() { }

        public UpdateSolutionRequestDto(SolutionDto solution)
		{
			Solution = solution;
		}
	}
}
