/*
 * Turns stored code strings and numbers into display text and builds the option lists for
 * drop-downs. Each private dictionary maps a code to its text. The Get...DisplayValue methods look
 * a code up in one dictionary and return an empty string for null or unknown codes. The list
 * methods build fresh SelectItemVM lists whose Text comes from the same dictionaries, so an
 * option's text matches the later display of its stored value. GetTrackingUrl builds a carrier
 * tracking link, and GetDisplayValueForDropDown reads text back out of a list that has already
 * been built.
 */
using ParcelPrep.Web.Shared.Models;
using System.Collections.Generic;
using System.Linq;

namespace ParcelPrep.Web.Shared
{
    public static class DisplayModelUtility
    {
        /// <summary>
        /// Used only as a key in ServiceTypesLookup and offered by no list builder, so stored
        /// values with this code still get display text while new selections cannot pick it.
        /// </summary>
        private const string PSG_ARCHIVE = "PARCEL_SELECT_GROUND";

        /// <summary>
        /// Holds more codes than GetServiceTypes and GetContainerServiceTypes offer, so
        /// GetServiceTypeDisplayValue can show text for codes outside those lists. Keys match
        /// case-sensitively, so "ground_advantage" finds nothing.
        /// </summary>
        private static readonly Dictionary<string, string> ServiceTypesLookup = new Dictionary<string, string>
        {
            { "GROUND_ADVANTAGE", "Ground Advantage" },
            { "PRIORITY_MAIL", "Priority Mail" },
            { "PRIORITY_MAIL_EXPRESS", "Priority Mail Express" },
            { "PARCEL_SELECT", "Parcel Select" },
            { "PMOD", "PMOD" },
            { "PRST_BPM", "Bound Printed Matter Presorted" },
            { "NONPRST_BPM", "Bound Printed Matter Non Presorted" },
            { "UPS_GROUND", "UPS Ground" },
            { "UPS_NEXT_DAY_AIR", "UPS Next Day Air" },
            { "UPS_NEXT_DAY_AIR_SAVER", "UPS Next Day Air Saver" },
            { "UPS_SECOND_DAY_AIR", "UPS Second Day Air" },
            { PSG_ARCHIVE, "Parcel Select Ground" },
        };

        private static readonly Dictionary<string, string> RateTypeLookup = new Dictionary<string, string>
        {
            { "CUBIC", "Cubic" },
            { "WEIGHT", "Weight" }
        };

        private static readonly Dictionary<string, string> DestinationTypeLookup = new Dictionary<string, string>
        {
            { "DDU", "DDU" },
            { "SCF", "SCF" },
            { "ORIGIN", "ORIGIN" }
        };

        /// <summary>
        /// Keyed by int. -1 is the fallback that GetProcessingCategoryDisplayValue uses for a null
        /// category, and it is the single option GetProcessingCategories gives non-USPS carriers.
        /// Keys 0 to 8 must all exist, because the USPS list indexes each of them.
        /// </summary>
        private static readonly Dictionary<int, string> ProcessingCategoryLookup = new Dictionary<int, string>
        {
            { -1, "N/A" },
            { 0, "Cards" },
            { 1, "Letters" },
            { 2, "Flats" },
            { 3, "Machinable Parcel" },
            { 4, "Irregular Parcel" },
            { 5, "Non Machinable Parcel" },
            { 6, "Catalogs" },
            { 7, "Open And Distrubute" },
            { 8, "Returns" },
        };

        private static readonly Dictionary<string, string> ContainerTypeLookup = new Dictionary<string, string>
        {
            { "BAG", "Bag" },
            { "PALLET", "Pallet" },
        };
        private static readonly Dictionary<string, string> CarrierLookup = new Dictionary<string, string>
        {
            { "USPS", "USPS" },
            { "UPS", "UPS" },
            { "FEDEX", "FEDEX" },
        };

        private static readonly Dictionary<string, string> TimeZoneLookup = new Dictionary<string, string>
        {
            { "EASTERN", "EST" },
            { "CENTRAL", "CST" },
            { "MOUNTAIN", "MST" },
            { "MOUNTAIN_STANDARD", "MST Arizona" },
            { "WESTERN_STANDARD", "WST" },
            { "PACIFIC", "PST" },
        };

        /// <summary>
        /// True only for the exact, case-sensitive string CONTAINERRATES. Null becomes an empty
        /// string first and so gives false. The value is not a RateTypeLookup key, so
        /// GetRateTypeDisplayValue returns empty text for it.
        /// </summary>
        public static bool IsContainerRate(string rateType)
        {
            return "CONTAINERRATES" == (rateType ?? string.Empty);
        }

        public static string GetRateTypeDisplayValue(string rateType)
        {
            // Dictionary lookups throw ArgumentNullException on a null key, so null is swapped for
            // an empty string first. No key is empty, so null and unknown codes both end in the
            // empty-string branch, and every Get...DisplayValue method below repeats this pattern.
            // Example: "CUBIC" gives "Cubic", while "cubic" or null gives "".
            if (!RateTypeLookup.TryGetValue(rateType ?? string.Empty, out string displayValue))
            {
                displayValue = string.Empty;
            }
            return displayValue ?? string.Empty;
        }

        /// <summary>
        /// Builds a tracking page link only for the three carrier codes, matched exactly and
        /// case-sensitively. Any other carrier, including null, returns an empty string. The
        /// tracking number is inserted as given, and a null number leaves that part of the link
        /// blank.
        /// </summary>
        public static string GetTrackingUrl(string carrier, string trackingNumber)
        {
            var url = string.Empty;
            switch (carrier)
            {
                case "USPS":
                    url = $"https://tools.usps.com/go/TrackConfirmAction?qtc_tLabels1={trackingNumber}";
                    break;
                case "UPS":
                    url = $"https://www.ups.com/track?loc=null&tracknum={trackingNumber}&requester=WT/trackdetails";
                    break;
                case "FEDEX":
                    url = $"https://www.fedex.com/fedextrack/?trknbr={trackingNumber}";
                    break;
                default:
                    url = string.Empty;
                    break;
            }
            return url;
        }

        public static string GetDestinationTypeValue(string DestinationType)
        {
            if (!DestinationTypeLookup.TryGetValue(DestinationType ?? string.Empty, out string displayValue))
            {
                displayValue = string.Empty;
            }
            return displayValue ?? string.Empty;
        }

        public static string GetCarrierDisplayValue(string Carrier)
        {
            if (!CarrierLookup.TryGetValue(Carrier ?? string.Empty, out string displayValue))
            {
                displayValue = string.Empty;
            }
            return displayValue ?? string.Empty;
        }

        public static string GetProcessingCategoryDisplayValue(int? ProcessingCategory)
        {
            // A null category becomes -1 and so shows N/A rather than empty text. Only categories
            // outside -1 to 8, such as 9, return an empty string.
            if (!ProcessingCategoryLookup.TryGetValue(ProcessingCategory ?? -1, out string displayValue))
            {
                displayValue = string.Empty;
            }

            return displayValue ?? string.Empty;
        }

        public static string GetServiceTypeDisplayValue(string ServiceType)
        {
            if (!ServiceTypesLookup.TryGetValue(ServiceType ?? string.Empty, out string displayValue))
            {
                displayValue = string.Empty;
            }
            return displayValue ?? string.Empty;
        }

        public static string GetContainerTypeDisplayValue(string ContainerType)
        {
            if (!ContainerTypeLookup.TryGetValue(ContainerType ?? string.Empty, out string displayValue))
            {
                displayValue = string.Empty;
            }
            return displayValue ?? string.Empty;
        }

        public static List<SelectItemVM> GetOutputLabelTypes()
        {
            return new List<SelectItemVM>
            {
                new SelectItemVM { Value = "PDF", Text = "PDF" },
            };
        }

        /// <summary>
        /// Indexing the lookup instead of using TryGetValue means that removing any of these keys
        /// from DestinationTypeLookup makes this method throw KeyNotFoundException. The same holds
        /// for every list builder below and its lookup.
        /// </summary>
        public static List<SelectItemVM> GetDestinationTypes()
        {
            return new List<SelectItemVM>
            {
                new SelectItemVM { Value = "DDU", Text = DestinationTypeLookup["DDU"] },
                new SelectItemVM { Value = "SCF", Text = DestinationTypeLookup["SCF"] },
                new SelectItemVM { Value = "ORIGIN", Text = DestinationTypeLookup["ORIGIN"] },
            };
        }

        public static List<SelectItemVM> GetRateTypes()
        {
            return new List<SelectItemVM>
            {
                new SelectItemVM { Value = "WEIGHT", Text = RateTypeLookup["WEIGHT"] },
                new SelectItemVM { Value = "CUBIC", Text = RateTypeLookup["CUBIC"] },
            };
        }

        public static List<SelectItemVM> GetProcessingCategories(string carrier)
        {
            List<SelectItemVM> result = new List<SelectItemVM>();
            // The check is exact and case-sensitive. "USPS" gets nine options with values "0"
            // through "8". Any other value, including null or "usps", gets only the -1 option with
            // text N/A.
            if (carrier == "USPS")
            {
                for (int i = 0; i <= 8; i++)
                {
                    result.Add(new SelectItemVM { Value = i.ToString(), Text = ProcessingCategoryLookup[i] });
                }
            }
            else
            {
                result.Add(new SelectItemVM { Value = "-1", Text = ProcessingCategoryLookup[-1] });
            }
            return result;
        }

        /// <summary>
        /// With the default uspsOnly = true the list has one entry. Passing false adds UPS and
        /// FEDEX after USPS, in that order. Each call returns a new list, so a caller may change it
        /// freely.
        /// </summary>
        public static List<SelectItemVM> GetCarriers(bool uspsOnly = true)
        {
            List<SelectItemVM> result = new List<SelectItemVM>();
            if (uspsOnly)
            {
                result.Add(new SelectItemVM { Value = "USPS", Text = CarrierLookup["USPS"] });
            }
            else
            {
                result.Add(new SelectItemVM { Value = "USPS", Text = CarrierLookup["USPS"] });
                result.Add(new SelectItemVM { Value = "UPS", Text = CarrierLookup["UPS"] });
                result.Add(new SelectItemVM { Value = "FEDEX", Text = CarrierLookup["FEDEX"] });
            }
            return result;
        }

        public static List<SelectItemVM> GetContainerTypes()
        {
            List<SelectItemVM> result = new List<SelectItemVM>();
            result.Add(new SelectItemVM { Value = "BAG", Text = ContainerTypeLookup["BAG"] });
            result.Add(new SelectItemVM { Value = "PALLET", Text = ContainerTypeLookup["PALLET"] });
            return result;
        }

        public static List<SelectItemVM> GetContainerServiceTypes()
        {
            List<SelectItemVM> result = new List<SelectItemVM>();
            result.Add(new SelectItemVM { Value = "PMOD", Text = ServiceTypesLookup["PMOD"] });
            return result;
        }

        public static string GetTimezoneDisplayValue(string timeZone)
        {
            if (!TimeZoneLookup.TryGetValue(timeZone ?? string.Empty, out string displayValue))
            {
                displayValue = string.Empty;
            }
            return displayValue ?? string.Empty;
        }

        public static List<SelectItemVM> GetTimezones()
        {
            return new List<SelectItemVM>
            {
                new SelectItemVM { Value = "EASTERN", Text = TimeZoneLookup["EASTERN"] },
                new SelectItemVM { Value = "CENTRAL", Text = TimeZoneLookup["CENTRAL"] },
                new SelectItemVM { Value = "MOUNTAIN", Text = TimeZoneLookup["MOUNTAIN"] },
                new SelectItemVM { Value = "MOUNTAIN_STANDARD", Text = TimeZoneLookup["MOUNTAIN_STANDARD"] },
                new SelectItemVM { Value = "WESTERN_STANDARD", Text = TimeZoneLookup["WESTERN_STANDARD"] },
                new SelectItemVM { Value = "PACIFIC", Text = TimeZoneLookup["PACIFIC"] },
            };
        }

        /// <summary>
        /// Offers four service codes. Others, such as PRIORITY_MAIL_EXPRESS or the UPS codes, still
        /// resolve through GetServiceTypeDisplayValue but cannot be chosen here.
        /// </summary>
        public static List<SelectItemVM> GetServiceTypes()
        {
            List<SelectItemVM> result = new List<SelectItemVM>();
            result.Add(new SelectItemVM { Value = "GROUND_ADVANTAGE", Text = ServiceTypesLookup["GROUND_ADVANTAGE"] });
            result.Add(new SelectItemVM { Value = "PRIORITY_MAIL", Text = ServiceTypesLookup["PRIORITY_MAIL"] });
            result.Add(new SelectItemVM { Value = "PARCEL_SELECT", Text = ServiceTypesLookup["PARCEL_SELECT"] });
            result.Add(new SelectItemVM { Value = "NONPRST_BPM", Text = ServiceTypesLookup["NONPRST_BPM"] });
            return result;
        }

        /// <summary>
        /// Extension method that returns the Text of the first item whose Value equals
        /// dropDownValue (ordinal, case-sensitive), or an empty string when none matches. With
        /// duplicate values the first one wins. Example:
        /// GetRateTypes().GetDisplayValueForDropDown("CUBIC") gives "Cubic", and "SIZE" gives "".
        /// </summary>
        public static string GetDisplayValueForDropDown(this List<SelectItemVM> items, string dropDownValue)
        {
            if (items.FirstOrDefault(x => x.Value == dropDownValue) != null)
            {
                return items.FirstOrDefault(x => x.Value == dropDownValue).Text;
            }
            return string.Empty;
        }
        /// <summary>
        /// Same lookup for MultiSelectVM lists. It is declared as a plain static method, so it is
        /// called as DisplayModelUtility.GetDisplayValueForDropDown(items, value) rather than on
        /// the list.
        /// </summary>
        public static string GetDisplayValueForDropDown(List<MultiSelectVM> items, string dropDownValue)
        {
            if (items.FirstOrDefault(x => x.Value == dropDownValue) != null)
            {
                return items.FirstOrDefault(x => x.Value == dropDownValue).Text;
            }
            return string.Empty;
        }
    }
}
