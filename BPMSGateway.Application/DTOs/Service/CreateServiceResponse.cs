/*
 * Data shapes for creating and listing services. A create request carries department and demand
 * notices, and the response returns the created service with its department and notice amounts as
 * strings. A paged list of services comes with its paging metadata. These classes hold no logic
 * and only carry values between callers and the bill service.
 */
using BPMSGateway.Application.DTOs.Bill;
using BPMSGateway.Application.DTOs.Revenues;
using System.Collections.Generic;

namespace BPMSGateway.Application.DTOs.Service
{
    public class CreateServiceRequest
    {
        public string name { get; set; }
        public string description { get; set; }
        public int minimum_amount_payable { get; set; }
        public bool allow_part_payment { get; set; }
        public int department_id { get; set; }
        /// <summary>
        /// These are DemandNotice items from the Bill DTOs, while the response lists
        /// DemandNoticeCreate items, so request and response notices have different types.
        /// </summary>
        public List<DemandNotice> demand_notices { get; set; }
    }

    public class DemandNoticeCreate
    {
        /// <summary>
        /// Amounts here are strings, unlike the int amounts in the request and in ServiceDetail.
        /// </summary>
        public string amount { get; set; }
        public string invoiced_amount { get; set; }
        public string amount_paid { get; set; }
        public string amount_remaining { get; set; }
        public string agency_name { get; set; }
        public string agency_code { get; set; }
        public string revenue_name { get; set; }
        public string revenue_code { get; set; }
        public string revenue_item_reference { get; set; }
    }

    public class CreateServiceResponse
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public Department department { get; set; }
        public bool allow_part_payment { get; set; }
        /// <summary>
        /// Returned in the response although the create request has no matching field.
        /// </summary>
        public bool has_dynamic_amount { get; set; }
        public int minimum_amount_payable { get; set; }
        public List<DemandNoticeCreate> demand_notices { get; set; }
    }

    public class Department
    {
        public int id { get; set; }
        public string name { get; set; }
    }


    public class Service
    {
        public int id { get; set; }
        public string name { get; set; }
        public Department department { get; set; }
        public List<ServiceDetail> demand_notices { get; set; }
    }

    public class ServiceDetail
    {
        public string name { get; set; }
        /// <summary>
        /// Nullable, so a listed notice may come without an amount.
        /// </summary>
        public int? amount { get; set; }
        public string revenue_code { get; set; }
    }

    public class Metadata
    {
        public int total { get; set; }
        public int count { get; set; }
        public int per_page { get; set; }
        public int current_page { get; set; }
        public int total_pages { get; set; }
        public int from { get; set; }
        public int to { get; set; }
    }

    public class GetServiceResponse
    {
        public List<Service> services { get; set; }
        public Metadata metadata { get; set; }
    }
}
