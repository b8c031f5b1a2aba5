/*
 * MediatR command and handler that withdraw a bill by payment code. The handler wraps the code in
 * a WithdrawBillRequest and returns the bill service's response unchanged. Any exception from that
 * call is turned into a failed response instead of being thrown.
 */
using BPMSGateway.Application.DTOs.Bill;
using BPMSGateway.Application.Interfaces;
using BPMSGateway.Application.Wrappers;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BPMSGateway.Application.Features.Bill.Commands.WithdrawBill
{
    public class WithdrawBillCommand : IRequest<BaseResponse<string>>
    {
        public string payment_code { get; set; }
    }

    public class WithdrawBillCommandHandler : IRequestHandler<WithdrawBillCommand, BaseResponse<string>>
    {
        private readonly IBillService _billService;

        public WithdrawBillCommandHandler(IBillService billService)
        {
            _billService = billService;
        }
        public async Task<BaseResponse<string>> Handle(WithdrawBillCommand request, CancellationToken cancellationToken)
        {
            try
            {
                return await _billService.WithdrawBill(new WithdrawBillRequest { payment_code = request.payment_code });
            }
            catch (Exception exception)
            {
                // The caller sees the inner exception's message when there is one, otherwise a
                // generic text. Data is null, and status false with status_code -1 marks the
                // failure.
                return new BaseResponse<string>
                {
                    data = null,
                    message = (exception.InnerException == null) ? "Error occured while processing your request" : exception.InnerException.Message,
                    status = false,
                    status_code = -1
                };
            }
            
        }
    }
}
