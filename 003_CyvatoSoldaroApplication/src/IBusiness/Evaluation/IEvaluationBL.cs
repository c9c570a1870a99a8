/*
 * Standalone evaluation contract that does not extend the shared entity interface, so it declares
 * its own register, paged get, lookup, edit, team reassignment and delete members.
 */
using Cyvato.Soldaro.Application.Dtos.Evaluation;
using Cyvato.Soldaro.Core.Common.Response;

namespace Cyvato.Soldaro.Application.IBusiness.Evaluation
{
    public interface IEvaluationBL
    {
        /// <summary>
        /// Returns GeneralResponse directly, not a Task, so callers do not await it.
        /// </summary>
        GeneralResponse RegisterAsync(EvaluationEditDto TRegister);
        Task<GeneralResponse> SaveEvaluationFinish(EvaluationFinishEditDto dto);
        Task<GeneralResponsePagination> Get(EvaluationParam paginationParam);
        GeneralResponse EvaluationLookUp();
        Task<GeneralResponse> GetByIdAsync(int id);
        Task<GeneralResponse> Edit(int id, EvaluationEditDto entityEdit);
        Task<GeneralResponse> ChangeAssignTeam(ChangeAssignTeam dto);
        Task<GeneralResponse> DeleteById(int id);
        Task<GeneralResponse> DeleteRange(int[] arrayObjects);
        Task<GeneralResponse> RemoveEvaluateOrder(RemoveEvaluateOrderDto orderDto);

    }
}
