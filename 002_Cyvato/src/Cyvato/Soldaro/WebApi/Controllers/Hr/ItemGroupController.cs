/*
 * Exposes item-group operations over HTTP under api/ItemGroup. Each action hands its route or body
 * values to the injected IItemGroupBL and returns whatever that call yields inside a 200 OK. No
 * action inspects the service result, so success or failure has to be read from the response body,
 * not the status code. Reads use GET {id}, GET GetDropDown and a POST to the base route, and
 * writes use POST Register, POST Edit/{id} and DELETE SoftDelete/{id}.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Hr
{
    /// <summary>
    /// [controller] becomes ItemGroup, the class name without its Controller suffix. With
    /// [ApiController], an invalid model state gets an automatic 400 before any action runs.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class ItemGroupController : ControllerBase
    {
        #region Properties

        private readonly IItemGroupBL _ItemGroupService;

        #endregion Properties

        #region Construct

        public ItemGroupController(IItemGroupBL ItemGroupService)
        {
            _ItemGroupService = ItemGroupService;
        }

        #endregion Construct

        #region Create

        [HttpPost("Register")]
        public IActionResult Register([FromBody] EditItemGroupDto ItemGroupEditDto)
        {
            // The service's synchronous RegisterNoAsync is called without awaiting, and its result
            // goes into the response unchanged.
            var response = _ItemGroupService.RegisterNoAsync(ItemGroupEditDto);
            return Ok(response);
        }

        #endregion Create

        #region Read

        /// <summary>
        /// The literal GetDropDown route outranks this {id} template. A non-numeric id fails to
        /// bind to int and draws a 400 from [ApiController].
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse response = await _ItemGroupService.GetByIdAsync(id);
            return Ok(response);
        }

        /// <summary>
        /// The paging parameter has no source attribute, so [ApiController] binds this complex type
        /// from the JSON body, which is why the list query is a POST.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAll(ItemGroupParam paginationParam)
        {
            GeneralResponsePagination response = await _ItemGroupService.Get(paginationParam);
            return Ok(response);
        }

        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetItemGroupsByDepartment()
        {
            GeneralResponse response = await _ItemGroupService.ItemGroupList();
            return Ok(response);
        }

        #endregion Read

        #region Update

        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(int id, [FromBody] EditItemGroupDto ItemGroupEditDto)
        {
            GeneralResponse response = await _ItemGroupService.Edit(id, ItemGroupEditDto);
            return Ok(response);
        }

        #endregion Update

        #region Delete

        [HttpDelete("SoftDelete/{id}")]
        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse response = await _ItemGroupService.DeleteSoftById(id);
            return Ok(response);
        }

        #endregion Delete
    }
}
