/*
 * Adds Sequence access by name and type string: a plain read, and GetNextSequenceAndUpdate on the
 * same key.
 */
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface ISequenceRepository : IBaseRepository<Sequence>
    {
        Task<Sequence> GetSequence(string name, string type);
        Task<Sequence> GetNextSequenceAndUpdate(string name, string type);
    }
}
