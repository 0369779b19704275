using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using System.Collections.Generic;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Contract for the MIS integration associations shared with a sub client.
    /// </summary>
    public interface IMisIntegrationAssociationProcessor
    {
        /// <summary>
        /// get list of Mis Integration Associations for sub client
        /// </summary>
        /// <param name="subClientName"></param>
        /// <param name="integrationType"></param>
        /// <returns></returns>
        Task<IResult<List<MisIntegrationAssociationVM>>> GetSharedMisIntegrationAssociationsForSubClient(string subClientName, IntegrationType integrationType);
        
        /// <summary>
        /// add a Mis Integration Association
        /// </summary>
        /// <param name="misIntegrationAssociationVM"></param>
        /// <returns></returns>
        Task<IResult<bool>> AddMistIntegrationAssociation(MisIntegrationAssociationVM misIntegrationAssociationVM);

        /// <summary>
        /// get the shared Mis Integration Association for the sub client
        /// </summary>
        /// <param name="subClientName"></param>
        /// <param name="integrationType"></param>
        /// <returns></returns>
        Task<IResult<MisIntegrationAssociationVM>> GetMisIntegrationAssociationForSubClient(string subClientName, IntegrationType integrationType);
    }
}
