// Stand-in for the maker's common library: the order-system (MIS) integrations a sub-client can use.
// The callers use several names for the same integration; those names are aliases here.
namespace DaldeZoCore.ParcelPrepExtensions.Models.Integration
{
    public enum IntegrationType
    {
        Undefined = 0,
        PrintSmith = 1,
        PrintSmithApi = PrintSmith,
        Psv = PrintSmith,
        PrintSmithVision = PrintSmith,
        PrintSmithVisionIntegration = PrintSmith,
        SharedPsvBilling = PrintSmith,
        // Imported orders are marked None, and the import list and the charge push-back find them
        // by the order system's names.
        None = PrintSmith
    }
}
