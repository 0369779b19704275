namespace ParcelPrep.Web.Shared.Models
{
    /// <summary>
    /// Defines supported address modes.
    /// </summary>
    public enum AddressModeEnum
    {
        /// <summary>
        /// Address mode, standard or shipment.
        /// </summary>
        Standard = 0,
        Shipment = 1,
        Edit = 2,
        GiftWithEmail = 3
    }
}
