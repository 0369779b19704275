// Stand-in for the maker's common library: filling a scan form's values.
using DaldeZoCore.ParcelPrepExtensions.Models.ScanForm;

namespace DaldeZoCore.ParcelPrepExtensions.Utilities
{
    public static class ScanFormUtility
    {
        /// <summary>
        /// Header fields as given; the first six types of mail with their volumes (unused rows
        /// empty); the total of all volumes; the file number also in groups of four digits.
        /// </summary>
        public static ScanFormValues GenerateScanFormValues(ScanFormHeader header, ScanFormBody body)
        {
            var volumes = (body.MailVolumeByType ?? new Dictionary<string, int>()).ToList();
            string Type(int index) => index < volumes.Count ? volumes[index].Key ?? string.Empty : string.Empty;
            string Volume(int index) => index < volumes.Count ? volumes[index].Value.ToString() : string.Empty;
            var number = body.ElectronicFileNumber ?? string.Empty;

            return new ScanFormValues
            {
                ShipmentDate = header.ShipmentDate ?? string.Empty,
                ShippedFromName = header.ShippedFromName ?? string.Empty,
                ShippedFromAddress = header.ShippedFromAddress ?? string.Empty,
                ShippedFromCity = header.ShippedFromCity ?? string.Empty,
                ShippedFromState = header.ShippedFromState ?? string.Empty,
                ShippedFromFullZip = header.ShippedFromFullZip ?? string.Empty,
                ElectronicFileNumber = number,
                FormatedElectronicFileNumber = string.Join(" ", number.Chunk(4).Select(c => new string(c))),
                TypeOfMail1 = Type(0), TypeOfMail2 = Type(1), TypeOfMail3 = Type(2),
                TypeOfMail4 = Type(3), TypeOfMail5 = Type(4), TypeOfMail6 = Type(5),
                Volume1 = Volume(0), Volume2 = Volume(1), Volume3 = Volume(2),
                Volume4 = Volume(3), Volume5 = Volume(4), Volume6 = Volume(5),
                TotalVolume = volumes.Sum(v => v.Value).ToString()
            };
        }
    }
}
