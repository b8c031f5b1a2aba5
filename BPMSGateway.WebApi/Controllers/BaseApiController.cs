using MediatR;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace BPMSGateway.WebApi.Controllers
{
    /// <summary>
    /// [ApiController] checks the DataAnnotations on each request body and answers 400 before the
    /// request reaches MediatR.
    /// </summary>
    [ApiController]
    public abstract class BaseApiController : ControllerBase
    {
        protected IMediator Mediator => HttpContext.RequestServices.GetRequiredService<IMediator>();
    }
}
