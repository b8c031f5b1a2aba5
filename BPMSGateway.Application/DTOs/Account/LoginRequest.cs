namespace BPMSGateway.Application.DTOs.Account
{
    /// <summary>
    /// generate_new_key asks the backend to replace the current key with a fresh one.
    /// </summary>
    public class LoginRequest
    {
        public string username { get; set; }
        public string password { get; set; }
        public bool generate_new_key { get; set; }
    }

    public class LoginResponse
    {
        public string api_key { get; set; }
    }
}
