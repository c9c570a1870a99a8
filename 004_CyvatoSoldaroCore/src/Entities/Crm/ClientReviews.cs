/*
 * Models client reviews in the crm schema: a ClientReview belongs to one client and optionally one
 * order, and groups answers to review questions. Each answer can carry a start and an end status
 * taken from ClientReviewFinalResult and an action from ClientReviewActionDoing. Each answer also
 * keeps a list of ClientReviewTrack rows, and each of those rows points at a result and optionally
 * an action. All five classes inherit the BaseEntity audit and soft-delete fields.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Dtos.message;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Crm
{
    [Table("ClientReviews", Schema = "crm")]
    public class ClientReview : BaseEntity
    {
        /// <summary>
        /// Starts the answer collection as an empty HashSet, so code can add answers to a new
        /// review without a null check.
        /// </summary>
        public ClientReview()
        {
            ClientReviewAnswers = new HashSet<ClientReviewAnswer>();
        }

        /// <summary>
        /// OrderId is nullable, so a review can exist for a client with no order; ClientId is
        /// required.
        /// </summary>
        public int? OrderId { get; set; }
        public TbOrder Order { get; set; }
        public int ClientId { get; set; }
        public TbAgent Client { get; set; }
        /// <summary>
        /// سعر العميل
        /// </summary>
        public decimal? ClientPrice { get; set; }
        /// <summary>
        /// سعر الأمر
        /// </summary>
        public decimal? OrderPrice { get; set; }
        /// <summary>
        /// إجابات المعاينة
        /// </summary>
        public virtual ICollection<ClientReviewAnswer> ClientReviewAnswers { get; set; }
        /// <summary>
        /// الملاحظات العامة
        /// </summary>
        public string? Notes { get; set; }

        /// <summary>
        /// ملاحظة عدم التطابق مع الطلبية
        /// </summary>
        public string? ActionMismatch { get; set; }

        public bool IsReview { get; set; }
        /// <summary>
        /// من قام باجراء التطابق
        /// </summary>
        public int? ActionMismatchUserId { get; set; }
        /// <summary>
        /// This user link is separate from the Creator and LastModifier links inherited from
        /// BaseEntity.
        /// </summary>
        public TbUser ActionMismatchUser { get; set; }
    }

    [Table(nameof(ClientReviewActionDoing), Schema = "crm")]
    public class ClientReviewActionDoing : BaseEntity
    {
        public string NameAr { get; set; }
        public string? NameEn { get; set; }
        public bool IsActive { get; set; }
    }

    [Table("ClientReviewAnswers", Schema = "crm")]
    public class ClientReviewAnswer : BaseEntity
    {
        /// <summary>
        /// Same pattern as ClientReview: tracks start as an empty set, ready for adds before
        /// saving.
        /// </summary>
        public ClientReviewAnswer()
        {
            ClientReviewTracks = new HashSet<ClientReviewTrack>();
        }

        /// <summary>
        /// تابع للسؤال المعاينة
        /// </summary>
        public int ReviewQuestionId { get; set; }
        /// <summary>
        /// كود الكشف للمعاينة
        /// </summary>
        public int ClientReviewId { get; set; }
        /// <summary>
        /// الجواب
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// ملاحظة للجواب
        /// </summary>
        public string? Note { get; set; }
        /// <summary>
        /// سؤال المعاينة
        /// </summary>
        public ReviewQuestion ReviewQuestion { get; set; }
        /// <summary>
        /// كشف المعاينة
        /// </summary>
        public ClientReview ClientReview { get; set; }

        /// <summary>
        /// Start and end statuses are both optional references to the same result table, and each
        /// one is paired by name with its own Id property.
        /// </summary>
        public int? StartStatusId { get; set; }
        public virtual ClientReviewFinalResult? StartStatus { get; set; }
        public int? EndStatusId { get; set; }
        public virtual ClientReviewFinalResult? EndStatus { get; set; }
        /// <summary>
        /// Tracks form a one-to-many list under this answer, and each track's ClientReviewAnswerId
        /// is required.
        /// </summary>
        public virtual ICollection<ClientReviewTrack> ClientReviewTracks { get; set; }
        public ClientReviewActionDoing ClientReviewActionDoing { get; set; }
        public int? ClientReviewActionDoingId { get; set; }
    }

    /// <summary>
    /// Each result covers an integer score band between ScoreFrom and ScoreTo, with an optional
    /// display colour and notes.
    /// </summary>
    [Table(nameof(ClientReviewFinalResult), Schema = "crm")]
    public class ClientReviewFinalResult : BaseEntity
    {
        public string NameAr { get; set; }
        public string? NameEn { get; set; }
        public string? Note { get; set; }
        public bool IsActive { get; set; }
        public int ScoreFrom { get; set; }
        public int ScoreTo { get; set; }
        public string? Color { get; set; }
    }

    /// <summary>
    /// One tracked step for an answer: the answer and the result are required foreign keys, while
    /// the action and notes are optional.
    /// </summary>
    [Table(nameof(ClientReviewTrack), Schema = "crm")]
    public class ClientReviewTrack : BaseEntity
    {

        public ClientReviewAnswer ClientReviewAnswer { get; set; }
        public int ClientReviewAnswerId { get; set; }

        public ClientReviewActionDoing? ClientReviewActionDoing { get; set; }
        public int? ClientReviewActionDoingId { get; set; }

        public ClientReviewFinalResult ClientReviewFinalResult { get; set; }
        public int ClientReviewFinalResultId { get; set; }

        public string? Notes { get; set; }

    }
}
