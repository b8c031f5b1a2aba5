using BPMSGateway.Application.DTOs.Service;
using System.Collections.Generic;

namespace BPMSGateway.Application.DTOs.Bill
{
    /// <summary>
    /// The backend's view of a bill. payment_code is what WithdrawBillCommand takes.
    /// </summary>
    public class CreateBillResponse
    {
        public string payment_code { get; set; }
        public string request_id { get; set; }
        public int service_id { get; set; }
        public string customer_first_name { get; set; }
        public string customer_last_name { get; set; }
        public string customer_email { get; set; }
        public string customer_phone { get; set; }
        public string customer_address { get; set; }
        public string bill_description { get; set; }
        public double billed_amount { get; set; }
        public List<DemandNoticeCreate> demand_notices { get; set; }
    }

    /// <summary>
    /// A bill read back by its request_id has the same shape as a created one.
    /// </summary>
    public class GetBillResponse : CreateBillResponse
    {
    }
}
