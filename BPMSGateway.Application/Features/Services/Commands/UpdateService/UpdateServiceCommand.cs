using AutoMapper;
using BPMSGateway.Application.DTOs.Revenues;
using BPMSGateway.Application.DTOs.Service;
using BPMSGateway.Application.Interfaces;
using BPMSGateway.Application.Wrappers;
using MediatR;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;

namespace BPMSGateway.Application.Features.Services.Commands.UpdateService
{
    /// <summary>
    /// Maps one-to-one onto UpdateServiceRequest. The List of RevenueItem is carried across into an
    /// IList of RevenueItem.
    /// </summary>
    public class UpdateServiceCommand : IRequest<BaseResponse<CreateServiceResponse>>
    {
        /// <summary>
        /// An int is never null, so [Required] always passes here. A missing value arrives as 0.
        /// </summary>
        [Required]
        public int service_id { get; set; }

        [Required]
        public string description { get; set; }

        /// <summary>
        /// true if it is allow customer to pay on installment 
        /// else false
        /// </summary>
        public bool allow_part_payment { get; set; }

        /// <summary>
        /// Passed through to the backend as given. No rule here ties it to the amount fields.
        /// </summary>
        public bool has_dynamic_amount { get; set; }
        /// <summary>
        /// this is the minimum amount a customer can pay if partial payment is allowed
        /// if partial payment is not allowed this should be the total amount
        /// </summary>
        public int minimum_amount_payable { get; set; }

        /// <summary>
        /// The demand notice cuold contain more than one record
        /// For more details on revenue code visit 
        /// https://portal.bpms.gov.ng/documents/custom/9076406/Revenue%20Heads.pdf
        /// </summary>
        public List<RevenueItem> demand_notices { get; set; }
    }
    public class UpdateServiceCommandHandler : IRequestHandler<UpdateServiceCommand, BaseResponse<CreateServiceResponse>>
    {
        private readonly IBillService _billService;
        private readonly IMapper _mapper;

        public UpdateServiceCommandHandler(IBillService billService, IMapper mapper)
        {
            _billService = billService;
            _mapper = mapper;
        }

        /// <summary>
        /// Mapping and the backend call are not wrapped in try/catch. Failures propagate as
        /// exceptions instead of becoming a status_code -1 response.
        /// </summary>
        public async Task<BaseResponse<CreateServiceResponse>> Handle(UpdateServiceCommand request, CancellationToken cancellationToken)
        {
            var data = _mapper.Map<UpdateServiceRequest>(request);
            return await _billService.UpdateService(data);
        }
    }
}
