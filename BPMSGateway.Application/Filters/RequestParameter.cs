/*
 * Paging input that defaults to page 1 with size 10.
 */
namespace BPMSGateway.Application.Filters
{
    public class RequestParameter
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }

        public RequestParameter()
        {
            this.PageNumber = 1;
            this.PageSize = 10;
        }

        public RequestParameter(int pageNumber, int pageSize)
        {
            // Clamping turns (0, 50) into page 1, size 10; sizes of 0 or less pass through
            // unchanged.
            this.PageNumber = pageNumber < 1 ? 1 : pageNumber;
            this.PageSize = pageSize > 10 ? 10 : pageSize;
        }
    }
}
