/*
 * Exposes price list masters and their detail items under api/PriceList by forwarding each
 * action's input to the injected IPriceListMasterBL and returning the awaited result in a 200
 * response. Register, Edit and EditPriceListItem read JSON bodies. The list endpoint is a POST to
 * the bare route, so its parameters also come from the body. Besides the master create, read, edit
 * and soft-delete routes, two id-based GET routes and a batch item edit act on price list units
 * and detail rows.
 */
using Cyvato.Soldaro.Application.Dtos.Finance;
using Cyvato.Soldaro.Application.IBusiness.Finance;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr
{
    [Route("api/[controller]")]
    [ApiController]
    public class PriceListController : ControllerBase
    {
        private readonly IPriceListMasterBL _PriceListMasterBL;

        public PriceListController(IPriceListMasterBL PriceListMasterBL)
        {
            _PriceListMasterBL = PriceListMasterBL;
        }

        [HttpPost("Register")]
        public async Task<IActionResult> Register([FromBody]PriceListMasterEditDto PriceListMasterEditDto)
        {
            var result = await _PriceListMasterBL.Register(PriceListMasterEditDto);
            return Ok(result);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var result = await _PriceListMasterBL.GetByIdAsync(id);
            return Ok(result);
        }

        [HttpPost]
        public async Task<IActionResult> GetAll(PriceListMasterParam paginationParam)
        {
            var result = await _PriceListMasterBL.Get(paginationParam);
            return Ok(result);
        }

        /// <summary>
        /// Edit uses POST rather than PUT, so callers send POST api/PriceList/Edit/5 with the JSON
        /// body.
        /// </summary>
        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody]PriceListMasterEditDto PriceListMasterEditDto)
        {
            var result = await _PriceListMasterBL.Edit(id, PriceListMasterEditDto);
            return Ok(result);
        }

        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            var result = await _PriceListMasterBL.DeleteSoftById(id);
            return Ok(result);
        }
        /// <summary>
        /// Reached with a GET such as api/PriceList/UpdatePriceListItemUnit/5, and the id goes to
        /// the business layer unchanged.
        /// </summary>
        [HttpGet("UpdatePriceListItemUnit/{id}")]
        public async Task<IActionResult> UpdatePriceListItemUnit(int id)
        {
            var result = await _PriceListMasterBL.UpdatePriceListItemUnit(id);
            return Ok(result);
        }
        [HttpGet("GetPriceListWithUnits/{id}")]
        public async Task<IActionResult> GetPriceListWithUnits(int id)
        {
            var result = await _PriceListMasterBL.GetPriceListWithUnits(id);
            return Ok(result);
        }

        /// <summary>
        /// The body is a JSON array of detail DTOs, bound as one list and passed in a single call,
        /// so the business layer handles the whole batch at once.
        /// </summary>
        [HttpPost("EditPriceListItem")]
        public async Task<IActionResult> EditPriceListItem(List<PriceListDetailEditDto> paginationParam)
        {
            var result = await _PriceListMasterBL.EditPriceListItem(paginationParam);
            return Ok(result);
        }
    }
}
