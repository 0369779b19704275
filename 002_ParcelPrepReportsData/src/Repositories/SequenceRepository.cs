using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Reports.Data.Interfaces;
using Microsoft.Extensions.Logging;

namespace ParcelPrep.Reports.Data.Repositories;

public class SequenceRepository : BaseRepository<Sequence>, ISequenceRepository
{
    public SequenceRepository(IReportsDbContextFactory factory, ILogger<SequenceRepository> logger) : base(factory, logger)
    {
    }

    /// <summary>
    /// Null when no sequence has this name and type.
    /// </summary>
    public async Task<Sequence> GetSequence(string name, string type)
    {
        return await QueryFirstOrDefaultAsync(x => x.Name == name && x.Type == type);
    }

    /// <summary>
    /// Read and write are separate steps, so two concurrent callers can read the same number and
    /// both return the same value. If no row matches, the null sequence throws on the increment.
    /// </summary>
    public async Task<Sequence> GetNextSequenceAndUpdate(string name, string type)
    {
        var sequence = await QueryFirstOrDefaultAsync(x => x.Name == name && x.Type == type);

        // Returns the incremented number, so a stored 41 hands out 42.
        sequence.Number += 1;

        await this.UpdateAsync(sequence);

        return sequence;
    }
}
