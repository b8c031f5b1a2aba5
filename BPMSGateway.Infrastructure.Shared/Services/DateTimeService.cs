/*
 * Reports the current UTC time, read anew on every access.
 */
using BPMSGateway.Application.Interfaces;
using System;

namespace BPMSGateway.Infrastructure.Shared.Services
{
    public class DateTimeService : IDateTimeService
    {
        public DateTime NowUtc => DateTime.UtcNow;
    }
}
