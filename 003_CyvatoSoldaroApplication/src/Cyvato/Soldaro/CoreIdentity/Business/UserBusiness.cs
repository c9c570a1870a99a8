/*
 * Manages stored users. Lists are filtered and paged, drop-downs are built, and single users are
 * read. Edits and password changes go through ASP.NET Core Identity's UserManager so its
 * validators run, while soft deletion flips a flag through the repository. Maintenance routines
 * repair user rows for Identity, link users to employees and copy user types onto employees; these
 * set fields on tracked rows and save once. Every answer is wrapped by the general response
 * service with texts from the localizer.
 */
using Application.IBusiness.Common;
using AutoMapper;
using Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.CoreIdentity.Dtos;
using Cyvato.Soldaro.CoreIdentity.IBusiness;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.CoreIdentity.Business
{
    /// <summary>
    /// Users are made by the company's sign-in service; here they are listed, edited and deleted
    /// softly (IsDeleted), since other tables keep pointing at them.
    /// </summary>
    public class UserBusiness : IUserBusiness
    {
        /// <summary>
        /// Used where Identity must act: lookups by id, password resets and updates.
        /// </summary>
        private readonly UserManager<TbUser> _userManager;
        /// <summary>
        /// Used for queries and for bulk field changes written with SaveAllAsync, outside
        /// Identity's checks.
        /// </summary>
        private readonly IRepositoryApp<TbUser> _userRepo;
        private readonly IRepositoryApp<TbEmployee> _employeeRepo;
        private readonly IMapper _mapper;
        private readonly IStringLocalizerCustom _localizer;
        private readonly IGeneralResponseMessageService _iGeneralResponseMessageService;

        public UserBusiness(UserManager<TbUser> userManager, IRepositoryApp<TbUser> userRepo,
            IRepositoryApp<TbEmployee> employeeRepo, IMapper mapper, IStringLocalizerCustom localizer,
            IGeneralResponseMessageService iGeneralResponseMessageService)
        {
            _userManager = userManager;
            _userRepo = userRepo;
            _employeeRepo = employeeRepo;
            _mapper = mapper;
            _localizer = localizer;
            _iGeneralResponseMessageService = iGeneralResponseMessageService;
        }

        public async Task<GeneralResponsePagination> Get(UserParam paginationParam)
        {
            // Filters stack on one query, so filters given together must all match; deleted users
            // are never listed.
            var users = _userRepo.GetAll(u => !u.IsDeleted);
            // Name searches inside both the display name and the user name, so a match in either
            // field keeps the user.
            if (!string.IsNullOrWhiteSpace(paginationParam.Name))
                users = users.Where(u => u.Name.Contains(paginationParam.Name) || u.UserName.Contains(paginationParam.Name));
            if (paginationParam.UserType.HasValue)
                users = users.Where(u => u.UserType == paginationParam.UserType.Value);
            if (paginationParam.EmployeeCode.HasValue)
                users = users.Where(u => u.EmployeeCode == paginationParam.EmployeeCode.Value);
            if (paginationParam.IsActive.HasValue)
                users = users.Where(u => u.IsActive == paginationParam.IsActive.Value);

            // ProjectTo turns the mapping into the SELECT itself, so EmployeeName comes from the
            // joined employee in the same query. Ordering by Id gives each page the same rows on
            // every request.
            var page = await PagedList<UserDto>.CreateAsync(_mapper.ProjectTo<UserDto>(users.OrderBy(u => u.Id)),
                paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(page, page.TotalItems, "DataFound");
        }

        public async Task<GeneralResponse> GetDropDown()
        {
            // Only active, not deleted users are offered, reduced to id and name.
            var users = await _userRepo.GetAll(u => !u.IsDeleted && u.IsActive)
                .Select(u => new BaseListDto { Id = u.Id, Name = u.Name }).ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(users);
        }

        public async Task<GeneralResponse> GetUser(int id)
        {
            // AsNoTracking since the user is only read; an unknown id and a deleted user both give
            // the userNotFound error with status 400.
            var user = await _mapper.ProjectTo<UserDto>(_userRepo.GetAll(u => u.Id == id && !u.IsDeleted).AsNoTracking())
                .FirstOrDefaultAsync();
            if (user == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["userNotFound"], 400);
            return _iGeneralResponseMessageService.SuccessMessage(user);
        }

        public async Task<GeneralResponse> ChangePassword(int id, PaaswordDto newpassword)
        {
            // FindByIdAsync does not know the soft-delete flag, hence the IsDeleted check after
            // it.
            var user = await _userManager.FindByIdAsync(id.ToString());
            if (user == null || user.IsDeleted)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["userNotFound"], 400);

            // A reset token lets the new password be checked before the old one is replaced.
            var token = await _userManager.GeneratePasswordResetTokenAsync(user);
            // No current password is asked for; a rejected password comes back as the joined
            // Identity error descriptions.
            var result = await _userManager.ResetPasswordAsync(user, token, newpassword.Password);
            return Result(result);
        }

        public async Task<GeneralResponse> Edit(UserEditDto userEdit)
        {
            var user = await _userManager.FindByIdAsync(userEdit.Id.ToString());
            // A deleted user cannot be edited, even though UserManager still finds it.
            if (user == null || user.IsDeleted)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["userNotFound"], 400);

            // The mapping writes the form's fields onto the tracked user; fields not in
            // UserEditDto, such as the stamps, keep their stored values.
            _mapper.Map(userEdit, user);
            // UpdateAsync also renews the normalised user name and e-mail Identity looks users up by.
            return Result(await _userManager.UpdateAsync(user));
        }

        /// <summary>
        /// A single delete reuses the bulk path, so a missing or already deleted id gives
        /// userNotFound.
        /// </summary>
        public Task<GeneralResponse> DeleteById(int id) => DeleteRange(new[] { id });

        public async Task<GeneralResponse> DeleteRange(int[] users)
        {
            // Unknown or already deleted ids are skipped. The error comes only when none matches:
            // with ids [3, 99] and only 3 present, user 3 is deleted and the call succeeds.
            var entities = await _userRepo.GetAllAsync(u => users.Contains(u.Id) && !u.IsDeleted);
            if (entities.Count == 0)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["userNotFound"], 400);

            // Rows are flagged, not removed, and all flags are written in one save.
            entities.ForEach(u => u.IsDeleted = true);
            await _userRepo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(null, _localizer["successdelete"]);
        }

        /// <summary>
        /// Built from the UserType enum, one entry per defined value with its numeric id and member
        /// name.
        /// </summary>
        public GeneralResponse GetUserTypeDropDown() => _iGeneralResponseMessageService.SuccessMessage(UserTypes());

        public async Task<GeneralResponse> GetByType(UserType userType)
        {
            // The enum is compared as its int value, the form UserType is stored in on the user.
            var users = await _userRepo.GetAll(u => !u.IsDeleted && u.UserType == (int)userType)
                .Select(u => new BaseListDto { Id = u.Id, Name = u.Name }).ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(users);
        }

        /// <summary>
        /// Users carried over from the old system lack the normalised names and the stamps Identity
        /// finds and checks users by; this fills them in.
        /// </summary>
        public async Task<GeneralResponse> UserDataOldUpdate()
        {
            // Picks users missing any of the three values, deleted users included.
            var users = await _userRepo.GetAllAsync(u => u.NormalizedUserName == null || u.SecurityStamp == null || u.ConcurrencyStamp == null);
            foreach (var user in users)
            {
                // The normalisers are UserManager's own, so the stored values match what Identity
                // searches by.
                user.NormalizedUserName = _userManager.NormalizeName(user.UserName);
                user.NormalizedEmail = _userManager.NormalizeEmail(user.Email);
                // ??= keeps a stamp already present, so a user missing only one stamp gets just
                // that one.
                user.SecurityStamp ??= Guid.NewGuid().ToString("N").ToUpperInvariant();
                user.ConcurrencyStamp ??= Guid.NewGuid().ToString();
            }
            await _userRepo.SaveAllAsync();
            // The response carries the number of users picked for repair.
            return _iGeneralResponseMessageService.SuccessMessage(users.Count, _localizer["UpdatedSuccessfully"]);
        }

        /// <summary>
        /// Links each user without an employee to the employee with the same e-mail, else the same
        /// name.
        /// </summary>
        public async Task<GeneralResponse> UpdateUserEmployeeCode()
        {
            // Only users with no employee code are considered, so existing links are never
            // changed.
            var users = await _userRepo.GetAllAsync(u => u.EmployeeCode == null && !u.IsDeleted);
            // Employees are loaded once and matched in memory, not queried per user.
            var employees = await _employeeRepo.GetAll(e => !e.IsDeleted)
                .Select(e => new { e.EmployeeCode, e.EmployeeName, e.Email }).ToListAsync();
            var linked = 0;
            foreach (var user in users)
            {
                // An e-mail match, ignoring case, wins over a name match. A name must match
                // exactly, and blank e-mails or names never match. If two employees share an
                // e-mail, the first in the loaded list is taken.
                var employee = employees.FirstOrDefault(e => !string.IsNullOrEmpty(e.Email) && string.Equals(e.Email, user.Email, StringComparison.OrdinalIgnoreCase))
                               ?? employees.FirstOrDefault(e => !string.IsNullOrEmpty(e.EmployeeName) && e.EmployeeName == user.Name);
                // An unmatched user keeps no employee code and is not counted.
                if (employee == null)
                    continue;
                user.EmployeeCode = employee.EmployeeCode;
                linked++;
            }
            await _userRepo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(linked, _localizer["UpdatedSuccessfully"]);
        }

        /// <summary>
        /// Copies each user's type to the group of its employee, which the employee lists go by.
        /// </summary>
        public async Task<GeneralResponse> UpdateEmployeeGroup()
        {
            // Users with no employee or a type of 0 or less are left out.
            var types = await _userRepo.GetAll(u => u.EmployeeCode != null && u.UserType > 0 && !u.IsDeleted)
                .Select(u => new { EmployeeCode = u.EmployeeCode.Value, u.UserType }).ToListAsync();
            var codes = types.Select(t => t.EmployeeCode).Distinct().ToList();
            var employees = await _employeeRepo.GetAllAsync(e => codes.Contains(e.EmployeeCode));
            foreach (var employee in employees)
                employee.EmployeeGroup = (UserType)types.First(t => t.EmployeeCode == employee.EmployeeCode).UserType;
            await _employeeRepo.SaveAllAsync();
            // The response carries the number of employees updated.
            return _iGeneralResponseMessageService.SuccessMessage(employees.Count, _localizer["UpdatedSuccessfully"]);
        }

        /// <summary>
        /// What the user form offers in one response: the user types and the employees to link.
        /// </summary>
        public async Task<GeneralResponse> GetUserLookup()
        {
            var types = UserTypes();
            // Only active, not deleted employees are offered for linking.
            var employees = await _employeeRepo.GetAll(e => !e.IsDeleted && e.IsActive)
                .Select(e => new { id = e.EmployeeCode, name = e.EmployeeName }).ToListAsync();
            return _iGeneralResponseMessageService.SuccessMessage(new { types, employees });
        }

        /// <summary>
        /// Enum.GetValues lists the members in order of their numeric values.
        /// </summary>
        private static List<EnumValueDto> UserTypes()
            => Enum.GetValues<UserType>().Select(t => new EnumValueDto { Id = (int)t, Name = t.ToString() }).ToList();

        /// <summary>
        /// A success carries no data and the successedit text; a failure joins the Identity error
        /// descriptions with spaces into one message.
        /// </summary>
        private GeneralResponse Result(IdentityResult result)
            => result.Succeeded
                ? _iGeneralResponseMessageService.SuccessMessage(null, _localizer["successedit"])
                : _iGeneralResponseMessageService.ErrorMessage(string.Join(" ", result.Errors.Select(e => e.Description)));
    }
}
