/*
 * Request on route "solutions/create" carrying one SolutionDto; its base class is also
 * parameterised with SolutionDto.
 */
using SollaBex.HttpApi.Infrastructure;
namespace SollaBex.HttpApi.Paid
{
	[Route("solutions/create")]
	public class CreateSolutionRequestDto : RequestDtoBase<SolutionDto>
	{
		public SolutionDto Solution { get; set; }

        public CreateSolutionRequestDto() { }

        public CreateSolutionRequestDto(SolutionDto solution)
		{
			Solution = solution;
		}
	}
}
