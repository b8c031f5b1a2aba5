/*
 * Answers GET api/ministry with the list that GetAllMinistriesQuery yields, sent through MediatR.
 */
using BPMSGateway.Application.Features.Ministry.Query;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace BPMSGateway.WebApi.Controllers
{
    [Route("api/ministry")]
    public class MinistryController : BaseApiController
    {
        [HttpGet]
        public async Task<IActionResult> GetAll() => Ok(await Mediator.Send(new GetAllMinistriesQuery()));
    }
}
