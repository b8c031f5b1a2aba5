/*
 * Routes the service endpoints under api/service to MediatR commands and a query. Each answers 200
 * with its handler's result.
 */
using BPMSGateway.Application.Features.Services.Commands.CreateService;
using BPMSGateway.Application.Features.Services.Commands.UpdateService;
using BPMSGateway.Application.Features.Services.Queries;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace BPMSGateway.WebApi.Controllers
{
    [Route("api/service")]
    public class ServiceController : BaseApiController
    {
        [HttpPost]
        public async Task<IActionResult> Create(CreateServiceCommand command) => Ok(await Mediator.Send(command));

        /// <summary>
        /// POST api/service/list takes a list command, separately from the single create on POST
        /// api/service.
        /// </summary>
        [HttpPost("list")]
        public async Task<IActionResult> CreateList(CreateServiceListCommand command) => Ok(await Mediator.Send(command));

        [HttpPut]
        public async Task<IActionResult> Update(UpdateServiceCommand command) => Ok(await Mediator.Send(command));

        /// <summary>
        /// The query takes no parameters; it is sent empty.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetAll() => Ok(await Mediator.Send(new GetServicesQuery()));
    }
}
