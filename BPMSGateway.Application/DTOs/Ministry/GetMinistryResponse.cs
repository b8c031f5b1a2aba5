/*
 * One ministry, as id and name, in the list IMinistryService.GetAllMinistries returns.
 */
namespace BPMSGateway.Application.DTOs.Ministry
{
    public class GetMinistryResponse
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
