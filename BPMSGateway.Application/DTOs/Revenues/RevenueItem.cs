using System.ComponentModel.DataAnnotations;

namespace BPMSGateway.Application.DTOs.Revenues
{
    /// <summary>
    /// One revenue line of a service. A null revenue_code fails its [Required] annotation, but
    /// amount defaults to 0 when omitted.
    /// </summary>
    public class RevenueItem
    {
        public string name { get; set; }
        public int amount { get; set; }
        /// <summary>
        /// This should be the main revenue code associated with 
        /// the first of the revenues under this service
        /// </summary>
        [Required]
        public string revenue_code { get; set; }
    }
}
