/*
 * Mail shapes passed between the API and MailBusiness. They include an edit and get pair for the
 * generic CRUD path, a single-recipient register with attachments, a multi-recipient shape, and
 * slim shapes for unread lists, marking read and the create result.
 */
using Application.Common.Pagination;
using Core.Common;
using Cyvato.Soldaro.Core.Common;
using Microsoft.AspNetCore.Http;

namespace Integration.Dto.MailApp
{
    public class MailAppPaginationParam : PaginationParam
    {
    }

    public class MailAppGetDto : BaseEntityGetTrace
    {
        public int RecipientId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public DateTime MessageSent { get; set; }
        public bool IsRead { get; set; }
        public DateTime? MessageRead { get; set; }
    }

    public class MailEditDto : IBaseIdNullable
    {
        public int? Id { get; set; }
        public int RecipientId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    /// <summary>
    /// A message to one user; the files are mailed with it and not kept.
    /// </summary>
    public class MailRegisterDto
    {
        public int RecipientId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        /// <summary>
        /// Optional. RegisterOne returns the stored Mail's MessageSent, not this field directly.
        /// </summary>
        public DateTime? MessageSent { get; set; }
        public List<IFormFile> Attachments { get; set; }
    }

    public class MailRegisterMoreDto
    {
        public List<int> RecipientsId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public class MailUnRead
    {
        public int Id { get; set; }
        /// <summary>
        /// Nullable, and filled from the message's CreatorId.
        /// </summary>
        public int? SenderId { get; set; }
        public string Subject { get; set; }
        public DateTime MessageSent { get; set; }
    }

    public class MailMarkReadDto
    {
        /// <summary>
        /// MarkeRead ignores ids here that are not addressed to the current user.
        /// </summary>
        public List<int> MailIds { get; set; }
    }

    /// <summary>
    /// Returned after RegisterOne saves the message. It leaves out the body and attachments.
    /// </summary>
    public class MailToReturnDto
    {
        public int Id { get; set; }
        public int RecipientId { get; set; }
        public string Subject { get; set; }
        public DateTime MessageSent { get; set; }
    }
}
