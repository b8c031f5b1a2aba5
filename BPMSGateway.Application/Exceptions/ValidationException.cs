/*
 * Exception that carries validation messages: the parameterless constructor sets a fixed message
 * and an empty list.
 */
using FluentValidation.Results;
using System;
using System.Collections.Generic;

namespace BPMSGateway.Application.Exceptions
{
    public class ValidationException : Exception
    {
        public ValidationException() : base("One or more validation failures have occurred.")
        {
            Errors = new List<string>();
        }

        public List<string> Errors { get; }

        public ValidationException(IEnumerable<ValidationFailure> failures)
            : this()
        {
            foreach (var error in failures)
            {
                this.Errors.Add(error.ErrorMessage);
            }
        }
    }
}
