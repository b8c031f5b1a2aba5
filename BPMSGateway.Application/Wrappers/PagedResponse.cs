/*
 * The generic Response holds data, a message, errors and a success flag, and PagedResponse adds
 * the page number and size. The data constructor sets Succeeded to true, and the message-only
 * constructor sets it false and leaves Data at its default. PagedResponse always reports success
 * with a null Message and null Errors.
 */
using System.Collections.Generic;

namespace BPMSGateway.Application.Wrappers
{
    public class PagedResponse<T> : Response<T>
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }

        /// <summary>
        /// Page values are stored as given, without the clamping RequestParameter applies.
        /// </summary>
        public PagedResponse(T data, int pageNumber, int pageSize)
        {
            this.PageNumber = pageNumber;
            this.PageSize = pageSize;
            this.Data = data;
            this.Message = null;
            this.Succeeded = true;
            this.Errors = null;
        }
    }

    public class Response<T>
    {
        public Response()
        {
        }

        public Response(T data, string message = null)
        {
            Succeeded = true;
            Message = message;
            Data = data;
        }

        public Response(string message)
        {
            Succeeded = false;
            Message = message;
        }

        public bool Succeeded { get; set; }
        public string Message { get; set; }
        public List<string> Errors { get; set; }
        public T Data { get; set; }
    }
}
