namespace BPMSGateway.Domain.Settings
{
    /// <summary>
    /// Filled from the "MailSettings" configuration section in AddSharedInfrastructure.
    /// </summary>
    public class MailSettings
    {
        public string EmailFrom { get; set; }
        public string SmtpHost { get; set; }
        public int SmtpPort { get; set; }
        public string SmtpUser { get; set; }
        public string SmtpPass { get; set; }
    }
}
