/*
 * Turns uploaded CSV text into lists of trimmed strings and into package records. Each method
 * reads the whole stream into memory and splits it on "\r\n". The first line is taken as the
 * header row, and each later non-empty line is one record split on every comma.
 * GetHeaderFromCsvStream and GetFirstRowFromCsv rewind the stream before reading; the two
 * ReadFromCsvStream methods read from wherever the stream currently sits. The mapping methods take
 * a dictionary from fixed field keys (such as "TOCITY") to a header name the client picked, turn
 * that name into a column index, and read the cell. For the fields where the code checks it, the
 * value "DONOTMAP" marks a field the client left unmapped.
 */
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace ParcelPrep.Web.Domain.Processor
{
    public class CsvProcessor : ICsvProcessor
    {
        public CsvProcessor()
        {
        }
        /// <summary>
        /// Trims the cell, so a blank or whitespace-only cell gives null rather than 0. Otherwise
        /// Convert.ToDecimal parses it with the current culture and throws FormatException on
        /// non-numeric text, for example " 12.5 " gives 12.5m and "abc" throws. An index past the
        /// end of the row throws IndexOutOfRangeException.
        /// </summary>
        public static decimal? GetDecimalValue(string[] row, int index)
        {
            var xValue = row[index].Trim();
            if (xValue == String.Empty)
            {
                return null;
            }
            return Convert.ToDecimal(xValue);
        }

        /// <summary>
        /// A blank cell gives defaultValue (1 unless the caller passes another), so the nullable
        /// result is never null. For example "  3 " gives 3 and "" gives 1. A non-integer such as
        /// "2.5" makes Convert.ToInt32 throw FormatException.
        /// </summary>
        public static int? GetIntegerValue(string[] row, int index, int defaultValue = 1)
        {

            var xValue = row[index].Trim();
            var result = xValue == String.Empty ? null : (int?)Convert.ToInt32(xValue);
            return result ?? defaultValue;
        }

        /// <summary>
        /// Rewinds to position 0 and returns the trimmed fields of the first line. It rejects a
        /// header in which any trimmed name appears twice, because the mapping methods build a
        /// name-to-index dictionary that cannot hold duplicate keys. Names are compared
        /// case-sensitively, so "Name, City,Name" throws and names 'Name', while "Name,name"
        /// passes.
        /// </summary>
        public async Task<List<string>> GetHeaderFromCsvStream(Stream stream)
        {
            stream.Position = 0;
            List<string> headers = new List<string>();
            string[] lines;
            // Only "\r\n" separates lines here. Text that uses bare "\n" line endings stays one
            // element, so all of it is treated as the header line.
            var all = new StreamReader(stream).ReadToEnd().Split("\r\n");
            lines = all[0].Split(',');
            var initialLine = lines.ToList().Select(x => x.Trim()).ToList();
            var duplicates = initialLine.GroupBy(x => x.Trim()).Where(x => x.Count() > 1);

            if(!duplicates.Any())
            {
                headers = initialLine;
            }
            else
            {
                // This branch runs only when duplicates has at least one group, so FirstOrDefault
                // returns a group and not null.
                var duplicateHeaderName = duplicates.FirstOrDefault().Key;
                throw new Exception("Could not obtain headers from uploaded file. The header row contains more than one field name '" + duplicateHeaderName + "'.");
            }          
            return headers;
        }
        /// <summary>
        /// Rewinds and returns the trimmed fields of the second line, which is the first data row.
        /// If the text has no "\r\n", Split returns a single element and all[1] throws
        /// IndexOutOfRangeException.
        /// </summary>
        public async Task<List<string>> GetFirstRowFromCsv(Stream stream)
        {
            stream.Position = 0;
            string[] lines;
            var all = new StreamReader(stream).ReadToEnd().Split("\r\n");
            lines = all[1].Split(',');
            return lines.ToList().Select(x => x.Trim()).ToList();
        }
        /// <summary>
        /// The stream is not rewound, so the caller must place it at the header row first. After
        /// either method above has run, ReadToEnd has left the stream at its end. Each non-empty
        /// data line becomes one ImportPackageFileVM, in file order.
        /// </summary>
        public async Task<List<ImportPackageFileVM>> ReadFromCsvStreamToVM(Stream stream, Dictionary<string, string> clientSelectedHeaders, ImportPackageGroupVM vm)
        {
            List<ImportPackageFileVM> packages = new List<ImportPackageFileVM>();
            string[] lines;
            lines = new StreamReader(stream).ReadToEnd().Split("\r\n");
            
            // Header names are trimmed but the lookups below are exact, so the mapped names must
            // match the trimmed header text, including case.
            var header = lines.Take(1).FirstOrDefault().Split(',').ToList().Select(x => x.Trim()).ToList();
            var headerDictionary = new Dictionary<string,int>();
            // Counts only the packages actually added, so RecordNumber is zero-based and ignores
            // blank lines: the data lines "A", "", "B" get the numbers 0 and 1.
            var index = 0;
            // Dictionary.Add throws ArgumentException on a repeated header name, which is the case
            // GetHeaderFromCsvStream reports earlier with its own message.
            for (int number = 0; number <= header.Count() - 1; number++)
            {
                headerDictionary.Add(header[number], number);
            }

            foreach (var line in lines.Skip(1))
            {
                // A trailing "\r\n" leaves a final empty string after the split, and this check
                // skips it. A line holding only spaces is not empty and is still processed.
                if (line != String.Empty)
                {
                    // The split follows every comma, including commas inside quoted text, and that
                    // shifts every later column. A row with fewer cells than a mapped index throws
                    // IndexOutOfRangeException.
                    var row = line.Split(',');
                    // The recipient name, address lines, city, state and ZIP5 have no DONOTMAP
                    // check. Each must map to an existing header, or the dictionary lookup throws
                    // KeyNotFoundException.
                    var package = new ImportPackageFileVM();
                   
                    package.RecordNumber = index;
                    package.RecipientName = row[headerDictionary[clientSelectedHeaders["RECIPIENTNAME"]]].Trim();
                    package.Address = row[headerDictionary[clientSelectedHeaders["TOADDRESS"]]].Trim();
                    package.Address2 = row[headerDictionary[clientSelectedHeaders["TOADDRESS2"]]].Trim();
                    package.City = row[headerDictionary[clientSelectedHeaders["TOCITY"]]].Trim();
                    package.State = row[headerDictionary[clientSelectedHeaders["TOSTATE"]]].Trim();
                    package.Zip5 = row[headerDictionary[clientSelectedHeaders["TOZIP5"]]].Trim();

                    // Email and ZIP+4 are optional: "DONOTMAP" stores an empty string and skips
                    // the column lookup.
                    var emailAddressValue = clientSelectedHeaders["TOEMAILADDRESS"];
                    if (emailAddressValue == "DONOTMAP")
                    {
                        package.EmailAddress = String.Empty;
                    }
                    else
                    {
                        package.EmailAddress = row[headerDictionary[emailAddressValue]].Trim();
                    }

                    var to4ZipValue = clientSelectedHeaders["TOZIP4"];
                    if (to4ZipValue == "DONOTMAP")
                    {
                        package.Zip4 = String.Empty;
                    }
                    else
                    {
                        package.Zip4 = row[headerDictionary[to4ZipValue]].Trim();
                    }

                    // When sender mappings are enabled, sender fields come from each row. Only
                    // FROMFIRM may be missing from the dictionary altogether, and it is checked
                    // with ContainsKey. In the other branch every package gets the same sender
                    // taken from vm.FromShippingAddress. There a null firm, name or second address
                    // line becomes an empty string.
                    if (vm.Request.IsFromAddressMappingsEnabled)
                    {
                        package.FromFirm = clientSelectedHeaders.ContainsKey("FROMFIRM") ? row[headerDictionary[clientSelectedHeaders["FROMFIRM"]]].Trim() : String.Empty;
                        package.FromName = row[headerDictionary[clientSelectedHeaders["FROMNAME"]]].Trim();  
                        package.FromAddressLine1 = row[headerDictionary[clientSelectedHeaders["FROMADDRESS"]]].Trim();
                        package.FromAddressLine2 = row[headerDictionary[clientSelectedHeaders["FROMADDRESS2"]]].Trim();
                        package.FromCity = row[headerDictionary[clientSelectedHeaders["FROMCITY"]]].Trim();
                        package.FromState = row[headerDictionary[clientSelectedHeaders["FROMSTATE"]]].Trim();
                        package.FromZip5 = row[headerDictionary[clientSelectedHeaders["FROMZIP5"]]].Trim();
                    }
                    else
                    {
                        package.FromFirm = vm.FromShippingAddress.FromFirm == null ? string.Empty : vm.FromShippingAddress.FromFirm.Trim();
                        package.FromName = vm.FromShippingAddress.FromName == null ? string.Empty : vm.FromShippingAddress.FromName.Trim();
                        package.FromAddressLine1 = vm.FromShippingAddress.FromAddressLine1.Trim()?? string.Empty;
                        package.FromAddressLine2 = vm.FromShippingAddress.FromAddressLine2 == null ? String.Empty: vm.FromShippingAddress.FromAddressLine2.Trim();
                        package.FromCity = vm.FromShippingAddress.FromCity.Trim()?? string.Empty;
                        package.FromState = vm.FromShippingAddress.FromState.Trim() ?? string.Empty;
                        package.FromZip5 = vm.FromShippingAddress.FromZip5.Trim() ?? string.Empty;
                    }

                    package.Weight = GetDecimalValue(row, headerDictionary[clientSelectedHeaders["WEIGHTINOUNCES"]]);
                    package.Length = GetDecimalValue(row, headerDictionary[clientSelectedHeaders["LENGTH"]]);
                    package.Width = GetDecimalValue(row, headerDictionary[clientSelectedHeaders["WIDTH"]]);
                    package.Height = GetDecimalValue(row, headerDictionary[clientSelectedHeaders["HEIGHT"]]);

                    // Weight and dimensions above keep null for blank cells. The two reference
                    // numbers below are copied without trimming.
                    var customerReferenceNumber1 = clientSelectedHeaders["CUSTOMERREFERENCENUMBER1"];
                    var customerReferenceNumber2 = clientSelectedHeaders["CUSTOMERREFERENCENUMBER2"];
                    var quantityOfpackages= clientSelectedHeaders["QUANTITYOFPACKAGES"];

                    if (customerReferenceNumber1 == "DONOTMAP" )
                    {
                        package.CustomerReferenceNumber1 = String.Empty;
                    }
                    else
                    {
                        package.CustomerReferenceNumber1 = row[headerDictionary[clientSelectedHeaders["CUSTOMERREFERENCENUMBER1"]]];
                    }


                    if (customerReferenceNumber2 == "DONOTMAP")
                    {
                        package.CustomerReferenceNumber2 = String.Empty;
                    }
                    else
                    {
                        package.CustomerReferenceNumber2 = row[headerDictionary[clientSelectedHeaders["CUSTOMERREFERENCENUMBER2"]]];
                    }

                    // An unmapped quantity is 1, and a mapped but blank cell also gives 1 through
                    // GetIntegerValue's default.
                    if (quantityOfpackages == "DONOTMAP")
                    {
                        package.QuantityOfPackages =  1;
                    }
                    else
                    {
                        package.QuantityOfPackages = GetIntegerValue(row, headerDictionary[clientSelectedHeaders["QUANTITYOFPACKAGES"]]);
                    }

                    packages.Add(package);
                    index++;
                }
            }
            return packages;
        }

        /// <summary>
        /// Parses rows the same way as ReadFromCsvStreamToVM, also from the current stream
        /// position, but produces RateEstimateJson records with no record number. Here recipient
        /// name, address lines and city accept "DONOTMAP". Cell text is not trimmed, and blank
        /// numeric cells become 0 instead of null.
        /// </summary>
        public async Task<List<RateEstimateJson>> ReadFromCsvStreamToEstimateVM(Stream stream, Dictionary<string, string> clientSelectedHeaders, RateEstimateRequest vm)
        {
            List<RateEstimateJson> packages = new List<RateEstimateJson>();
            string[] lines;
            lines = new StreamReader(stream).ReadToEnd().Split("\r\n");
            // The header row is trimmed and indexed exactly as in ReadFromCsvStreamToVM, with the
            // same duplicate-name exception from Dictionary.Add.
            var header = lines.Take(1).FirstOrDefault().Split(',').ToList().Select(x => x.Trim()).ToList();
            var headerDictionary = new Dictionary<string, int>();
            for (int number = 0; number <= header.Count() - 1; number++)
            {
                headerDictionary.Add(header[number], number);
            }

            foreach (var line in lines.Skip(1))
            {
                // Empty lines, including the one left by a trailing "\r\n", are skipped.
                if (line != String.Empty)
                {
                    var row = line.Split(",");
                    var package = new RateEstimateJson();

                    // Each of these four fields turns "DONOTMAP" into an empty string. A mapped
                    // value is copied as it is, without trimming.
                    if(clientSelectedHeaders["RECIPIENTNAME"] == "DONOTMAP")
                    {
                        package.RecipientName = String.Empty;
                    }
                    else
                    {
                        package.RecipientName = row[headerDictionary[clientSelectedHeaders["RECIPIENTNAME"]]];
                    }

                    if(clientSelectedHeaders["TOADDRESS"] == "DONOTMAP")
                    {
                        package.ToAddress = String.Empty;
                    }
                    else
                    {
                        package.ToAddress = row[headerDictionary[clientSelectedHeaders["TOADDRESS"]]];
                    }

                    if (clientSelectedHeaders["TOADDRESS2"] == "DONOTMAP")
                    {
                        package.ToAddress2 = String.Empty;
                    }
                    else
                    {
                        package.ToAddress2 = row[headerDictionary[clientSelectedHeaders["TOADDRESS2"]]];
                    }

                    if (clientSelectedHeaders["TOCITY"] == "DONOTMAP")
                    {
                        package.ToCity = String.Empty;
                    }
                    else
                    {
                        package.ToCity = row[headerDictionary[clientSelectedHeaders["TOCITY"]]];
                    }

                    package.ToState = row[headerDictionary[clientSelectedHeaders["TOSTATE"]]];
                    package.ToZip5 = row[headerDictionary[clientSelectedHeaders["TOZIP5"]]];
                    package.WeightInOunces = GetDecimalValue(row, headerDictionary[clientSelectedHeaders["WEIGHTINOUNCES"]]).GetValueOrDefault();
                    package.Length = GetDecimalValue(row, headerDictionary[clientSelectedHeaders["LENGTH"]]).GetValueOrDefault();
                    package.Width = GetDecimalValue(row, headerDictionary[clientSelectedHeaders["WIDTH"]]).GetValueOrDefault();
                    package.Height= GetDecimalValue(row, headerDictionary[clientSelectedHeaders["HEIGHT"]]).GetValueOrDefault();

                    // State, ZIP5, weight and dimensions above have no DONOTMAP option, and
                    // GetValueOrDefault turns a blank numeric cell into 0.
                    var customerReferenceNumber1 = clientSelectedHeaders["CUSTOMERREFERENCENUMBER1"];
                    var customerReferenceNumber2 = clientSelectedHeaders["CUSTOMERREFERENCENUMBER2"];
                    var quantityOfpackages = clientSelectedHeaders["QUANTITYOFPACKAGES"];
                    // The residential mapping value can be "DONOTMAP", a literal "False" or
                    // "True", or a header name whose cells hold the flag.
                    var isResidental = clientSelectedHeaders["TOISRESIDENTIAL"];
                    if (isResidental == "DONOTMAP")
                    {
                        // When unmapped, the flag comes from the request's service type: the first
                        // string checked gives false and the second gives true. Any other service
                        // type leaves ToIsResidential unassigned.
                        if (vm.ServiceType == "FEDEX_GROUND")
                        {
                            package.ToIsResidential = false;
                        }
                        else if(vm.ServiceType == "GROUND_HOME_DELIVERY")
                        {
                            package.ToIsResidential = true;
                        }
                    }
                    else if (isResidental == "False")
                    {
                        package.ToIsResidential = false;

                    }
                    else if (isResidental == "True")
                    {
                        package.ToIsResidential = true;

                    }
                    else
                    {
                        // The comparison is exact and untrimmed, so only "1" or "TRUE" gives true.
                        // For example "true", "Yes" and " 1" all give false.
                        var payload = row[headerDictionary[isResidental]];
                        package.ToIsResidential = (payload == "1" || payload == "TRUE") ? true : false;
                    }
                    
                    if (customerReferenceNumber1 == "DONOTMAP")
                    {
                        package.CustomerReferenceNumber1 = String.Empty;
                    }
                    else
                    {
                        package.CustomerReferenceNumber1 = row[headerDictionary[clientSelectedHeaders["CUSTOMERREFERENCENUMBER1"]]];
                    }

                    if (customerReferenceNumber2 == "DONOTMAP")
                    {
                        package.CustomerReferenceNumber2 = String.Empty;
                    }
                    else
                    {
                        package.CustomerReferenceNumber2 = row[headerDictionary[clientSelectedHeaders["CUSTOMERREFERENCENUMBER2"]]];
                    }

                    // An unmapped quantity is 1. A blank mapped cell also gives 1 through
                    // GetIntegerValue's default, so GetValueOrDefault never falls back to 0.
                    if (quantityOfpackages == "DONOTMAP")
                    {
                        package.QuantityOfPackages = 1;
                    }
                    else
                    {
                        package.QuantityOfPackages = GetIntegerValue(row, headerDictionary[clientSelectedHeaders["QUANTITYOFPACKAGES"]]).GetValueOrDefault();
                    }
                    packages.Add(package);

                }
            }
            return packages;
        }
    }
    }
