using AutoMapper;
using BPMSGateway.Application.DTOs.Bill;
using BPMSGateway.Application.DTOs.Service;
using BPMSGateway.Application.Interfaces;
using BPMSGateway.Application.Wrappers;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BPMSGateway.Application.Features.Services.Commands.CreateService
{
    /// <summary>
    /// One item of a batch. It has the same fields as CreateServiceCommand and maps onto
    /// CreateServiceRequest.
    /// </summary>
    public class CreateServiceRequestList
    {
        /// <summary>
        /// This should be the main revenue code associated with 
        /// the first of the revenues under this service
        /// </summary>
        public string name { get; set; }

        public string description { get; set; }

        /// <summary>
        /// this is the minimum amount a customer can pay if partial payment is allowed
        /// if partial payment is not allowed this should be the total amount
        /// </summary>
        public int minimum_amount_payable { get; set; }

        /// <summary>
        /// This is a flag to indicate that a customer can make an initial payment as small as the minimum allowed and complete payment at different intervals
        /// </summary>
        public bool allow_part_payment { get; set; }

        public int department_id { get; set; }

        /// <summary>
        /// The demand notice cuold contain more than one record
        /// For more details on revenue code visit 
        /// https://portal.bpms.gov.ng/documents/custom/9076406/Revenue%20Heads.pdf
        /// </summary>
        public List<DemandNotice> demand_notices { get; set; }
    }
    /// <summary>
    /// Creates several services in one request. The response holds one entry per item sent, and
    /// one error entry if the batch stops early.
    /// </summary>
    public class CreateServiceListCommand : IRequest<List<BaseResponse<CreateServiceResponse>>>
    {
        public List<CreateServiceRequestList> CreateServiceRequestList { get; set; }
    }

    public class CreateServiceListCommandHandler : IRequestHandler<CreateServiceListCommand, List<BaseResponse<CreateServiceResponse>>>
    {
        private readonly IBillService _billService;
        private readonly IMapper _mapper;

        public CreateServiceListCommandHandler(IBillService billService, IMapper mapper)
        {
            _billService = billService;
            _mapper = mapper;
        }

        /// <summary>
        /// Items are sent one at a time, in list order. Each call is awaited before the next
        /// starts, so the results line up with the input by position.
        /// </summary>
        public async Task<List<BaseResponse<CreateServiceResponse>>> Handle(CreateServiceListCommand request, CancellationToken cancellationToken)
        {
            List<BaseResponse<CreateServiceResponse>> retobj = new List<BaseResponse<CreateServiceResponse>>();
            try
            {
                // A null list throws here and lands in the catch block. An empty list returns an
                // empty result.
                foreach (var item in request.CreateServiceRequestList)
                {
                    var data = _mapper.Map<CreateServiceRequest>(item);
                    retobj.Add(await _billService.CreateServiceRequest(data));
                }

                return retobj;

            }
            catch (Exception exception)
            {
                // The results so far are kept, and one error entry is added for the failure, with
                // the same message rule as CreateServiceCommandHandler.
                retobj.Add(new BaseResponse<CreateServiceResponse>
                {
                    data = null,
                    message = (exception.InnerException == null) ? "Error occured while processing your request" : exception.InnerException.Message,
                    status = false,
                    status_code = -1
                });
                return retobj;
            }
        }
    }
}
