/*
 * Serves the client review area under api/ClientReview. Question listings, lookups, chart and
 * price counts, question edits and action mismatch handling all go to the injected
 * IClientReviewBL, while the after-sale listing is answered by the order business layer. Every
 * action is gated by the clientReview.view authorization policy set on the class. Several POST
 * actions first run ValidationFilterAttribute, which is resolved from dependency injection. Each
 * action awaits one business call and returns its result with a 200 status, so outcome details
 * travel in the response body.
 */
using System.Threading.Tasks;
using Cyvato.Soldaro.Application.Dtos.CRM.Review;
using Cyvato.Soldaro.Application.IBusiness.CRM.Review;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace WebApi.Controllers.Management
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize(Policy = "clientReview.view")]
    public class ClientReviewController : ControllerBase
    {
        private readonly IClientReviewBL _repo;
        /// <summary>
        /// Used only by GetAfterSale; every other action goes through _repo.
        /// </summary>
        private  readonly  Cyvato.Soldaro.Application.IBusiness.Order.IOrderBL _orderBL;
        public ClientReviewController(IClientReviewBL Repo, Cyvato.Soldaro.Application.IBusiness.Order.IOrderBL orderBL)
        {
            _repo = Repo;
            _orderBL = orderBL;
        }


        /// <summary>
        /// Despite the Get name, this calls GetQuestions, and the ReviewParam filter is read from
        /// the request body.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Get(ReviewParam paginationParam, System.Threading.CancellationToken cancellationToken)
        {
             var response = await _repo.GetQuestions(paginationParam);
            return Ok(response);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _repo.GetByIdAsync(id);
            return Ok(response);
        }

        [HttpGet("ClientReviewLookUp")]
        public async Task<IActionResult> ClientReviewLookUp()
        {
            var response = await _repo.ClientReviewLookUp();
            return Ok(response);
        }

        /// <summary>
        /// ServiceFilter resolves ValidationFilterAttribute from the service container, so that
        /// type must be registered there or the request fails when the filter is created.
        /// </summary>
        [HttpPost("ClientReviewChartCount")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> ClientReviewChartCount([FromBody]ReviewParam reviewParam)
        {
            var response = await _repo.ClientReviewChartCount(reviewParam);
            return Ok(response);
        }

        [HttpPost("register")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Register(ClientReviewEditDto registerDto)
        {
            GeneralResponse response = await _repo.Register(registerDto);
            return Ok(response);
        }

        /// <summary>
        /// Unlike the sibling controllers, editing here is a POST to Edit/{id}, with id taken from
        /// the route and the DTO from the body.
        /// </summary>
        [HttpPost("Edit/{id}")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Edit(int id,  [FromBody]ClientReviewEditDto entityEdit)
        {
            GeneralResponse response = await _repo.Edit(id,entityEdit);
            return Ok(response);
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            GeneralResponse response = await _repo.DeleteSoftById(id);
            return Ok(response);
        }

        /// <summary>
        /// The body must be a JSON array of ids; the validation filter runs after binding and
        /// before the array reaches DeleteRangeSoft.
        /// </summary>
        [HttpPost("DeleteRange")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] arrayObject)
        {
            GeneralResponse response = await _repo.DeleteRangeSoft(arrayObject);
            return Ok(response);
        }

        [HttpPost("UpdateReviewQuestion")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> UpdateReviewQuestion(ReviewQuestionDto reviewQuestionDto)
        {
            GeneralResponse response = await _repo.UpdateReviewQuestion(reviewQuestionDto);
            return Ok(response);
        }

        [HttpPost("ClientReviewQuestionEdit")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> ClientReviewQuestionEdit(ClientReviewQuestionEditDto clientReviewQuestionEditDto)
        {
            GeneralResponse response = await _repo.ClientReviewQuestionEdit(clientReviewQuestionEditDto);
            return Ok(response);
        }

        /// <summary>
        /// Posts a ReviewParam and returns a paginated result, while ClientReviewPriceCount below
        /// takes no input and returns a plain GeneralResponse.
        /// </summary>
        [HttpPost("GetClientReviewPrice")]
        public async Task<IActionResult> GetClientReviewPrice([FromBody] ReviewParam reviewParam)
        {
            GeneralResponsePagination response = await _repo.ClientReviewPrice(reviewParam);
            return Ok(response);
        }

        [HttpGet("ClientReviewPriceCount")]
        public async Task<IActionResult> ClientReviewPriceCount()
        {
            GeneralResponse response = await _repo.ClientReviewPriceCount();
            return Ok(response);
        }

        /// <summary>
        /// The id segment binds as an int; with [ApiController], a non-numeric value yields a 400
        /// before the business call runs.
        /// </summary>
        [HttpGet("GetClientReviewActionMisMatch/{id}")]
        public async Task<IActionResult> GetClientReviewActionMisMatch(int id)
        {
            GeneralResponse response = await _repo.GetClientReviewActionMisMatch(id);
            return Ok(response);
        }

        [HttpPost("ClientReviewActionMisMatchEdit")]
        public async Task<IActionResult> ClientReviewActionMisMatchEdit(ClientReviewActionMisMatch  clientReviewActionMisMatch)
        {
            GeneralResponse response = await _repo.ClientReviewActionMisMatchEdit(clientReviewActionMisMatch);
            return Ok(response);
        }

        /// <summary>
        /// Binds an OrderParam from the body and delegates to IOrderBL.GetAfterSale, so its paging
        /// and filtering follow the order layer, not the review layer.
        /// </summary>
        [HttpPost("GetAfterSale")]
        public async Task<IActionResult> GetAfterSale([FromBody] Cyvato.Soldaro.Application.Dtos.Order.OrderParam paginationParam)
        {
            GeneralResponsePagination response = await _orderBL.GetAfterSale(paginationParam);
            return Ok(response);
        }


    }


}
