// Stands in for the maker's package API (the setting CreatePackageApiURL, key CreatePackageApiKey): create package
// with its ZPL label, single rate estimate, schedule and cancel pickup, delete package. Every answer is computed from
// the request: tracking and confirmation numbers from a checksum of its contents and a new GUID (so two equal
// requests get two numbers, as from the real API), rates from weight and zone.
using System.Globalization;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace StandInServices
{
    /// <summary>
    /// Maps the /api routes that LabelProcessor, RateEstimateProcessor, PickupProcessor and PackageProcessor call.
    /// Each call must carry the X-Api-Key header equal to the setting PackageApiKey.
    /// </summary>
    public static class PackageApi
    {
        // Service type → carrier, display name, base price, price per extra pound, price per zone step per pound,
        // transit days, ground (allowed for ORMD), offered in rate estimates.
        private record Service(string Carrier, string Name, decimal Base, decimal PerPound, decimal PerZonePound, int Days, bool Ground, bool Estimate);

        private static readonly Dictionary<string, Service> Services = new Dictionary<string, Service>
        {
            ["GROUND_ADVANTAGE"] = new Service("USPS", "Ground Advantage", 4.75m, 0.55m, 0.30m, 4, true, true),
            ["FIRST_CLASS"] = new Service("USPS", "First Class", 4.10m, 0.50m, 0.25m, 4, true, false),
            ["PRIORITY_MAIL"] = new Service("USPS", "Priority Mail", 8.45m, 0.95m, 0.55m, 2, false, true),
            ["PRIORITY_MAIL_EXPRESS"] = new Service("USPS", "Priority Mail Express", 28.75m, 2.10m, 1.20m, 1, false, true),
            ["PARCEL_SELECT"] = new Service("USPS", "Parcel Select", 4.40m, 0.50m, 0.28m, 5, true, false),
            ["PARCEL_SELECT_GROUND"] = new Service("USPS", "Parcel Select Ground", 4.40m, 0.50m, 0.28m, 5, true, false),
            ["PMOD"] = new Service("USPS", "PMOD", 3.90m, 0.45m, 0.20m, 3, false, false),
            ["PRST_BPM"] = new Service("USPS", "Bound Printed Matter Presorted", 2.90m, 0.25m, 0.10m, 6, true, false),
            ["NONPRST_BPM"] = new Service("USPS", "Bound Printed Matter Non Presorted", 3.40m, 0.30m, 0.12m, 6, true, false),
            ["UPS_GROUND"] = new Service("UPS", "UPS Ground", 10.20m, 1.05m, 0.60m, 4, true, true),
            ["UPS_SECOND_DAY_AIR"] = new Service("UPS", "UPS Second Day Air", 21.50m, 2.40m, 1.10m, 2, false, true),
            ["UPS_NEXT_DAY_AIR_SAVER"] = new Service("UPS", "UPS Next Day Air Saver", 38.90m, 3.60m, 1.60m, 1, false, true),
            ["UPS_NEXT_DAY_AIR"] = new Service("UPS", "UPS Next Day Air", 44.60m, 4.10m, 1.80m, 1, false, true),
            ["FEDEX_GROUND"] = new Service("FEDEX", "FedEx Ground", 10.05m, 1.00m, 0.58m, 4, true, true),
            ["FEDEX_2_DAY"] = new Service("FEDEX", "FedEx 2Day", 22.10m, 2.35m, 1.05m, 2, false, true),
        };

        private static readonly Dictionary<string, string> PickupPrefixes = new Dictionary<string, string> { ["USPS"] = "WTC", ["UPS"] = "29", ["FEDEX"] = "CPU" };

        public class PackageRequest
        {
            public string ClientConsolidationFacility { get; set; }
            public string FromName { get; set; }
            public string FromFirm { get; set; }
            public string FromAddressLine1 { get; set; }
            public string FromAddressLine2 { get; set; }
            public string FromCity { get; set; }
            public string FromState { get; set; }
            public string FromZip5 { get; set; }
            public string ToName { get; set; }
            public string ToFirm { get; set; }
            public string ToAddressLine1 { get; set; }
            public string ToAddressLine2 { get; set; }
            public string ToCity { get; set; }
            public string ToState { get; set; }
            public string ToZip5 { get; set; }
            public string ToZip4 { get; set; }
            public bool ToIsResidential { get; set; }
            public bool SignatureRequired { get; set; }
            public decimal? Weight { get; set; }
            public decimal? LengthMeasurement { get; set; }
            public decimal? WidthMeasurement { get; set; }
            public decimal? HeightMeasurement { get; set; }
            public string Carrier { get; set; }
            public string ServiceType { get; set; }
            public DateTime? ShipDateSelection { get; set; }
            public string CustomerReferenceNumber { get; set; }
        }

        public class RateRequest
        {
            public string FromZip5 { get; set; }
            public string ToZip5 { get; set; }
            public decimal? WeightInOunces { get; set; }
            public decimal? Length { get; set; }
            public decimal? Width { get; set; }
            public decimal? Height { get; set; }
            public string PackageContainerType { get; set; }
            public bool IsOrmd { get; set; }
            public bool ToIsResidential { get; set; }
            public bool SignatureRequired { get; set; }
        }

        public class PickupRequest
        {
            public string Carrier { get; set; }
            public string CompanyName { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string AddressLine { get; set; }
            public string City { get; set; }
            public string State { get; set; }
            public string Zip5 { get; set; }
            public decimal? TotalWeightInPounds { get; set; }
            public List<PickupPackage> Packages { get; set; }
            public PickupWindow PickupDateInfo { get; set; }
            public string PickupConfirmationNumber { get; set; }
            public DateTime? PickupDate { get; set; }
        }

        public class PickupPackage
        {
            public string ServiceType { get; set; }
            public int? Quantity { get; set; }
        }

        public class PickupWindow
        {
            public DateTime? PickupDate { get; set; }
            public string PickupReadyTime { get; set; }
            public string PickupCloseTime { get; set; }
        }

        public class DeleteRequest
        {
            public string TrackingNumber { get; set; }
            public string PackageId { get; set; }
        }

        public static void MapPackageApi(this WebApplication app)
        {
            var key = app.Configuration["PackageApiKey"];
            var api = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
                !string.IsNullOrEmpty(key) && context.HttpContext.Request.Headers["X-Api-Key"] == key
                    ? await next(context)
                    : Results.Json(new { isSuccessful = false, message = "Invalid API key" }, statusCode: 401));

            api.MapPost("/Package/CreatePackage/CreatePackage", async (HttpRequest request) =>
            {
                var (package, hash) = await Read<PackageRequest>(request);
                var missing = new[] { ("FromName", package.FromName), ("FromAddressLine1", package.FromAddressLine1), ("FromZip5", package.FromZip5),
                    ("ToAddressLine1", package.ToAddressLine1), ("ToCity", package.ToCity), ("ToState", package.ToState), ("ToZip5", package.ToZip5) }
                    .Where(f => string.IsNullOrWhiteSpace(f.Item2)).Select(f => f.Item1).ToList();
                var ounces = package.Weight ?? 0;
                if (ounces <= 0)
                {
                    missing.Add("Weight");
                }

                if (missing.Any())
                {
                    return Results.Json(new { isSuccessful = false, message = "Missing or invalid: " + string.Join(", ", missing) });
                }

                var carrier = package.Carrier?.ToUpperInvariant();
                if (package.ServiceType == null || !Services.TryGetValue(package.ServiceType, out var service) || service.Carrier != carrier)
                {
                    return Results.Json(new { isSuccessful = false, message = $"Service type {package.ServiceType} is not offered by carrier {package.Carrier}" });
                }

                var zone = Zone(package.FromZip5, package.ToZip5);
                var cost = Price(service, ounces, package.LengthMeasurement, package.WidthMeasurement, package.HeightMeasurement, zone, package.ToIsResidential, package.SignatureRequired);
                var tracking = TrackingNumber(carrier, hash);
                var zpl = Label(package, service, tracking, ounces, zone);
                return Results.Json(new
                {
                    isSuccessful = true,
                    message = $"Label created: {service.Name}, zone {zone}",
                    packageId = new Guid(hash[..16]).ToString(),
                    trackingNumber = tracking,
                    carrier,
                    serviceType = package.ServiceType,
                    cost,
                    postage = cost,
                    customerReferenceNumber = package.CustomerReferenceNumber,
                    base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(zpl)),
                    outputLabelType = "ZPL"
                });
            });

            api.MapPost("/Rate/GetRateEstimate", async (HttpRequest request) =>
            {
                var (package, _) = await Read<RateRequest>(request);
                var ounces = package.WeightInOunces ?? 0;
                if (ounces <= 0 || Zip3(package.FromZip5) == null || Zip3(package.ToZip5) == null)
                {
                    return Results.Json(new { isSuccessful = false, message = "A weight and two valid zip codes are needed", rateEstimates = Array.Empty<object>() });
                }

                var zone = Zone(package.FromZip5, package.ToZip5);
                var shipDate = DateTime.Today;
                var estimates = Services.Where(s => s.Value.Estimate && (!package.IsOrmd || s.Value.Ground)).Select(s => new
                {
                    Type = s.Key,
                    s.Value,
                    Cost = Price(s.Value, ounces, package.Length, package.Width, package.Height, zone, package.ToIsResidential, package.SignatureRequired),
                    Days = s.Value.Days + (s.Value.Ground ? zone / 3 : 0)
                }).ToList();
                var cheapest = estimates.Min(e => e.Cost);
                var fastest = estimates.Min(e => e.Days);
                return Results.Json(new
                {
                    isSuccessful = true,
                    message = $"Zone {zone}",
                    rateEstimates = estimates.Select(e => new
                    {
                        carrier = e.Value.Carrier,
                        serviceType = e.Type,
                        serviceTypeDescription = e.Value.Name,
                        packageContainerType = package.PackageContainerType,
                        rateType = "WEIGHT",
                        zone,
                        cost = e.Cost,
                        charge = e.Cost,
                        estimatedDelivery = AddBusinessDays(shipDate, e.Days),
                        isCheapest = e.Cost == cheapest,
                        isFastest = e.Days == fastest,
                        uspsCubicTier = (decimal?)null
                    })
                });
            });

            api.MapPost("/Pickup/SchedulePickup", async (HttpRequest request) =>
            {
                var (pickup, hash) = await Read<PickupRequest>(request);
                var carrier = pickup.Carrier?.ToUpperInvariant() ?? string.Empty;
                var date = pickup.PickupDateInfo?.PickupDate?.Date;
                var count = pickup.Packages?.Sum(p => p.Quantity ?? 0) ?? 0;
                var problem = !PickupPrefixes.ContainsKey(carrier) ? $"Carrier {pickup.Carrier} does not offer pickups"
                    : string.IsNullOrWhiteSpace(pickup.AddressLine) ? "A pickup address is needed"
                    : date == null || date < DateTime.Today ? "The pickup date must be today or later"
                    : date.Value.DayOfWeek == DayOfWeek.Sunday ? "Pickups are not made on Sundays"
                    : count <= 0 ? "At least one package is needed" : null;
                if (problem != null)
                {
                    return Results.Json(new { isSuccessful = false, message = problem });
                }

                var number = PickupPrefixes[carrier] + WithCheckDigit(Digits(hash, 9));
                return Results.Json(new
                {
                    isSuccessful = true,
                    message = $"{carrier} pickup {number} scheduled for {date:yyyy-MM-dd} between {pickup.PickupDateInfo.PickupReadyTime} and {pickup.PickupDateInfo.PickupCloseTime} at {pickup.AddressLine}, {pickup.City}: {count} package(s), {pickup.TotalWeightInPounds ?? 0} lb",
                    pickupRequestNumber = number
                });
            });

            api.MapPost("/Pickup/CancelPickup", async (HttpRequest request) =>
            {
                var (cancel, _) = await Read<PickupRequest>(request);
                var carrier = cancel.Carrier?.ToUpperInvariant() ?? string.Empty;
                var number = cancel.PickupConfirmationNumber ?? string.Empty;
                var issued = PickupPrefixes.TryGetValue(carrier, out var prefix) && number.StartsWith(prefix) && number.Length == prefix.Length + 10
                    && number[prefix.Length..].All(char.IsDigit) && WithCheckDigit(number[prefix.Length..^1]) == number[prefix.Length..];
                var problem = !issued ? $"Pickup {number} was not scheduled with {cancel.Carrier}"
                    : cancel.PickupDate?.Date < DateTime.Today ? $"Pickup {number} has already taken place" : null;
                return Results.Json(new { isSuccessful = problem == null, message = problem ?? $"Pickup {number} cancelled", pickupRequestNumber = number });
            });

            api.MapPost("/Package/DeletePackage/DeletePackage", async (HttpRequest request) =>
            {
                var (delete, _) = await Read<DeleteRequest>(request);
                var id = delete.PackageId ?? delete.TrackingNumber;
                return Results.Json(id == null
                    ? new { isSuccessful = false, message = "A tracking number or package id is needed", packageId = (string)null }
                    : new { isSuccessful = true, message = $"Package {delete.TrackingNumber ?? delete.PackageId} deleted", packageId = delete.PackageId });
            });
        }

        private static async Task<(T, byte[])> Read<T>(HttpRequest request) where T : new()
        {
            var body = await new StreamReader(request.Body).ReadToEndAsync();
            var value = string.IsNullOrWhiteSpace(body) ? new T() : JsonSerializer.Deserialize<T>(body, JsonSerializerOptions.Web) ?? new T();
            return (value, SHA256.HashData(Encoding.UTF8.GetBytes(body + Guid.NewGuid())));
        }

        private static string Zip3(string zip)
        {
            return zip != null && zip.Trim().Length >= 3 && zip.Trim()[..3].All(char.IsDigit) ? zip.Trim()[..3] : null;
        }

        /// <summary>Zone 1 to 8 from the distance between the zip codes' first three digits.</summary>
        private static int Zone(string fromZip, string toZip)
        {
            // The zone comes from the plain numeric gap between the two three-digit prefixes. For
            // example, 100 and 945 give a gap of 845, then 1 + 969 / 125 = 8, capped at 8. USPS
            // zones instead come from charts of geographic distance between areas, so a zone from
            // this stub can differ from the carrier's zone for the same pair of zip codes.
            var distance = Math.Abs(int.Parse(Zip3(fromZip) ?? "0") - int.Parse(Zip3(toZip) ?? "0"));
            return Math.Min(8, 1 + (distance + 124) / 125);
        }

        /// <summary>Price from the billable pounds (actual, or dimensional past one cubic foot), zone and surcharges.</summary>
        private static decimal Price(Service service, decimal ounces, decimal? length, decimal? width, decimal? height, int zone, bool residential, bool signature)
        {
            var pounds = Math.Max(1, Math.Ceiling(ounces / 16m));
            var cubicInches = (length ?? 0) * (width ?? 0) * (height ?? 0);
            if (cubicInches > 1728)
            {
                pounds = Math.Max(pounds, Math.Ceiling(cubicInches / 166m));
            }

            var price = service.Base + service.PerPound * (pounds - 1) + service.PerZonePound * (zone - 1) * pounds;
            price += residential && service.Carrier != "USPS" ? 4.45m : 0;
            price += signature ? 3.65m : 0;
            return Math.Round(price, 2);
        }

        private static DateTime AddBusinessDays(DateTime date, int days)
        {
            while (days > 0)
            {
                date = date.AddDays(1);
                days -= date.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday ? 0 : 1;
            }

            return date;
        }

        private static string Digits(byte[] hash, int count)
        {
            return new BigInteger(hash, isUnsigned: true).ToString(CultureInfo.InvariantCulture)[..count];
        }

        /// <summary>Appends a mod-10 check digit (weights 3 and 1 from the right).</summary>
        private static string WithCheckDigit(string digits)
        {
            var sum = digits.Reverse().Select((c, i) => (c - '0') * (i % 2 == 0 ? 3 : 1)).Sum();
            return digits + (10 - sum % 10) % 10;
        }

        private static string TrackingNumber(string carrier, byte[] hash)
        {
            return carrier switch
            {
                "UPS" => "1Z" + Convert.ToHexString(hash, 0, 3) + "03" + Digits(hash, 8),
                "FEDEX" => WithCheckDigit(Digits(hash, 11)),
                _ => WithCheckDigit("92001" + Digits(hash, 16)),
            };
        }

        /// <summary>A 4x6 inch label at 203 dpi: sender, recipient, service, weight, zone and a Code 128 barcode of the tracking number.</summary>
        private static string Label(PackageRequest p, Service service, string tracking, decimal ounces, int zone)
        {
            var lines = new List<string> { "^XA", "^CI28" };
            var y = 30;
            void Text(int x, int size, string text)
            {
                if (!string.IsNullOrWhiteSpace(text))
                {
                    lines.Add($"^FO{x},{y}^A0N,{size},{size}^FD{text.Replace('^', ' ').Replace('~', ' ').Trim()}^FS");
                    y += size + 8;
                }
            }

            Text(30, 26, p.FromName);
            Text(30, 26, p.FromFirm);
            Text(30, 26, p.FromAddressLine1);
            Text(30, 26, p.FromAddressLine2);
            Text(30, 26, $"{p.FromCity} {p.FromState} {p.FromZip5}");
            lines.Add($"^FO30,{y + 10}^GB752,3,3^FS");
            y += 30;
            Text(30, 28, "SHIP TO:");
            Text(60, 36, p.ToName);
            Text(60, 36, p.ToFirm);
            Text(60, 36, p.ToAddressLine1);
            Text(60, 36, p.ToAddressLine2);
            Text(60, 36, $"{p.ToCity} {p.ToState} {p.ToZip5}{(string.IsNullOrWhiteSpace(p.ToZip4) ? string.Empty : "-" + p.ToZip4)}");
            lines.Add($"^FO30,{y + 10}^GB752,3,3^FS");
            y += 30;
            Text(30, 40, $"{service.Carrier} {service.Name.ToUpperInvariant()}");
            Text(30, 28, $"WEIGHT {Math.Floor(ounces / 16m)} LB {ounces % 16m:0.##} OZ   ZONE {zone}");
            Text(30, 28, $"SHIP DATE {(p.ShipDateSelection ?? DateTime.Today):yyyy-MM-dd}");
            Text(30, 28, string.IsNullOrWhiteSpace(p.CustomerReferenceNumber) ? null : "REF " + p.CustomerReferenceNumber);
            lines.Add($"^FO80,{y + 10}^BY3^BCN,160,N,N,N^FD{tracking}^FS");
            y += 190;
            Text(80, 30, "TRACKING # " + tracking);
            lines.Add("^XZ");
            return string.Join("\n", lines);
        }
    }
}
