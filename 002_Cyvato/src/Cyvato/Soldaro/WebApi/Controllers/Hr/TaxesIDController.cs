/*
 * Handles tax-ID records under api/TaxesID, passing route ids and body DTOs to the injected
 * ITaxesIDBL and returning each result in a 200 OK. Unlike the other create endpoints in these
 * controllers, Register awaits an asynchronous service call. The list query is a POST so that its
 * TaxesIDParam can travel in the body, and the dropdown takes no arguments.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr
{
    [Route("api/[controller]")]
    [ApiController]
    public class TaxesIDController : ControllerBase
    {
        #region Properties

        private readonly ITaxesIDBL _taxesIDService;

        #endregion Properties

        #region Construct

        public TaxesIDController(ITaxesIDBL TaxesIDService)
        {
            _taxesIDService = TaxesIDService;
        }

        #endregion Construct

        #region Create

        /// <summary>
        /// A rejection of the DTO by the service comes back inside the GeneralResponse with status
        /// 200. Only binding or validation failures caught by [ApiController] yield a 400.
        /// </summary>
        [HttpPost("Register")]
        public async Task<IActionResult> Register([FromBody] EditTaxesIDDto TaxesIDEditDto)
        {
            GeneralResponse response = await _taxesIDService.Register(TaxesIDEditDto);
            return Ok(response);
        }

        #endregion Create

        #region Read

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _taxesIDService.GetByIdAsync(id);
            return Ok(response);
        }

        [HttpPost]
        public async Task<IActionResult> GetAll(TaxesIDParam paginationParam)
        {
            GeneralResponsePagination response = await _taxesIDService.Get(paginationParam);
            return Ok(response);
        }

        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetTaxesIDsByDepartment()
        {
            GeneralResponse response = await _taxesIDService.TaxesIDs();
            return Ok(response);
        }

        #endregion Read

        #region Update

        /// <summary>
        /// Edits are POSTed, with the target id in the path and the new values in the body; the
        /// service decides what is written.
        /// </summary>
        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EditTaxesIDDto TaxesIDEditDto)
        {
            GeneralResponse response = await _taxesIDService.Edit(id, TaxesIDEditDto);
            return Ok(response);
        }

        #endregion Update

        #region Delete

        /// <summary>
        /// For example, DELETE api/TaxesID/SoftDelete/5 passes 5 to DeleteSoftById.
        /// </summary>
        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response = await _taxesIDService.DeleteSoftById(id);
            return Ok(response);
        }

        #endregion Delete
    }
}
