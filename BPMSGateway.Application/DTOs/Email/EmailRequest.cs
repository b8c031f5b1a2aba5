namespace BPMSGateway.Application.DTOs.Email
{
    /// <summary>
    /// Body is sent as HTML. A null From falls back to MailSettings.EmailFrom.
    /// </summary>
    public class EmailRequest
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string From { get; set; }
    }
}
