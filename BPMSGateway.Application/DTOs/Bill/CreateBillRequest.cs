using System.Collections.Generic;

namespace BPMSGateway.Application.DTOs.Bill
{
    /// <summary>
    /// The body sent to create a bill. CreateBillCommandHandler fills it field by field.
    /// </summary>
    public class CreateBillRequest
    {
        public string customer_first_name { get; set; }
        public string customer_last_name { get; set; }
        public string customer_email { get; set; }
        public string customer_phone { get; set; }
        public string customer_address { get; set; }
        public string bill_description { get; set; }
        public double billed_amount { get; set; }
        public bool overwrite_existing { get; set; }
        public int service_id { get; set; }
        public string request_id { get; set; }
        public List<DemandNotice> demand_notices { get; set; }
    }

    /// <summary>
    /// One line of the fee break down: an amount, as a string, under a revenue code.
    /// </summary>
    public class DemandNotice
    {
        public string amount { get; set; }
        public string revenue_code { get; set; }
    }

    /// <summary>
    /// Names the bill to withdraw by the payment code it was given.
    /// </summary>
    public class WithdrawBillRequest
    {
        public string payment_code { get; set; }
    }
}
