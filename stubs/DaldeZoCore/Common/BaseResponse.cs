// Stand-in for the maker's common library: the base of service responses.
namespace DaldeZoCore.Common.Models
{
    public class BaseResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
    }
}
