using BPMSGateway.Application.DTOs.Revenues;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace BPMSGateway.Application.DTOs.Service
{
    /// <summary>
    /// Built only by mapping from UpdateServiceCommand. Property names must stay in step with that
    /// command.
    /// </summary>
    public class UpdateServiceRequest
    {
        /// <summary>
        /// An int is never null, so this check always passes. An omitted id arrives as 0.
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
        public IList<RevenueItem> demand_notices { get; set; }

    }

    /// <summary>
    /// The update handler returns CreateServiceResponse. This class is a flatter shape in which
    /// department is a plain string.
    /// </summary>
    public class UpdateServiceResponse
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string department { get; set; }
    }
}
