// Stand-in for the sign-in service's user management SDK (Auth0.ManagementApi): paging of lists.
namespace Auth0.ManagementApi.Paging
{
    /// <summary>
    /// Which page to read (from zero), its size, and whether the total is wanted.
    /// </summary>
    public class PaginationInfo
    {
        public PaginationInfo(int pageNo = 0, int perPage = 50, bool includeTotals = false)
        {
            this.PageNo = pageNo;
            this.PerPage = perPage;
            this.IncludeTotals = includeTotals;
        }

        public int PageNo { get; }
        public int PerPage { get; }
        public bool IncludeTotals { get; }
    }

    public class PagingInformation
    {
        public PagingInformation(int start, int limit, int length, int total)
        {
            this.Start = start;
            this.Limit = limit;
            this.Length = length;
            this.Total = total;
        }

        public int Start { get; }
        public int Limit { get; }
        public int Length { get; }
        public int Total { get; }
    }

    public interface IPagedList<T> : IList<T>
    {
        PagingInformation Paging { get; }
    }

    /// <summary>
    /// One page of items with where it stands in the whole list.
    /// </summary>
    public class PagedList<T> : List<T>, IPagedList<T>
    {
        public PagedList(IEnumerable<T> items, PagingInformation paging) : base(items)
        {
            this.Paging = paging;
        }

        public PagingInformation Paging { get; }
    }
}
