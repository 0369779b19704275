using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Models.Infrastructure
{
    /// <summary>
    /// One page of a list with where it stands in the whole list. HasPreviousPage and HasNextPage
    /// count CurrentPage from one, as the users page pages; the grid loaders, which give
    /// skip / pageSize, read only Data and TotalCount.
    /// </summary>
    public class PaginatedResult<T> : Result<List<T>>
    {
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public int TotalCount { get; set; }
        public int TotalPages { get; set; }

        public bool HasPreviousPage => this.CurrentPage > 1;

        public bool HasNextPage => this.CurrentPage < this.TotalPages;

        public static PaginatedResult<T> Success(List<T> data, int count, int page, int pageSize)
        {
            return new PaginatedResult<T>
            {
                Succeeded = true,
                Data = data,
                CurrentPage = page,
                PageSize = pageSize,
                TotalCount = count,
                TotalPages = pageSize > 0 ? (int)Math.Ceiling(count / (double)pageSize) : 0
            };
        }

        public static PaginatedResult<T> Failure(string message)
        {
            return new PaginatedResult<T> { Succeeded = false, Data = new List<T>(), Messages = new List<string> { message } };
        }
    }
}
