/*
 * Field-less request on route "solutions/all", typed by its base on List<SolutionDto>.
 */
using System.Collections.Generic;
using SollaBex.HttpApi.Infrastructure;
namespace SollaBex.HttpApi.Paid
{
    [Route("solutions/all")]
    public class GetSolutionsRequestDto : RequestDtoBase<List<SolutionDto>>
    {
        public GetSolutionsRequestDto() {  }
    }
}
