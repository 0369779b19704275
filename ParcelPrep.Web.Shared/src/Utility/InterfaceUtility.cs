/*
 * Passes the container type and carrier to ProcessingCategoryUtility and returns its processing
 * category unchanged.
 */
using DaldeZoCore.ParcelPrepExtensions.Utilities;

namespace ParcelPrep.Web.Shared.Utility
{
    public class InterfaceUtility
    {
        public static int GetProcessingCategory(string packageContainerType, string carrier)
        {
            return ProcessingCategoryUtility.GetProcessingCategory(packageContainerType, carrier);
        }
    }
}
