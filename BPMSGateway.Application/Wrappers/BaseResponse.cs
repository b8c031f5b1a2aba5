/*
 * Envelope for service results; handlers here mark failures with status false and status_code -1.
 */
namespace BPMSGateway.Application.Wrappers
{
    public class BaseResponse<T>
    {
        public string message { get; set; }
        public T data { get; set; }
        public bool status { get; set; }
        public int status_code { get; set; }
    }
}
