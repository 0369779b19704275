/*
 * Adds CarrierEventCode list reads, some narrowed by a carrier string and some taking no argument.
 * GetAllEventCodes is overloaded both with and without the carrier.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface ICarrierEventCodeRepository : IBaseRepository<CarrierEventCode>
    {
        Task<List<CarrierEventCode>> GetAllStopTheClockEventCodes(string carrier);
        Task<List<CarrierEventCode>> GetAllStopTheClockAndUndeliverableEventCodes(string carrier);
        Task<List<CarrierEventCode>> GetAllEventCodes();
        Task<List<CarrierEventCode>> GetAllEventCodes(string carrier);
        Task<List<CarrierEventCode>> GetAcceptanceEventCodes();
    }
}
