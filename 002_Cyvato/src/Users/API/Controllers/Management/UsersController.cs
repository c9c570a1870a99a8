/*
 * Exposes user management endpoints over HTTP. Each action forwards its route or body values to
 * the injected IUserBusiness and returns the awaited result in a 200 response. ApiController makes
 * model binding infer the source of complex parameters from the body and reject invalid models
 * with a 400 before any action runs. Authorize requires an authenticated caller on every route,
 * and the controller holds no state beyond the business dependency.
 */
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.CoreIdentity.Dtos;
using Cyvato.Soldaro.Infrastructure.Helper;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Cyvato.Soldaro.CoreIdentity.IBusiness;

namespace Users.API.Controllers.Management
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class UsersController : ControllerBase
    {
        private readonly IUserBusiness _iUserRepository;

        public UsersController(IUserBusiness IUserRepository, IStringLocalizerCustom localizer)
        {
            _iUserRepository = IUserRepository;
        }

        /// <summary>
        /// With ApiController, the complex UserParam is bound from the request body, so POST is
        /// what carries the filter and paging values.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Get(UserParam paginationParam)
        {
            var response = await _iUserRepository.Get(paginationParam);
            return Ok(response);
        }

        [HttpGet("GetDropDown")]
        public async Task<IActionResult> GetDropDown()
        {
            var response = await _iUserRepository.GetDropDown();
            return Ok(response);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetUser(int id)
        {
            var response = await _iUserRepository.GetUser(id);
            return Ok(response);
        }



        /// <summary>
        /// The target user comes from the route id and the PaaswordDto from the body, and both are
        /// forwarded together to ChangePassword.
        /// </summary>
        [HttpPost("changepassword/{id}")]
        public async Task<IActionResult> ChangePassword(int id, PaaswordDto newpassword)
        {
            var response = await _iUserRepository.ChangePassword(id, newpassword);
            return Ok(response);
        } 


        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteById(int id)
        {
            var response = await _iUserRepository.DeleteById(id);
            return Ok(response);
        }

        [HttpPost("Edit/{id}")]
        public async Task<IActionResult> Edit(UserEditDto userEdit)
        {
            var response = await _iUserRepository.Edit(userEdit);
            return Ok(response);
        }

        /// <summary>
        /// The params keyword plays no part in binding: the ids are read from a JSON array in the
        /// body, for example [4, 9], and passed as-is to DeleteRange.
        /// </summary>
        [HttpPost("deleterange")]
        public async Task<IActionResult> DeleteRange([FromBody] params int[] users)
        {
            var response = await _iUserRepository.DeleteRange(users);
            return Ok(response);
        }


        #region User Type
        /// <summary>
        /// This action is synchronous, unlike the others, because GetUserTypeDropDown returns its
        /// result directly rather than as a task.
        /// </summary>
        [HttpGet("UserTypeDropDown")]
        public IActionResult GetUserTypeDropDown()
        {
            var response = _iUserRepository.GetUserTypeDropDown();
            return Ok(response);
        }

        /// <summary>
        /// The body holds a single UserType enum value, bound from JSON, and it selects which users
        /// GetByType returns.
        /// </summary>
        [HttpPost("getByType")]
        public async Task<IActionResult> GetByType([FromBody] Cyvato.Soldaro.Core.Enums.UserType userType)
        {
            var response = await _iUserRepository.GetByType(userType);
            return Ok(response);
        }
        #endregion

        /// <summary>
        /// This GET endpoint and the two that follow take no input and return whatever their
        /// business method reports.
        /// </summary>
        [HttpGet("UserDataOldUpdate")]
        public async Task<IActionResult> UserDataOldUpdate()
        {
            var response = await _iUserRepository.UserDataOldUpdate();
            return Ok(response);
        } 

        [HttpGet("UpdateUserEmployeeCode")]
        public async Task<IActionResult> UpdateUserEmployeeCode()
        {
            var response = await _iUserRepository.UpdateUserEmployeeCode();
            return Ok(response);
        }

        [HttpGet("UpdateEmployeeGroup")]
        public async Task<IActionResult> UpdateEmployeeGroup()
        {
            var response = await _iUserRepository.UpdateEmployeeGroup();
            return Ok(response);
        }

        /// <summary>
        /// Answers with the lookup list that GetUserLookup produces, without any filtering or
        /// paging parameters.
        /// </summary>
        [HttpGet("GetUserLookup")]
        public async Task<IActionResult> GetUserLookup()
        {
            var response = await _iUserRepository.GetUserLookup();
            return Ok(response);
        }


    }
}
