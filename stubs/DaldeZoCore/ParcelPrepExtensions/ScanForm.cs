// Stand-in for the maker's common library: the data of a shipment acceptance (scan) form.
namespace DaldeZoCore.ParcelPrepExtensions.Models.ScanForm
{
    public class ScanFormData
    {
        public string SiteName { get; set; }
        public string ShipmentDate { get; set; }
        public List<ScanFormBody> ScanFormBodies { get; set; } = new List<ScanFormBody>();
    }

    public class ScanFormHeader
    {
        public string ShipmentDate { get; set; }
        public string ShippedFromName { get; set; }
        public string ShippedFromAddress { get; set; }
        public string ShippedFromCity { get; set; }
        public string ShippedFromState { get; set; }
        public string ShippedFromFullZip { get; set; }
    }

    /// <summary>
    /// One electronic file and the number of pieces per type of mail.
    /// </summary>
    public class ScanFormBody
    {
        public string ElectronicFileNumber { get; set; }
        public Dictionary<string, int> MailVolumeByType { get; set; } = new Dictionary<string, int>();
    }

    /// <summary>
    /// The values a form template's placeholders are filled with, one property per placeholder.
    /// </summary>
    public class ScanFormValues
    {
        public string ShipmentDate { get; set; }
        public string ShippedFromName { get; set; }
        public string ShippedFromAddress { get; set; }
        public string ShippedFromCity { get; set; }
        public string ShippedFromState { get; set; }
        public string ShippedFromFullZip { get; set; }
        public string ElectronicFileNumber { get; set; }
        public string FormatedElectronicFileNumber { get; set; }
        public string TypeOfMail1 { get; set; }
        public string TypeOfMail2 { get; set; }
        public string TypeOfMail3 { get; set; }
        public string TypeOfMail4 { get; set; }
        public string TypeOfMail5 { get; set; }
        public string TypeOfMail6 { get; set; }
        public string Volume1 { get; set; }
        public string Volume2 { get; set; }
        public string Volume3 { get; set; }
        public string Volume4 { get; set; }
        public string Volume5 { get; set; }
        public string Volume6 { get; set; }
        public string TotalVolume { get; set; }
    }
}
