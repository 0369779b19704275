// Stand-in for the maker's common library: the kinds of active group.
namespace DaldeZoCore.Common.Constants
{
    public static class ActiveGroupConstants
    {
        public const string BINS = "BINS";
        public const string BINMAPS = "BINMAPS";
        public const string RATES = "RATES";
        public const string SYSTEMRATES = "SYSTEMRATES";
        public const string COMMERCIALRATES = "COMMERCIALRATES";
        public const string CONTAINERRATES = "CONTAINERRATES";
        public const string ZIPLISTRATES = "ZIPLISTRATES";
        public const string CLIENTZIPLISTRATES = "CLIENTZIPLISTRATES";
        public const string MARKUPS = "MARKUPS";
        public const string SERVICERULES = "SERVICERULES";
    }
}
