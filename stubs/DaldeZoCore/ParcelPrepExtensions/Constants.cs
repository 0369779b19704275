// Stand-in for the maker's common library: shared constants.
namespace DaldeZoCore.ParcelPrepExtensions
{
    public static class Constants
    {
        public static class ContainerConstants
        {
            public const string ClosedStatus = "CLOSED";
            public const string ManifestedStatus = "MANIFESTED";
        }
    }
}
