/*
 * Contract for stored mail. On top of generic paging and CRUD, it lists unread mail using paging
 * parameters and the HTTP response, counts one user's unread mail as a double, marks mail read and
 * registers a single mail.
 */
using Cyvato.Soldaro.Core.Entities;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Infrastructure.Migrations;
using Integration.Dto.MailApp;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Integration.IBusiness.MailApp;

public interface IMailBusiness : Cyvato.Soldaro.Core.IBusiness.Common.IEntitiesBusinessCommon<Mail, MailAppGetDto, MailEditDto, MailAppPaginationParam>
{
	/// <summary>
	/// The HttpResponse is passed in so an implementation can write to the outgoing response.
	/// </summary>
	Task<IEnumerable<MailUnRead>> GetMailUnread(Microsoft.AspNetCore.Http.HttpResponse Response, MailAppPaginationParam paginationParam);
	Task<double> GetUnreadMailForUser(int userId);
	Task MarkeRead(MailMarkReadDto MailMarkReadDto);
	Task<MailToReturnDto> RegisterOne(MailRegisterDto MailRegisterDto);
}
