/*
 * Internal mail between users, built on the generic CRUD base. The list filter keeps only rows the
 * current user sent or received. Unread mail is paged or counted per recipient, and marking read
 * touches only the caller's own unread messages. Registering saves the row first, then e-mails the
 * recipient. The user id comes from the injected current user in every method except
 * GetUnreadMailForUser, which takes it as an argument.
 */
using System.Text.Json;
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Integration.Dto.MailApp;
using Integration.IBusiness.MailApp;
using Integration.Interfaces.Common;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace Integration.Business.MailApp
{
    /// <summary>
    /// Internal mail: a user sees the mail sent to or by them, and each new message is also
    /// e-mailed to its recipient.
    /// </summary>
    public class MailBusiness : EntitiesBusinessCommon<Mail, MailAppGetDto, MailEditDto, MailAppPaginationParam>, IMailBusiness
    {
        private readonly ISendMailService _sendMail;
        /// <summary>
        /// Used only to look up the recipient's e-mail address for a new message.
        /// </summary>
        private readonly IRepositoryApp<TbUser> _userRepo;

        public MailBusiness(IRepositoryApp<Mail> Repo, IMapper mapper, ICurrentUser accssor, ILogCustom logger, IStringLocalizerCustom localizer,
                            IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService, ISendMailService sendMail, IRepositoryApp<TbUser> userRepo)
            : base(Repo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _sendMail = sendMail;
            _userRepo = userRepo;
        }

        public override void Filter(ref IQueryable<Mail> entities, MailAppPaginationParam paginationParam)
        {
            var userId = _iCurrentUser.Id;
            // Replaces the query the base class pages over. A message appears for both its sender
            // (CreatorId) and its recipient.
            entities = entities.Where(m => m.RecipientId == userId || m.CreatorId == userId);
        }

        /// <summary>
        /// The current user's unread mail, newest first, one page of it; the paging totals go in
        /// the Pagination response header.
        /// </summary>
        public async Task<IEnumerable<MailUnRead>> GetMailUnread(HttpResponse Response, MailAppPaginationParam paginationParam)
        {
            var userId = _iCurrentUser.Id;
            // Deleted and read rows are excluded, so a message leaves this list once MarkeRead has
            // run on it.
            var query = _repo.GetAll(m => !m.IsDeleted && !m.IsRead && m.RecipientId == userId)
                .OrderByDescending(m => m.MessageSent)
                .Select(m => new MailUnRead { Id = m.Id, SenderId = m.CreatorId, Subject = m.Subject, MessageSent = m.MessageSent });
            var page = await PagedList<MailUnRead>.CreateAsync(query, paginationParam.PageNumber, paginationParam.PageSize);
            // The body carries only the page items, so the paging totals travel in this header.
            Response.Headers["Pagination"] = JsonSerializer.Serialize(new { page.CurrentPage, page.PageSize, page.TotalItems, page.TotalPages });
            return page;
        }

        public async Task<double> GetUnreadMailForUser(int userId)
        {
            // Counts for whatever user id is passed, not just the current user, and the count is
            // returned as a double.
            return await _repo.GetAll(m => !m.IsDeleted && !m.IsRead && m.RecipientId == userId).CountAsync();
        }

        public async Task MarkeRead(MailMarkReadDto MailMarkReadDto)
        {
            var userId = _iCurrentUser.Id;
            // Ids of mail addressed to someone else, or already read, are silently skipped. An
            // empty id list makes the update and save act on nothing.
            var mails = await _repo.GetAll(m => MailMarkReadDto.MailIds.Contains(m.Id) && m.RecipientId == userId && !m.IsRead).ToListAsync();
            foreach (var mail in mails)
            {
                mail.IsRead = true;
                // Each message takes its read time from the clock service, one call per message.
                mail.MessageRead = _iClockService.Now;
            }
            _repo.UpdateRange(mails);
            await _repo.SaveAllAsync();
        }

        public async Task<MailToReturnDto> RegisterOne(MailRegisterDto MailRegisterDto)
        {
            var mail = _mapper.Map<Mail>(MailRegisterDto);
            // The mail is passed by ref, so LogRowRegister can change the instance before it is
            // added.
            LogRowRegister(ref mail);
            _repo.Add(mail);
            // The row is saved before the e-mail goes out, so the message stays stored even if
            // sending fails.
            await _repo.SaveAllAsync();

            var recipient = await _userRepo.GetByIdAsync(mail.RecipientId);
            // When the recipient can't be found or has no address, no e-mail is sent, but the
            // message is still stored and returned.
            if (!string.IsNullOrEmpty(recipient?.Email))
                await _sendMail.SendEmailAsync(recipient.Email, mail.Subject, mail.Body, MailRegisterDto.Attachments);

            return new MailToReturnDto { Id = mail.Id, RecipientId = mail.RecipientId, Subject = mail.Subject, MessageSent = mail.MessageSent };
        }
    }
}
