/*
 * Manages a subclient's carrier and order-system integration connections: listing them, starting
 * or finishing a connection, testing stored credentials and removing them. Connection requests
 * branch on the Type string: "UPS" and "USPS" with no client id get a sign-in URI back, while
 * "FedEx" and "Psv" have their secret encrypted, are tested against a token endpoint and are then
 * stored. Every stored connection goes through SaveConnection and every removal through
 * RemoveConnection. Both write the repository row and also upload a one-line JSON record, tagged
 * ADDCONNECTION or REMOVECONNECTION, to the blob location named by the
 * SubClientIntegrationFileImport setting. Web jobs are registered through GetOrAddWebJob alongside
 * new FedEx, Psv and UPS connections.
 */
using AutoMapper;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;

using System.Text.Json;

using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.Integrations.Interfaces;
using DaldeZoCore.ParcelPrepExtensions.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace ParcelPrep.Web.Domain.Processor
{
	/// <summary>
	/// Keeps no state of its own beyond injected services, so each public method loads what it
	/// needs from the repositories and configuration on every call.
	/// </summary>
	public class IntegrationConnectionProcessor : IIntegrationConnectionProcessor
	{
		private readonly IConfiguration configuration;
		private readonly IFedExTokenProcessor fedexTokenProcessor;
		private readonly IFileHelper fileHelper;
		private readonly IIntegrationConnectionRepository integrationConnectionRepository;
		private readonly IIntegrationSettingProcessor integrationSettingProcessor;
		private readonly ILogger<IntegrationConnectionProcessor> logger;
		private readonly IMapper mapper;
		private readonly IMisIntegrationAssociationProcessor misIntegrationAssociationProcessor;
		private readonly ISubClientRepository subClientRepository;
		private readonly IUpsSharedTokenProcessor upsSharedTokenProcessor;
		private readonly IWebJobRepository webJobRepository;
		private readonly IOrderIntegrationsProcessor orderIntegrationsProcessor;
		private readonly IUspsTokenProcessor uspsTokenProcessor;
		private readonly IUSPSShippingProcessor uspsShippingProcessor;

		public IntegrationConnectionProcessor(IConfiguration configuration, IFileHelper fileHelper, IFedExTokenProcessor fedexTokenProcessor,
			IIntegrationConnectionRepository integrationConnectionRepository, IIntegrationSettingProcessor integrationSettingProcessor,
			ILogger<IntegrationConnectionProcessor> logger, IMapper mapper, IMisIntegrationAssociationProcessor misIntegrationAssociationProcessor,
			ISubClientRepository subClientRepository, IUpsSharedTokenProcessor upsSharedTokenProcessor, IWebJobRepository webJobRepository,
			IOrderIntegrationsProcessor orderIntegrationsProcessor, IUspsTokenProcessor uspsTokenProcessor, IUSPSShippingProcessor uspsShippingProcessor)
		{
			this.configuration = configuration;
			this.fedexTokenProcessor = fedexTokenProcessor;
			this.fileHelper = fileHelper;
			this.integrationConnectionRepository = integrationConnectionRepository;
			this.integrationSettingProcessor = integrationSettingProcessor;
			this.logger = logger;
			this.mapper = mapper;
			this.misIntegrationAssociationProcessor = misIntegrationAssociationProcessor;
			this.subClientRepository = subClientRepository;
			this.upsSharedTokenProcessor = upsSharedTokenProcessor;
			this.webJobRepository = webJobRepository;
			this.orderIntegrationsProcessor = orderIntegrationsProcessor;
			this.uspsTokenProcessor = uspsTokenProcessor;
			this.uspsShippingProcessor = uspsShippingProcessor;
		}

		/// <summary>
		/// Builds the list from stored rows, then lets the subclient's master-account flags
		/// override them. For example, a subclient with stored UPS and USPS rows and
		/// UseMasterUpsAccount set gets its USPS row plus a placeholder UPS entry, moved to the end
		/// of the list, that carries only the subclient name, the type and UseMasterUPSAccount.
		/// </summary>
		public async Task<Result<List<IntegrationConnectionVM>>> GetConnections(string subclient)
		{
			try
			{
				var currentSubClient = await subClientRepository.GetCurrentSubClient(subclient);
				var result = (await integrationConnectionRepository.QueryAsync(x => x.FkSubClient.Name == subclient))
					.Select(x => mapper.Map<IntegrationConnectionVM>(x)).ToList();

				if (currentSubClient.UseMasterUpsAccount)
				{
					// When no stored row of this type exists, remove is null and Remove simply
					// returns false, so the placeholder is still added.
					var remove = result.Where(x => x.Type == "UPS").FirstOrDefault();
					result.Remove(remove);
					result.Add(new IntegrationConnectionVM { SubClientName = subclient, Type = "UPS", UseMasterUPSAccount = true });
				}

				if (currentSubClient.UseMasterFedExAccount)
				{
					var remove = result.Where(x => x.Type == "FedEx").FirstOrDefault();
					result.Remove(remove);
					result.Add(new IntegrationConnectionVM { SubClientName = subclient, Type = "FedEx", UseMasterFedExAccount = true });
				}

				// Only a value of true triggers the USPS swap, which reuses the master-account
				// pattern keyed on the system-rate flag.
				if (currentSubClient.IsSystemRateEnabled is true)
				{
					var remove = result.Where(x => x.Type == "USPS").FirstOrDefault();
					result.Remove(remove);
					result.Add(new IntegrationConnectionVM { SubClientName = subclient, Type = "USPS", UseMasterUSPSAccount = true });
				}

				return Result<List<IntegrationConnectionVM>>.Success(result);
			}
			catch (Exception ex)
			{
				// Only the exception message is logged, and the failed result carries no message
				// for the caller.
				logger.LogError("GetConnections " + ex.Message);
				return Result<List<IntegrationConnectionVM>>.Fail();
			}
		}

		/// <summary>
		/// Returns either a sign-in URI (UPS, USPS) or the serialized SubClientIntegrationJson of a
		/// saved connection (FedEx, Psv). A UPS or USPS request that already has a client id
		/// matches no branch and reaches the final Fail.
		/// </summary>
		public async Task<Result<string>> ConnectIntegration(IntegrationConnectionVM connection)
		{
			try
			{
				var subclient = await subClientRepository.GetCurrentSubClient(connection.SubClientName);

				if (connection.Type == "UPS" && StringUtility.HasNoValue(connection.OAuthClientId)) //UPS
				{
					if (StringUtility.HasNoValue(connection.AccountNumber))
					{
						return Result<string>.Fail("AccountNumber is required");
					}
					return Result<string>.Success(GetUpsLoginUri(connection));
				}
				else if (connection.Type == "USPS" && StringUtility.HasNoValue(connection.OAuthClientId))
				{
					return Result<string>.Success(GetUspsLoginUri(connection));
				}
				else if (connection.Type == "FedEx")
				{
					if (StringUtility.HasNoValue(connection.OAuthClientId))
					{
						return Result<string>.Fail("Client Id is required");
					}

					if (StringUtility.HasNoValue(connection.OAuthSecret))
					{
						return Result<string>.Fail("Client Secret is required");
					}

					// The FedEx tracking job is grouped by the site name and site time zone. It is
					// registered before the credentials are tested, so it remains in place even
					// when the test below fails.
					var fedexjob = new WebJob
					{
						JobGroupName = subclient.FkSite.Name,
						JobType = "FEDEXTRACKING",
						JobDescription = "FedEx Tracking Data",
						TimeZone = subclient.FkSite.TimeZone,
						IsEnabled = true,
						CreateDateUtc = DateTime.UtcNow
					};

					await webJobRepository.GetOrAddWebJob(fedexjob);

					// The secret is encrypted before mapping, so the model and the stored row
					// carry ciphertext, and InternalTestConnection decrypts it again for the FedEx
					// token request. The same key section is used for FedEx and Psv.
					var aesKey = configuration.GetSection("UpsApis:Crypto").Get<AESKey>();
					connection.OAuthSecret = CryptoUtility.Encrypt(aesKey, connection.OAuthSecret);


					var model = mapper.Map<IntegrationConnection>(connection);
					var mappedConnection = await InternalTestConnection(model);
					if (mappedConnection.Succeeded && mappedConnection.Data)
					{
						// The subclient is loaded again here rather than reusing the instance
						// fetched at the top of the method.
						var currentSubClient = await subClientRepository.GetCurrentSubClient(connection.SubClientName);
						var data = await SaveConnection(currentSubClient, model);
						return Result<string>.Success(JsonSerializer.Serialize(data));
					}
					else
					{
						return Result<string>.Fail();
					}
				}
				else if (connection.Type == "Psv")
				{
					if (StringUtility.HasNoValue(connection.BaseUrl))
					{
						return Result<string>.Fail("Base Url is Required");
					}

					if (StringUtility.HasNoValue(connection.OAuthClientId))
					{
						return Result<string>.Fail("Client Id is required");
					}

					if (StringUtility.HasNoValue(connection.OAuthSecret))
					{
						return Result<string>.Fail("Client Secret is required");
					}

					var psvJob = new WebJob
					{
						JobGroupName = subclient.FkSite.Name,
						JobType = "PRINTSMITHVISIONTRANSACTION",
						JobDescription = "Print Smith Vision Data Push",
						TimeZone = subclient.FkSite.TimeZone,
						IsEnabled = true,
						CreateDateUtc = DateTime.UtcNow
					};

					await webJobRepository.GetOrAddWebJob(psvJob);

					var aesKey = configuration.GetSection("UpsApis:Crypto").Get<AESKey>();
					connection.OAuthSecret = CryptoUtility.Encrypt(aesKey, connection.OAuthSecret);


					var model = mapper.Map<IntegrationConnection>(connection);
					// The foreign key is set and the navigation property cleared before testing;
					// SaveConnection does the same again before writing.
					model.FkSubClientId = subclient.Id;
					model.FkSubClient = null;


					// The base URL is passed separately because the connection model does not hold
					// it. It is also what the Psv token request is sent to.
					var testConnectionResult = await InternalTestConnection(model, connection.BaseUrl);
					if (testConnectionResult.Succeeded && testConnectionResult.Data)
					{

						//save base url
						var setBaseUrlResult = await SetBaseUrlForSubClientIntegration(connection.SubClientName, DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType.PrintSmithApi, connection.BaseUrl);
						if (setBaseUrlResult != true)
						{
							return Result<string>.Fail("Could not save base url setting.");
						}

						// The Psv client id doubles as the API user name that the association
						// record is keyed on.
						var createAssociationResult = await misIntegrationAssociationProcessor.AddMistIntegrationAssociation(new ParcelPrep.Web.Domain.Models.OrderIntegrations.MisIntegrationAssociationVM()
						{
							SubClientName = connection.SubClientName,
							ApiUserName = connection.OAuthClientId,
							IntegrationType = IntegrationType.PrintSmithApi
						});

						if (createAssociationResult.Succeeded == false)
						{
							logger.LogError("Could not create association record for connection");
							return Result<string>.Fail("Could not create association record for connection");
						}

						var currentSubClient = await subClientRepository.GetCurrentSubClient(connection.SubClientName);
						var data = await SaveConnection(currentSubClient, model);
						return Result<string>.Success(JsonSerializer.Serialize(data));
					}
					else
					{
						return Result<string>.Fail();
					}
				}
			}
			catch (Exception ex)
			{
				logger.LogError($"Could not create connection, Exception: {ex}");
				return Result<string>.Fail("Could not create connection");
			}
			// Reached only when the type matched none of the branches above, or when UPS or USPS
			// arrive with a client id.
			return Result<string>.Fail();
		}

		/// <summary>
		/// Saves the connection first, then attaches the tokens from getTokenResponse to the
		/// returned JSON record and hands that record to the shared token processor. The token URI
		/// comes from UpsApis:GetTokenUri.
		/// </summary>
		public async Task<Result<bool>> ConnectIntegrationWithAccessToken(IntegrationConnectionVM connection, GetTokenResponse getTokenResponse)
		{
			try
			{
				var model = mapper.Map<IntegrationConnection>(connection);
				var subClient = await subClientRepository.GetCurrentSubClient(connection.SubClientName);
				var saved = await SaveConnection(subClient, model);
				saved.AccessToken = getTokenResponse.AccessToken;
				saved.AccessTokenExpiresAt = getTokenResponse.ExpiresAt;
				saved.RefreshToken = getTokenResponse.RefreshToken;
				saved.RefreshTokenExpiresAt = getTokenResponse.RefreshTokenExpiresAt;
				saved.TokenUri = configuration.GetValue<string>("UpsApis:GetTokenUri");
				await upsSharedTokenProcessor.SaveToken(saved);
				return Result<bool>.Success(true);
			}
			catch (Exception ex)
			{
				logger.LogError($"Could not create connection, Exception: {ex}");
				return Result<bool>.Fail("Could not create connection");
			}
		}

		/// <summary>
		/// Same sequence as ConnectIntegrationWithAccessToken, but the token URI is a fixed value,
		/// and the tokens are stored through the same UPS shared token processor.
		/// </summary>
		public async Task<Result<bool>> ConnectIntegrationWithAccessTokenUsps(IntegrationConnectionVM connection, GetTokenResponse getTokenResponse)
		{
			try
			{
				var model = mapper.Map<IntegrationConnection>(connection);
				var subClient = await subClientRepository.GetCurrentSubClient(connection.SubClientName);
				var saved = await SaveConnection(subClient, model);
				saved.AccessToken = getTokenResponse.AccessToken;
				saved.AccessTokenExpiresAt = getTokenResponse.ExpiresAt;
				saved.RefreshToken = getTokenResponse.RefreshToken;
				saved.RefreshTokenExpiresAt = getTokenResponse.RefreshTokenExpiresAt;
				saved.TokenUri = "https://apis.usps.com";
				await upsSharedTokenProcessor.SaveToken(saved);
				return Result<bool>.Success(true);
			}
			catch (Exception ex)
			{
				logger.LogError($"Could not create connection, Exception: {ex}");
				return Result<bool>.Fail("Could not create connection");
			}
		}

		/// <summary>
		/// Keeps at most one row per subclient and type, except for USPS. An existing row of the
		/// same type is first removed through RemoveConnection, which also emits a REMOVECONNECTION
		/// record, so a replacement produces a remove file followed by an add file.
		/// </summary>
		private async Task<SubClientIntegrationJson> SaveConnection(SubClient subClient, IntegrationConnection connection)
		{
			var exist = await integrationConnectionRepository.QueryFirstOrDefaultAsync(x => x.FkSubClientId == subClient.Id && x.Type == connection.Type);
			if (exist != null && connection.Type != "USPS")
			{
				await RemoveConnection(exist.Id);
			}

			connection.FkSubClientId = subClient.Id;
			// Clearing the navigation property leaves the foreign key as the only link to the
			// owning subclient.
			connection.FkSubClient = null;
			if (connection.Id.ToString().HasValue())
			{
				connection = await integrationConnectionRepository.UpdateAsync(connection);
			}
			else
			{
				connection = await integrationConnectionRepository.InsertAsync(connection);
			}

			// The JSON is mapped from the entity returned by the repository, so it reflects
			// whatever the insert or update returned, including a generated id.
			var json = mapper.Map<SubClientIntegrationJson>(connection);
			json.Action = "ADDCONNECTION";
			json.SubClientName = subClient.Name;
			var jsonString = JsonUtility<SubClientIntegrationJson>.Serialize(json);
			// The file name combines an action prefix, the subclient name and the current UTC
			// time.
			var integrationFileImportBlob = configuration.GetValue<string>("SubClientIntegrationFileImport");
			await fileHelper.UploadListOfStringsToBlobAsync(new List<string>() { jsonString }, integrationFileImportBlob,
				$"AddConnectionWithAccessToken-{subClient.Name}-{DateTime.UtcNow:MMddyyyHHmmss}.json");

			// Only UPS connections get a web job here; FedEx and Psv register theirs in
			// ConnectIntegration before saving.
			if (connection.Type == "UPS")
			{
				await AddWebJobsForUps(subClient);
			}

			return json;

		}

		/// <summary>
		/// Deletes the row and reports it through the import blob. An id with no matching row
		/// leaves integration null, so the next line throws, and the catch returns a failed result.
		/// </summary>
		public async Task<Result<bool>> RemoveConnection(int id)
		{
			try
			{
				var integrationFileImportBlob = configuration.GetValue<string>("SubClientIntegrationFileImport");
				var integration = await integrationConnectionRepository.QueryFirstOrDefaultAsync(x => x.Id == id);
				var subClient = await subClientRepository.GetById(integration.FkSubClientId);
				var result = await integrationConnectionRepository.DeleteAsync(id);
				// The JSON is mapped from the entity loaded before the delete, so the deleted
				// row's data is still available here.
				var json = mapper.Map<SubClientIntegrationJson>(integration);
				json.Action = "REMOVECONNECTION";
				json.SubClientName = subClient.Name;
				var jsonString = JsonUtility<SubClientIntegrationJson>.Serialize(json);
				await fileHelper.UploadListOfStringsToBlobAsync(new List<string>() { jsonString }, integrationFileImportBlob,
				$"RemoveConnection-{integration.Id}-{DateTime.UtcNow:MMddyyyHHmmss}.json");
				return Result<bool>.Success(result);
			}
			catch (Exception ex)
			{
				logger.LogError($"Could not remove connection, Exception: {ex}");
				return Result<bool>.Fail("Could not remove connection");
			}
		}

		/// <summary>
		/// Tests credentials that have not been saved yet, by requesting a token. Types other than
		/// FedEx and Psv throw NotSupportedException, which the callers' catch blocks turn into
		/// failed results.
		/// </summary>
		private async Task<Result<bool>> InternalTestConnection(IntegrationConnection connection, string baseUrl = "")
		{
			if (connection.Type == "FedEx")
			{
				var key = configuration.GetSection("UpsApis:Crypto").Get<AESKey>();

				var tokenRequest = new GetTokenRequest()
				{
					ClientId = connection.OAuthClientId,
					ClientSecret = CryptoUtility.Decrypt(key, connection.OAuthSecret),
					TokenUri = configuration.GetValue<string>("FedExApi:GetTokenUri")
				};
				var tokenResult = await fedexTokenProcessor.GetToken(tokenRequest);

				// A token response with an empty access token counts as a successful call that
				// reports false.
				return Result<bool>.Success(StringUtility.HasValue(tokenResult.AccessToken));
			}
			else if (connection.Type == "Psv")
			{
				// Unlike the FedEx branch, the secret is passed exactly as it is held on the
				// model, with no decryption step.
				var tokenRequest = new IntegrationTokenRequest()
				{
					ApiUserName = connection.OAuthClientId,
					ApiUserPassword = connection.OAuthSecret,
					BaseUrl = baseUrl
				};
				var tokenResult = await orderIntegrationsProcessor.GetTokenAsync(tokenRequest);
				// The first message returned by the token call becomes the failure message.
				if (tokenResult != null && tokenResult.Messages.FirstOrDefault() != null)
				{
					return Result<bool>.Fail(tokenResult.Messages.FirstOrDefault());
				}
				return Result<bool>.Success(StringUtility.HasValue(tokenResult.Data.Token));
			}
			throw new NotSupportedException();
		}

		/// <summary>
		/// Tests connections that hold a saved access token rather than a client secret, by making
		/// one authenticated API call with that token.
		/// </summary>
		private async Task<Result<bool>> InternalTestSavedAccessToken(IntegrationConnection connection)
		{
			if (connection.Type == "UPS")
			{
				var subclient = await subClientRepository.GetById(connection.FkSubClientId);
				var tokenData = await upsSharedTokenProcessor.GetToken(new DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos.SubClientIntegrationJson()
				{
					SubClientName = subclient.Name,
					Type = connection.Type,
					ClientId = connection.OAuthClientId,
					Secret = connection.OAuthSecret
				});
				// An empty UPS token returns a successful result with false, not a failure.
				if (StringUtility.HasValue(tokenData.AccessToken))
				{
					var endpointUri = configuration["UpsApis:EndpointUri"];
					using var handler = new HttpClientHandler();
					// A new handler and client are created per test and disposed when the method
					// returns.
					using var httpClient = new HttpClient(handler) { BaseAddress = new Uri(endpointUri) };
					httpClient.DefaultRequestHeaders.Add("transactionSrc", "DaldeZo"); //your system name     
					httpClient.DefaultRequestHeaders.Add("transId", Guid.NewGuid().ToString());
					httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", tokenData.AccessToken);
					// Success means an HTTP status in the 200–299 range from this tracking-details
					// request.
					var result = await httpClient.GetAsync("/api/track/v1/details/1ZXXXXXXXXXXXXXXXX?locale=en_US&returnSignature=false");
					return Result<bool>.Success(result.IsSuccessStatusCode);
				}

				return Result<bool>.Success(false);
			}
			else if (connection.Type == "USPS")
			{
				var subclient = await subClientRepository.GetById(connection.FkSubClientId);

				// USPS tokens are looked up by the subclient name as TokenName, then refreshed and
				// saved before use, so a successful test also updates the stored token.
				var refreshResult = await uspsTokenProcessor.GetTokenRefreshAndSave(new DaldeZoCore.Common.Models.GetTokenRequest()
				{
					ClientId = configuration["UspsApis:BYOAClientId"],
					ClientSecret = configuration["UspsApis:BYOASecret"],
					RedirectUri = configuration["UspsApis:RedirectUri"],
					TokenUri = "https://apis.usps.com/oauth2/v3/token",
					TokenName = subclient.Name
				});
				if (refreshResult.Succeeded)
				{
					// The freshly refreshed access token is used for a locations lookup with a
					// fixed argument, and that lookup's success is the test result.
					var result = await uspsShippingProcessor.GetLocations("54467", refreshResult.Data.AccessToken);
					return Result<bool>.Success(result.Succeeded);
				}
				else
				{
					// A failed refresh passes its first message on to the caller.
					return Result<bool>.Fail(refreshResult.Messages.FirstOrDefault());
				}
			}
			throw new NotSupportedException();
		}

		/// <summary>
		/// Dispatches on the stored row: UPS and USPS use their saved token, and any other type
		/// needs both a client id and a secret. A row missing either one throws
		/// NotSupportedException, which the catch turns into "Couldn't connect".
		/// </summary>
		public async Task<Result<bool>> TestConnection(int id, string baseUrl)
		{
			try
			{
				var model = await integrationConnectionRepository.QueryFirstOrDefaultOrderByDescAsync(x => x.Id == id);
				if (model.Type == "UPS" || model.Type == "USPS")
				{
					return await InternalTestSavedAccessToken(model);
				}
				else if (model.OAuthClientId.HasValue() && model.OAuthSecret.HasValue())
				{
					return await InternalTestConnection(model, baseUrl);
				}
				throw new NotSupportedException();
			}
			catch (Exception ex)
			{
				logger.LogError($"Could not connect, Exception: {ex}");
				return Result<bool>.Fail("Couldn't connect");
			}
		}

		private string GetUpsLoginUri(IntegrationConnectionVM connection)
		{
			var url = configuration["UpsApis:SigninUri"];
			var clientId = configuration["UpsApis:ClientId"];
			var redirectUri = Uri.EscapeDataString(configuration["UpsApis:RedirectUri"]);
			// The whole connection view model is serialized to JSON, base64-encoded and sent in
			// the scope parameter, while the state parameter carries a fixed marker.
			var state = StringUtility.ConvertToBase64(JsonUtility<IntegrationConnectionVM>.Serialize(connection));
			return $"{url}?client_id={clientId}&redirect_uri={redirectUri}&response_type=code&type=ups_com_api&state=add_access_token&scope={state}";
		}

		private string GetUspsLoginUri(IntegrationConnectionVM connection)
		{
			var url = configuration["UspsApis:SigninUri"];
			var clientId = configuration["UspsApis:BYOAClientId"];
			var redirectUri = Uri.EscapeDataString(configuration["UspsApis:RedirectUri"]);
			// Unlike the UPS URI, the encoded connection is sent in the state parameter here.
			var state = StringUtility.ConvertToBase64(JsonUtility<IntegrationConnectionVM>.Serialize(connection));
			return $"{url}?wf=apis_merchant_user&client_id={clientId}&redirect_uri={redirectUri}&response_type=code" +
				$"&type=ups_com_api" +
				$"&state={state}&platform=ParcelPrep" +
				$"&reauth=true";
		}

		/// <summary>
		/// Groups the UPS job by the subclient's own name and time zone, whereas the FedEx and Psv
		/// jobs use the site's.
		/// </summary>
		private async Task AddWebJobsForUps(SubClient subClient)
		{
			var ups = new WebJob
			{
				JobGroupName = subClient.Name,
				JobType = "UPSTRACKDATA",
				JobDescription = "UPS Track Data Job",
				TimeZone = subClient.TimeZone,
				IsEnabled = true,
				CreateDateUtc = DateTime.UtcNow
			};

			await webJobRepository.GetOrAddWebJob(ups);
		}

		/// <summary>
		/// Creates or overwrites the subclient's "BaseUrl" setting for the integration type. It
		/// returns false on any unsuccessful response or exception instead of throwing.
		/// </summary>
		private async Task<bool> SetBaseUrlForSubClientIntegration(string subClientName, IntegrationType integrationType, string value)
		{
			try
			{
				var response = await integrationSettingProcessor.GetIntegrationSetting(new GetIntegrationSettingRequest()
				{
					SubClientName = subClientName,
					IntegrationType = integrationType,
					Setting = "BaseUrl"
				});

				IntegrationSettingVM integrationSetting = null;
				if (response.Succeeded && response.Data.IsSuccessful)
				{
					integrationSetting = response.Data.IntegrationSetting;
					// An existing setting is edited in place: its first value is overwritten, and
					// that same setting object is sent back below.
					var val = response.Data.IntegrationSetting.IntegrationSettingValues.FirstOrDefault() ?? new IntegrationSettingValueVM();
					val.Value = value;
				}
				else
				{
					// When the lookup fails or reports no setting, a new setting with a single
					// value is built.
					integrationSetting = new IntegrationSettingVM()
					{
						Setting = "BaseUrl",
						IntegrationType = integrationType,
						IntegrationSettingValues = new List<IntegrationSettingValueVM>()
						{
							new IntegrationSettingValueVM()
							{
								Value = value
							}
						}
					};
				}

				var result = await integrationSettingProcessor.SetIntegrationSetting(new SetIntegrationSettingRequest()
				{
					SubClientName = subClientName,
					IntegrationSetting = integrationSetting

				});

				// Both the outer result and the inner IsSuccessful flag must be true for the save
				// to count.
				if (result.Succeeded == false || result.Data.IsSuccessful == false)
				{
					return false;
				}

				return true;
			}
			catch (Exception ex)
			{
				logger.LogError(ex, $"{nameof(SetBaseUrlForSubClientIntegration)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
				return false;
			}
		}
	}
}
