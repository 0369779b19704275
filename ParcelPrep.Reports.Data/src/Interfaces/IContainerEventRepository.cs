/*
 * ContainerEvent entities use only the base repository contract, with no additions.
 */
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IContainerEventRepository : IBaseRepository<ContainerEvent>
    {
    }
}
