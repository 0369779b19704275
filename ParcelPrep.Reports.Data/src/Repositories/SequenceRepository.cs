using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Reports.Data.Interfaces;
using Microsoft.Extensions.Logging;

namespace ParcelPrep.Reports.Data.Repositories;

public class SequenceRepository : BaseRepository<Sequence>, ISequenceRepository
{
    private static readonly SemaphoreSlim _sequenceLock = new SemaphoreSlim(1, 1);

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
    /// Read and write run under a lock shared within this process, so concurrent callers here
    /// receive distinct numbers. If no row matches, the null sequence throws on the increment.
    /// </summary>
    public async Task<Sequence> GetNextSequenceAndUpdate(string name, string type)
    {
        await _sequenceLock.WaitAsync();
        try
        {
            var sequence = await QueryFirstOrDefaultAsync(x => x.Name == name && x.Type == type);

            // Returns the incremented number, so a stored 41 hands out 42.
            sequence.Number += 1;

            await this.UpdateAsync(sequence);

            return sequence;
        }
        finally
        {
            _sequenceLock.Release();
        }
    }
}
