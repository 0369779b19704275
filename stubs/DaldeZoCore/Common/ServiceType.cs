// Stand-in for the maker's common library: the service types of the shipping services.
namespace DaldeZoCore.Common.Enums.Express1
{
    public enum ServiceType
    {
        FIRST_CLASS
    }
}
