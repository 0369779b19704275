// Stand-in for the maker's common library: the order-system (MIS) integrations a sub-client can use.
// The callers use several names for the same integration; those names are aliases here.
namespace DaldeZoCore.ParcelPrepExtensions.Models.Integration
{
    public enum IntegrationType
    {
        None = 0,
        Undefined = None,
        PrintSmith = 1,
        PrintSmithApi = PrintSmith,
        Psv = PrintSmith,
        PrintSmithVision = PrintSmith,
        PrintSmithVisionIntegration = PrintSmith,
        SharedPsvBilling = PrintSmith
    }
}
