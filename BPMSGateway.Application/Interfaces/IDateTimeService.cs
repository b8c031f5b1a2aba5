/*
 * Supplies the current UTC time behind an interface that another implementation can replace.
 */
using System;

namespace BPMSGateway.Application.Interfaces
{
    public interface IDateTimeService
    {
        DateTime NowUtc { get; }
    }
}
