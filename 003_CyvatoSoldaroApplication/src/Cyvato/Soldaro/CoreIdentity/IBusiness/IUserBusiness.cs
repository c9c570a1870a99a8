/*
 * Sets out the user business's contract: listing, reading, editing, password change and soft
 * deletion of users, plus look-up lists for forms. It also has routines that repair stored users
 * and their links to employees. Every call answers with a GeneralResponse or its paginated form.
 */
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.CoreIdentity.Dtos;

namespace Cyvato.Soldaro.CoreIdentity.IBusiness
{
    /// <summary>
    /// The users the company's sign-in service made: listing, editing and soft deletion.
    /// </summary>
    public interface IUserBusiness
    {
        Task<GeneralResponsePagination> Get(UserParam paginationParam);
        Task<GeneralResponse> GetDropDown();
        Task<GeneralResponse> GetUser(int id);
        Task<GeneralResponse> ChangePassword(int id, PaaswordDto newpassword);
        Task<GeneralResponse> DeleteById(int id);
        Task<GeneralResponse> Edit(UserEditDto userEdit);
        Task<GeneralResponse> DeleteRange(int[] users);
        GeneralResponse GetUserTypeDropDown();
        Task<GeneralResponse> GetByType(UserType userType);
        Task<GeneralResponse> UserDataOldUpdate();
        Task<GeneralResponse> UpdateUserEmployeeCode();
        Task<GeneralResponse> UpdateEmployeeGroup();
        Task<GeneralResponse> GetUserLookup();
    }
}
