/*
 * Declares asynchronous operations on integration connections: listing them for a subclient
 * string, connecting one (which yields a string), attaching a token response with a separate Usps
 * variant, and removing or testing one by int id. Every method returns a concrete Result rather
 * than IResult.
 */
namespace ParcelPrep.Web.Domain.Interfaces;

using System.Collections.Generic;
using System.Threading.Tasks;
using Models;
using DaldeZoCore.Common.Models;

public interface IIntegrationConnectionProcessor
{
    Task<Result<List<IntegrationConnectionVM>>> GetConnections(string subclient);
    Task<Result<string>> ConnectIntegration(IntegrationConnectionVM connection);
    Task<Result<bool>> ConnectIntegrationWithAccessToken(IntegrationConnectionVM connection, GetTokenResponse getTokenResponse);
    Task<Result<bool>> RemoveConnection(int id);
    Task<Result<bool>> TestConnection(int id, string baseUrl);
    Task<Result<bool>> ConnectIntegrationWithAccessTokenUsps(IntegrationConnectionVM connection, GetTokenResponse getTokenResponse);
}
