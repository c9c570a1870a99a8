/*
 * Single parameterless query that still returns a paginated response type.
 */
using Cyvato.Soldaro.Core.Common.Response;

namespace Cyvato.Soldaro.Application.IBusiness.BasicData
{
    public interface IJobBL
    {
        Task<GeneralResponsePagination> GetSlotTasks();
    }
}
