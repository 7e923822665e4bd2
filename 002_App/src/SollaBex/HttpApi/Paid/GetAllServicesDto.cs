/*
 * Field-less request on route "services/all", typed by its base on List<ServiceDto>.
 */
using System.Collections.Generic;
using SollaBex.HttpApi.Infrastructure;
namespace SollaBex.HttpApi.Paid
{
    [Route("services/all")]
    public class GetAllServicesDto : RequestDtoBase<List<ServiceDto>>
    {
        public GetAllServicesDto() { }
    }
}
