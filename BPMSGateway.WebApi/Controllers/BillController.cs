/*
 * Exposes the bill endpoints under api/bill. Each one forwards its request to MediatR and answers
 * 200 with whatever the handler returns.
 */
using BPMSGateway.Application.Features.Bill.Commands.CreateBill;
using BPMSGateway.Application.Features.Bill.Commands.WithdrawBill;
using BPMSGateway.Application.Features.Bill.Queries;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace BPMSGateway.WebApi.Controllers
{
    [Route("api/bill")]
    public class BillController : BaseApiController
    {
        [HttpPost]
        public async Task<IActionResult> Create(CreateBillCommand command) => Ok(await Mediator.Send(command));

        /// <summary>
        /// The path segment becomes the query's RequestId; for example, GET api/bill/REQ001 sends
        /// RequestId "REQ001".
        /// </summary>
        [HttpGet("{requestId}")]
        public async Task<IActionResult> Get(string requestId) => Ok(await Mediator.Send(new GetBillByRequestIdQuery { RequestId = requestId }));

        /// <summary>
        /// Takes the payment code the bill was given, not its request id.
        /// </summary>
        [HttpPost("withdraw")]
        public async Task<IActionResult> Withdraw(WithdrawBillCommand command) => Ok(await Mediator.Send(command));
    }
}
