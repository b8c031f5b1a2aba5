/*
 * Maps POST and GET on api/department to the create-department command and the list-all query.
 * Each is sent through MediatR, and its result is wrapped in 200 OK.
 */
using BPMSGateway.Application.Features.Departments.Commands.CreateDepartment;
using BPMSGateway.Application.Features.Departments.Queries.GetAll;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace BPMSGateway.WebApi.Controllers
{
    [Route("api/department")]
    public class DepartmentController : BaseApiController
    {
        [HttpPost]
        public async Task<IActionResult> Create(CreateDepartmentCommand command) => Ok(await Mediator.Send(command));

        [HttpGet]
        public async Task<IActionResult> GetAll() => Ok(await Mediator.Send(new GetAllDepartmentsQuery()));
    }
}
