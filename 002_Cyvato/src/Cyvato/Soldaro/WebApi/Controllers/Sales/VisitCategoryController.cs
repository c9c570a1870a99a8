/*
 * Maps HTTP requests for visit categories onto the visit-category service. Each action makes one
 * awaited service call and returns its result in a 200 OK. Any failure must therefore be carried
 * inside the response object or thrown as an exception. Two register endpoints call the service's
 * Register method, with a list or with a single item, and the argument type picks the overload.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Cyvato.Soldaro.Application.Dtos;
using Cyvato.Soldaro.Application.IBusiness;
using Cyvato.Soldaro.Application.Dtos.Sales;
using Microsoft.Extensions.Localization;
using Cyvato.Soldaro.Application.IBusiness.Sales;

namespace Cyvato.Soldaro.WebApi.Controllers.Sales
{

    [Route("api/[controller]")]
    [ApiController]
    public class VisitCategoryController : ControllerBase
    {
        private readonly IVisitCategoryBL _VisitCategoryService;

        /// <summary>
        /// The service is supplied through dependency injection and stored once, for use by every
        /// action.
        /// </summary>
        public VisitCategoryController(IVisitCategoryBL VisitCategoryService)
        {

            _VisitCategoryService = VisitCategoryService;
        }

        /// <summary>
        /// Binds a list from form fields with indexed names, such as visitCategories[0].SomeField.
        /// </summary>
        [HttpPost("Register")]
        public async Task<IActionResult> Register([FromForm] List<EditVisitCategoryDto> visitCategories)
        {
            var response = await _VisitCategoryService.Register(visitCategories);

            return Ok(response);
        }

        /// <summary>
        /// Passes a single dto, so the compiler picks the single-item Register overload rather than
        /// the list overload above.
        /// </summary>
        [HttpPost("RegisterOne")]
        public async Task<IActionResult> RegisterOne([FromForm] EditVisitCategoryDto VisitCategoriesEditDto)
        {
            var response = await _VisitCategoryService.Register(VisitCategoriesEditDto);

            return Ok(response);
        }



        /// <summary>
        /// If the id segment cannot be parsed as an int, binding fails and the ApiController
        /// attribute answers 400 before this method runs.
        /// </summary>
        [HttpGet("{id}")]

        public async Task<IActionResult> GetById(int id)
        {

            var response = await _VisitCategoryService.GetByIdAsync(id);
            return Ok(response);

        }

        /// <summary>
        /// The route is api/VisitCategory/GetBySevice/{id}, and the id is passed unchanged to the
        /// service.
        /// </summary>
        [HttpGet("GetBySevice/{id}")]

        public async Task<IActionResult> GetBySevice(int id)
        {

            var response = await _VisitCategoryService.GetBySevice(id);
            return Ok(response);

        }

        [HttpGet("GetSeviceCategory")]

        public async Task<IActionResult> GetSeviceCategory()
        {

            var response = await _VisitCategoryService.GetSeviceCategory();
            return Ok(response);

        }

        /// <summary>
        /// DELETE api/VisitCategory/{id} shares its template with GetById, and only the HTTP verb
        /// tells the two apart.
        /// </summary>
        [HttpDelete("{id}")]

        public async Task<IActionResult> SoftDelete(int id)
        {

            var response = await _VisitCategoryService.DeleteSoftById(id);

            return Ok(response);

        }


    }




}
