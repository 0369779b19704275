/*
 * Holds an import request with client scope and either one order or a list.
 */
using DaldeZoCore.ParcelPrepExtensions.Models;

namespace ParcelPrep.Web.Domain.Models.Orders;

public class ImportOrderRequest
{
    /// <summary>
    /// Id is nullable but starts at 0 rather than null.
    /// </summary>
    public int? Id { get; set; } = 0;
    public string? ClientName { get; set; }
    public string? SiteName { get; set; }
    public string? SubClientName { get; set; }
    public ImportOrderVM Order { get; set; }
    public List<ImportOrderVM> Orders { get; set; }
}
