/*
 * Settings bound from the BPMSConfig configuration section in AddApplicationLayer.
 */
namespace BPMSGateway.Application.Helpers
{
    public class BPMSConfig
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool GenerateNewKey { get; set; }
        public string BaseUrl { get; set; }
    }
}
