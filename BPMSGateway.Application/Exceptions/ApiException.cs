using System;

namespace BPMSGateway.Application.Exceptions
{
    /// <summary>
    /// A failure of an outside service, such as the SMTP server, reported with its message.
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException(string message) : base(message)
        {
        }
    }
}
