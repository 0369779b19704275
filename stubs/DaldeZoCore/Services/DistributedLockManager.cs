// Stand-in for the maker's common library: the distributed lock manager (IDistributedLockManager).
// Here the locks hold within this process only: one semaphore per key.
using System.Collections.Concurrent;
using DaldeZoCore.AzureExtensions.Interfaces;

namespace DaldeZoCore.Services
{
    /// <summary>
    /// In-process locks per key. A lock not had within the wait time is returned not acquired.
    /// </summary>
    public class DistributedLockManager : IDistributedLockManager
    {
        private readonly ConcurrentDictionary<string, SemaphoreSlim> locks = new ConcurrentDictionary<string, SemaphoreSlim>();
        private readonly TimeSpan wait = TimeSpan.FromSeconds(30);

        public async Task<IDistributedLock> CreateLockAsync(string key)
        {
            var semaphore = this.locks.GetOrAdd(key ?? string.Empty, _ => new SemaphoreSlim(1, 1));
            var acquired = await semaphore.WaitAsync(this.wait);
            return new Lock(key, acquired ? semaphore : null);
        }

        private sealed class Lock : IDistributedLock
        {
            private SemaphoreSlim semaphore;

            public Lock(string key, SemaphoreSlim semaphore)
            {
                this.Key = key;
                this.semaphore = semaphore;
                this.IsAcquired = semaphore != null;
            }

            public string Key { get; }

            public bool IsAcquired { get; }

            public void Dispose()
            {
                Interlocked.Exchange(ref this.semaphore, null)?.Release();
            }
        }
    }
}
