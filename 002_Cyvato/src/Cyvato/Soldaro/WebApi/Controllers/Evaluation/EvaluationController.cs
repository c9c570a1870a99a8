/*
 * Handles price evaluations under api/Evaluation, with one IEvaluationBL call per action. The
 * actions cover creating, finishing, reading, listing, lookup, editing, team reassignment,
 * deletion and removing evaluation orders. The class-level Authorize attribute applies the
 * priceEval.view policy to every action, including those that change data. Each action returns
 * through Ok, so failures appear only in the response body.
 */
using Cyvato.Soldaro.Application.Dtos.Evaluation;
using Cyvato.Soldaro.Application.Dtos.Expenses;
using Cyvato.Soldaro.Application.IBusiness.Evaluation;
using Cyvato.Soldaro.Application.IBusiness.Expenses;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Evaluation
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = "priceEval.view")]
    public class EvaluationController : ControllerBase
    {
        private readonly IEvaluationBL _EvaluationService;
        public EvaluationController(IEvaluationBL Evaluation)
        {
            _EvaluationService = Evaluation;
        }

        /// <summary>
        /// RegisterAsync returns a GeneralResponse directly rather than a Task, so this action runs
        /// synchronously despite the method's name.
        /// </summary>
        [HttpPost("Register")]
        public IActionResult Register([FromBody] EvaluationEditDto dto)
        {
            GeneralResponse response = _EvaluationService.RegisterAsync(dto);
            return Ok(response);
        }

        /// <summary>
        /// Finishing binds its DTO from form fields rather than JSON, so the request can be sent as
        /// multipart data.
        /// </summary>
        [HttpPost("SaveEvaluationFinish")]
        public async Task<IActionResult> SaveEvaluationFinish([FromForm] EvaluationFinishEditDto dto)
        {
            GeneralResponse response = await _EvaluationService.SaveEvaluationFinish(dto);
            return Ok(response);
        }
  

        /// <summary>
        /// The literal EvaluationLookUp route outranks this {id} template, so GET
        /// api/Evaluation/EvaluationLookUp never reaches GetById. A non-integer id is rejected with
        /// 400.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _EvaluationService.GetByIdAsync(id);
            return Ok(response);
        }

        [HttpPost]
        public async Task<IActionResult> GetAll([FromBody] EvaluationParam paginationParam)
        {
            GeneralResponsePagination response = await _EvaluationService.Get(paginationParam);
            return Ok(response);
        }

        [HttpGet("EvaluationLookUp")]
        public IActionResult EvaluationLookUp()
        {
            GeneralResponse response = _EvaluationService.EvaluationLookUp();
            return Ok(response);
        }


        [HttpPut("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EvaluationEditDto ChannelEditDto)
        {
            GeneralResponse response = await _EvaluationService.Edit(id, ChannelEditDto);
            return Ok(response);
        }

        [HttpPut("ChangeAssignTeam")]
        public async Task<IActionResult> ChangeAssignTeam([FromBody] ChangeAssignTeam ChannelEditDto)
        {
            GeneralResponse response = await _EvaluationService.ChangeAssignTeam(ChannelEditDto);
            return Ok(response);
        }




        /// <summary>
        /// Deletion calls DeleteById here, not the DeleteSoftById used by the Banner, ExpensesOrder
        /// and Unit controllers.
        /// </summary>
        [HttpDelete("Delete/{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            GeneralResponse response = await _EvaluationService.DeleteById(id);
            return Ok(response);
        }


        /// <summary>
        /// The DTO has no binding attribute, so ApiController binds it from the JSON body.
        /// </summary>
        [HttpPut("RemoveEvaluateOrder")]
        public async Task<IActionResult> RemoveEvaluateOrder(RemoveEvaluateOrderDto removeEvaluateOrderDto)
        {
            GeneralResponse response = await _EvaluationService.RemoveEvaluateOrder(removeEvaluateOrderDto);
            return Ok(response);
        }


    }

}
