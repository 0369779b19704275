/*
 * Manages a client's shipping addresses: paged listing, single insert, update and delete with
 * default-address handling, template download and bulk import from an Excel file. The import path
 * copies the upload into memory, backs up the original to blob storage, reads each row into a view
 * model, validates the whole set, drops rows already stored for the client or repeated in the
 * file, maps the rest to entities stamped with the client id and bulk inserts them. View models
 * and entities are converted with AutoMapper in both directions. Every public method except
 * GetDefaultShippingAddress catches exceptions, logs the message and returns a failed result (or
 * null for the template) instead of throwing.
 */
using System.ComponentModel.DataAnnotations;
using AutoMapper;
using ClosedXML.Excel;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Infrastructure;
using ParcelPrep.Web.Shared;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Domain.Processor;

/// <summary>
/// Implements IShippingAddressProcessor over two repositories: a query/CRUD repository for single
/// records and a bulk repository used only by the import.
/// </summary>
public class ShippingAddressProcessor : IShippingAddressProcessor
{
    /// <summary>
    /// Used only for the bulk insert at the end of an Excel import; single inserts and updates go
    /// through shippingAddressRepository.
    /// </summary>
    private readonly IBulkRepository<ShippingAddress> shippingAddressBulkRepository;
    private readonly IClientRepository clientRepository;
    /// <summary>
    /// Supplies the blob container names for import backups and for the downloadable template.
    /// </summary>
    private readonly IConfiguration configuration;
    private readonly IExcelProcessor excelProcessor;
    private readonly IFileHelper fileHelper;
    private readonly ILogger<ShippingAddressProcessor> logger;
    private readonly IMapper mapper;
    private readonly IShippingAddressRepository shippingAddressRepository;

    public ShippingAddressProcessor(
        IBulkRepository<ShippingAddress> shippingAddressBulkRepository,
        IClientRepository clientRepository,
        IConfiguration configuration,
        IExcelProcessor excelProcessor,
        IFileHelper fileHelper,
        ILogger<ShippingAddressProcessor> logger,
        IMapper mapper,
        IShippingAddressRepository shippingAddressRepository)
    {
        this.clientRepository = clientRepository;
        this.configuration = configuration;
        this.excelProcessor = excelProcessor;
        this.fileHelper = fileHelper;
        this.logger = logger;
        this.mapper = mapper;
        this.shippingAddressBulkRepository = shippingAddressBulkRepository;
        this.shippingAddressRepository = shippingAddressRepository;
    }

    public async Task<PaginatedResult<ShippingAddressVM>> GetShippingAddresses(string clientName, string type, int skip = 0)
    {
        try
        {
            // Page size is fixed at 10, and the page index is derived by integer division of skip,
            // so skip 0 gives page 0, skip 20 gives page 2, and skip 25 also gives page 2.
            int pageSize = 10;

            // The count is asked for with an empty filter so that it describes the same unfiltered
            // set as the page query below.
            int totalCount = await this.clientRepository.CountClientShippingAddresses(clientName, type, string.Empty);

            return PaginatedResult<ShippingAddressVM>.Success(
                                        (await this.shippingAddressRepository.GetClientShippingAddresses(clientName, type, pageSize, skip))
                                        .Select(shippingAddress => {

                                            return this.mapper.Map<ShippingAddressVM>(shippingAddress);

                                        }).ToList(),
                                        totalCount,
                                        skip / pageSize,
                                        pageSize);
        }
        catch (Exception ex)
        {
            // The exception is not rethrown; the caller only sees a failed result with a generic
            // message.
            this.logger.LogError(ex.Message);

            return PaginatedResult<ShippingAddressVM>.Failure("Could not retrieve shipping addresses");
        }
    }

    /// <summary>
    /// Same as the overload above, except that the filter is passed to both the count and the page
    /// query, so totalCount describes the filtered set.
    /// </summary>
    public async Task<PaginatedResult<ShippingAddressVM>> GetShippingAddresses(string clientName, string type, string filter, int skip = 0)
    {
        try
        {
            int pageSize = 10;

            int totalCount = await this.clientRepository.CountClientShippingAddresses(clientName, type, filter);

            return PaginatedResult<ShippingAddressVM>.Success(
                                        (await this.shippingAddressRepository.GetClientShippingAddresses(clientName, type, filter, pageSize, skip))
                                        .Select(shippingAddress => {

                                            return this.mapper.Map<ShippingAddressVM>(shippingAddress);

                                        }).ToList(),
                                        totalCount,
                                        skip / pageSize,
                                        pageSize);
        }
        catch (Exception ex)
        {
            this.logger.LogError(ex.Message);

            return PaginatedResult<ShippingAddressVM>.Failure("Could not retrieve shipping addresses");
        }
    }

    public async Task<IResult<bool>> UploadShippingAddressFileAsync(ShippingAddressUpload upload)
    {
        try
        {
            // The reader gets this in-memory copy, while the backup below opens its own read
            // stream from the upload.
            MemoryStream memory = new MemoryStream();

            upload.FileToProcess.CopyTo(memory);

            // CopyTo leaves the position at the end of the copied data; without resetting it the
            // Excel reader would start at the end and read nothing.
            memory.Position = 0;

            // A missing setting becomes an empty container name rather than failing here.
            string importStorageBlob = this.configuration.GetSection("ShippingAddressImportStorageBlob").Value ?? string.Empty;

            // The extension is kept so the backup blob has the same file type; the blob name adds
            // a UTC timestamp with one-second precision.
            string extension = Path.GetExtension(upload.FileToProcess.Name);

            //backup this file to Azure Blob Storage
            await this.fileHelper.UploadStreamToBlobAsync(upload.FileToProcess.OpenReadStream(), importStorageBlob,
                            "shippingAddressImport_" + DateTime.UtcNow.ToString("yyyyMMddHHmmss") + extension);

            /*
                * Open Excel file and get necessary data out of each row.
            */
            var list = await this.excelProcessor.ReadFromExcelStream<ShippingAddressVM>(memory, x => new ShippingAddressVM()
            {
                Name = x.Field("Name").GetString(),
                Firm = x.Field("Firm").GetString(),
                AddressLine1 = x.Field("AddressLine1").GetString(),
                AddressLine2 = x.Field("AddressLine2").GetString(),
                City = x.Field("City").GetString(),
                State = x.Field("State").GetString(),
                Zip4 = x.Field("Zip4").GetString(),
                Zip5 = x.Field("Zip5").GetString(),
                Phone = x.Field("Phone").GetString(),
                Type = x.Field("Type").GetString().ToUpper()
            });

            // Materialized once so validation, filtering and mapping all work on the same rows.
            var shippingAddressMapping = list.ToList();

            // Validation covers every row; if any rule fails, nothing from the file is inserted
            // and all rule messages are returned.
            var validation = IsShippingAddressUploadValid(shippingAddressMapping);

            if (validation.Succeeded)
            {
                // Loads every stored address for the client page by page, so rows already in the
                // database can be skipped.
                IResult<List<ShippingAddressVM>> results = await this.GetAllShippingAddressesForClient(upload.ClientName);

                List<ShippingAddressVM>? existingShippingAddresses = results.Data;

                //removing existing record
                shippingAddressMapping = shippingAddressMapping
                                            .Where(sa => !existingShippingAddresses.Contains(sa))
                                            .ToList();

                // Like the existing-record filter above, this relies on ShippingAddressVM's
                // equality, so what counts as an existing or duplicate address is decided by that
                // type.
                shippingAddressMapping = shippingAddressMapping.Distinct().ToList();

                List<ShippingAddress> shippingAddresses = shippingAddressMapping
                            .Select(x => {
                                return this.mapper.Map<ShippingAddress>(x);
                            }).ToList();

                // The spreadsheet rows carry no client, so the client is resolved by name and its
                // id is stamped on each entity before insert.
                Client client = await this.clientRepository.GetCurrentClient(upload.ClientName);

                int clientId = client.Id;

                shippingAddresses.ForEach(sa => sa.FkClientId = clientId);

                // Whatever bool the bulk insert returns is wrapped in Success; if every row was
                // filtered out, an empty list is passed to the insert.
                return Result<bool>.Success(await this.shippingAddressBulkRepository.BulkInsertAsync(shippingAddresses));

            }

            // Returns the per-rule messages collected by IsShippingAddressUploadValid.
            return Result<bool>.Fail(validation.Messages);
        }
        catch (Exception ex)
        {
            // Any failure along the way, including reading, backup, lookup or insert, ends here
            // with one generic message for the caller.
            this.logger.LogError("Failure while processing UploadShippingAddressFileAsync: " + ex.Message);

            return Result<bool>.Fail("Couldn't process shipping address upload file please check data for errors");
        }
    }

    /// <summary>
    /// Runs five independent checks over all rows and adds at most one message per failed check,
    /// not one per row.
    /// </summary>
    private IResult IsShippingAddressUploadValid(List<ShippingAddressVM> shippingAddresses)
    {
        bool isValid = true;

        List<string>? messages = new List<string>();

        // The comparison is case-sensitive, which works because the import uppercases Type while
        // reading each row; a blank Type is not checked here but by the missing-type rule below.
        List<string> validTypes = new List<string> { "FROM", "TO" };

        //check to see if types are only FROM and TO
        IEnumerable<string> invalidTypes = shippingAddresses
                        .Where(sa => sa.Type.HasValue() && !validTypes.Contains(sa.Type))
                        .ToList()
                        .Select(sa => sa.Type)
                        .Distinct()
                        ?? new List<string>();

        //check to see if the types without any values are only case - we need two addresses otherwise one of them is default or markedas from or to.
        List<ShippingAddressVM>? shippingAddressesIfOneTypeNull = shippingAddresses
                        .Where(sa => sa.Type.HasNoValue()).ToList()
                        ?? new List<ShippingAddressVM>();

        //check to see if non null fields contain values.
        List<ShippingAddressVM>? incompleteShippingAddresses = shippingAddresses
                    .Where(sa => !ShippingAddressVM.ShippingAddressIsMinimallyValid(sa)).ToList();

        if (incompleteShippingAddresses == null)
        {
            incompleteShippingAddresses = new List<ShippingAddressVM>();
        }

        //check to see if invalid states are contained.
        IEnumerable<string> invalidStates = shippingAddresses
                        .Where(sa => sa.State.HasValue() && !State.States.Contains(sa.State!))
                        .ToList()
                        .Select(sa => sa.State)
                        .Distinct()
                        ?? new List<string>();


        // TryValidateObject with validateAllProperties true checks every data-annotation attribute
        // on each row, and the Any() call stops at the first row that fails.
        List<ValidationResult> validationResults = new List<ValidationResult>();
        //run data type validation.
        bool invalidLength = shippingAddresses
                    .Where(sa => !Validator.TryValidateObject(sa, new ValidationContext(sa), validationResults, true))
                    .Any();

        if (invalidTypes.Any())
        {
            isValid = false;

            string message = $"Found invalid shipping address types: {string.Join(',', invalidTypes)}.";

            messages.Add(message);
        }

        // The missing-type rule applies only when the file has more than one row, so a single-row
        // file with a blank Type is not rejected by this check.
        if (shippingAddresses.Count() > 1 && shippingAddressesIfOneTypeNull.Any())
        {
            isValid = false;

            string message = $"Some records are missing shipping address type. Type must be FROM or TO.";

            messages.Add(message);
        }

        if (incompleteShippingAddresses.Any())
        {
            isValid = false;

            // Which fields are required is decided by
            // ShippingAddressVM.ShippingAddressIsMinimallyValid; this text should be kept in step
            // with it.
            string message = $"Invalid records found. Valid records must contain a Name, AddressLine1, City, State, Zip, and Type.";

            messages.Add(message);
        }

        if (invalidStates.Any())
        {
            isValid = false;

            string message = $"Records contain invalid states: {string.Join(',', invalidStates)}.";

            messages.Add(message);
        }

        if (invalidLength)
        {
            isValid = false;

            // The limits listed here are text only; the actual limits come from the attributes on
            // ShippingAddressVM, so both must change together.
            string message = $"Records contain invalid data: Field (Length) is restricted to: Name (120), Firm (120), AddressLine1 (120), AddressLine2 (120), City (120), State (2), Zip5 (5), Zip4 (4), Phone (24), Type (50)";

            messages.Add(message);
        }

        if (!isValid)
        {
            // The failure carries every collected message so the upload can report all problems at
            // once.
            return DaldeZoCore.Common.Models.Result.Fail(messages);
        }

        return DaldeZoCore.Common.Models.Result.Success();
    }

    /// <summary>
    /// Returns null on any failure instead of a result object, so callers must check for null.
    /// </summary>
    public async Task<byte[]?> GetShippingAddressTemplateAsync()
    {
        try
        {
            string templateStorageBlob = this.configuration.GetSection("ShippingAddressImportTemplateStorageBlob").Value ?? string.Empty;

            return await this.fileHelper.DownloadBlobAsByteArrayAsync(templateStorageBlob, "ShippingAddressImportTemplate.xlsx");
        }
        catch (Exception e)
        {
            this.logger.LogError(e.Message);

            return null;
        }
    }

    /// <summary>
    /// An equivalent stored address, as found by GetShippingAddress, is reused: its id is returned
    /// and no row is inserted or marked as default.
    /// </summary>
    public async Task<IResult<int>> InsertShippingAddressAsync(ShippingAddressVM shippingAddress)
    {
        try
        {
            ShippingAddress shippingAddressModel = this.mapper.Map<ShippingAddress>(shippingAddress);

            ShippingAddress? existingShippingAddress = await this.shippingAddressRepository.GetShippingAddress(shippingAddressModel);

            if (existingShippingAddress != null)
            {
                return Result<int>.Success(existingShippingAddress.Id);
            }

            ShippingAddress insertedModel = await this.shippingAddressRepository.InsertAsync(shippingAddressModel);

            // The default flag is applied only after the insert, because
            // UpdateDefaultShippingAddress needs the new row's id.
            if (shippingAddressModel.IsDefault)
            {
                await this.shippingAddressRepository.UpdateDefaultShippingAddress(insertedModel.Id, shippingAddress.FkClientId);
            }

            return Result<int>.Success(insertedModel.Id);

        }
        catch (Exception ex)
        {
            this.logger.LogError("InsertShippingAddressAsync has failed: " + ex.Message);

            return Result<int>.Fail("Shipping Address could not be added");
        }
    }

    /// <summary>
    /// Unlike insert, there is no lookup for an equivalent address first; the mapped model is saved
    /// as given.
    /// </summary>
    public async Task<IResult> UpdateShippingAddressAsync(ShippingAddressVM shippingAddress)
    {
        try
        {
            ShippingAddress shippingAddressModel = this.mapper.Map<ShippingAddress>(shippingAddress);

            ShippingAddress updatedModel = await this.shippingAddressRepository.UpdateAsync(shippingAddressModel);

            // Applied after saving, using the id returned by the update and the client id from the
            // view model.
            if (shippingAddress.IsDefault)
            {
                await this.shippingAddressRepository.UpdateDefaultShippingAddress(updatedModel.Id, shippingAddress.FkClientId);
            }

            return Result.Success("Shipping Address has been updated");
        }
        catch (Exception ex)
        {
            this.logger.LogError("UpdateShippingAddressAsync has failed: " + ex.Message);

            return Result.Fail("Shipping Address could not be updated");
        }
    }

    /// <summary>
    /// There is no try/catch here, so repository errors propagate to the caller; when no default
    /// exists the result is still Success, carrying whatever the mapper produces for the missing
    /// entity.
    /// </summary>
    public async Task<IResult<ShippingAddressVM>> GetDefaultShippingAddress(string clientName)
    {
        ShippingAddress shippingAddress = await this.shippingAddressRepository.QueryFirstOrDefaultAsync(x => x.FkClient.Name == clientName && x.IsDefault);

        return Result<ShippingAddressVM>.Success(this.mapper.Map<ShippingAddressVM>(shippingAddress));
    }

    /// <summary>
    /// Errors from the delete are logged and turned into a failed result.
    /// </summary>
    public async Task<IResult> DeleteShippingAddressAsync(int Id)
    {
        try
        {
            await this.shippingAddressRepository.DeleteAsync(Id);

            return Result.Success("Shipping Address has been deleted");
        }
        catch (Exception ex)
        {
            this.logger.LogError("DeleteShippingAddressAsync has failed: " + ex.Message);

            return Result.Fail("Shipping Address could not be deleted");
        }
    }

    /// <summary>
    /// Pages through the repository 100 rows at a time and stops at the first page shorter than
    /// 100: 250 rows take calls returning 100, 100 and 50, while exactly 200 rows need a third call
    /// that returns 0.
    /// </summary>
    public async Task<IResult<List<ShippingAddressVM>>> GetAllShippingAddressesForClient(string clientName)
    {
        List<ShippingAddress> shippingAddresses = new List<ShippingAddress>();

        List<ShippingAddress> results = new List<ShippingAddress>();

        int pageSize = 100;

        int skip = 0;

        try
        {
            do
            {
                results = await this.shippingAddressRepository.GetAllShippingAddressForClient(clientName, pageSize, skip);

                // An empty page adds nothing; its count of 0 also ends the loop.
                if (results.Any())
                {
                    shippingAddresses.AddRange(results);
                }

                skip += pageSize;

            } while (results.Count() == pageSize);

            return Result<List<ShippingAddressVM>>.Success(
                                        shippingAddresses
                                        .Select(sa => {

                                            return this.mapper.Map<ShippingAddressVM>(sa);

                                        }).ToList());
        }
        catch (Exception ex)
        {
            this.logger.LogError("GetAllShippingAddressesForClient has failed: " + ex.Message);

            return Result<List<ShippingAddressVM>>.Fail($"Could not retrieve shipping addresses for client {clientName}");
        }
    }

    /// <summary>
    /// Uses the same GetShippingAddress lookup as InsertShippingAddressAsync, so a true result
    /// means an insert would return the existing id instead of adding a row.
    /// </summary>
    public async Task<IResult<bool>> ShippingAddressExists(ShippingAddressVM shippingAddress)
    {
        try
        {

            ShippingAddress shippingAddressModel = this.mapper.Map<ShippingAddress>(shippingAddress);

            ShippingAddress? existingShippingAddress = await this.shippingAddressRepository.GetShippingAddress(shippingAddressModel);

            return Result<bool>.Success(existingShippingAddress != null);
        }
        catch (Exception ex)
        {
            this.logger.LogError("ShippingAddressExists has failed: " + ex.Message);

            return Result<bool>.Fail("Shipping Address could not be retrieved");
        }
    }

}
