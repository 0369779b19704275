// Stand-in for the maker's common library: the message queue helper (IQueueHelper). Each message is
// a file in <DataFolder>/queues/<queue>/, named so that the files sort in the order they were added.
using DaldeZoCore.AzureExtensions.Interfaces;
using Microsoft.Extensions.Configuration;

namespace DaldeZoCore.Services
{
    /// <summary>
    /// Adds messages to queue folders under the data folder.
    /// </summary>
    public class QueueHelper : IQueueHelper
    {
        private readonly IConfiguration configuration;

        public QueueHelper(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public async Task AddQueueMessage(string queueName, string message)
        {
            if (string.IsNullOrWhiteSpace(queueName))
            {
                throw new ArgumentException("A queue name is required.", nameof(queueName));
            }

            await DataFolder.WriteAsync(DataFolder.Path(this.configuration, "queues", queueName, DataFolder.UniqueName(".txt")), message ?? string.Empty);
        }
    }
}
