namespace BPMSGateway.Application.Constants
{
    /// <summary>
    /// Paths of the remote billing system, appended to BPMSConfig.BaseUrl.
    /// </summary>
    public static class AppConstants
    {
        public const string GetApiKeyUrl = "/api/account/login";
        public const string CreateBillingUrl = "/api/bill/create";
        /// <summary>
        /// The request id is appended to this path.
        /// </summary>
        public const string GetBillingUrl = "/api/bill/";
        public const string WithdrawBillUrl = "/api/bill/withdraw";
        public const string CreateServiceUrl = "/api/service/create";
        public const string UpdateServiceUrl = "/api/service/update";
        public const string GetServicesUrl = "/api/service";
        public const string CreateDepartmentUrl = "/api/department/create";
        public const string GetDepartmentUrl = "/api/department";
        public const string GetMinistryUrl = "/api/ministry";
    }
}
