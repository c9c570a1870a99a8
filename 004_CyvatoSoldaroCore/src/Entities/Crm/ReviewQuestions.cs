using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Dtos.message;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Crm
{
    /// <summary>
    /// A question's possible answers are ReviewAnswer rows, each with its own nullable Point and
    /// Sort.
    /// </summary>
    [Table("ReviewQuestions", Schema = "crm")]
    public class ReviewQuestion : BaseEntity
    {
        /// <summary>
        /// The constructor fills ReviewAnswers with an empty set. The property is still nullable
        /// and can be set to null later, so readers should check for null.
        /// </summary>
        public ReviewQuestion()
        {
            ReviewAnswers = new HashSet<ReviewAnswer>();
        }


        /// <summary>
        /// عنوان السؤال عربي
        /// </summary>
        public string NameAr { get; set; }
        /// <summary>
        /// عنوان السؤال انجليزي
        /// </summary>
        public string NameEn { get; set; }
        /// <summary>
        /// حالة السؤال مفعل غير مفعل
        /// </summary>
        public bool IsActive { get; set; }
        /// <summary>
        /// إرسال الى العميل
        /// </summary>
        public bool IsSendClient { get; set; }
        /// <summary>
        /// يظهر في الموبايل
        /// </summary>
        public bool IsSeeMobileApp { get; set; }

        /// <summary>
        /// ترتيب السؤال
        /// </summary>
        public int Sort { get; set; }

        /// <summary>
        /// كود السؤال
        /// </summary>
        public int? Code { get; set; }
        /// <summary>
        /// بنود السؤال
        /// </summary>
        public string? Items { get; set; }
        /// <summary>
        /// قيم البنود
        /// </summary>

        public string? Score { get; set; }
        /// <summary>
        /// النقاط الخام للسؤال
        /// </summary>
        public int Point { get; set; }
        /// <summary>
        /// نوع السؤال
        /// نصي أو رقمي
        /// </summary>
        public AnswerType AnswerType { get; set; }
        /// <summary>
        /// إجباري
        /// </summary>
        public bool IsRequired { get; set; }


        /// <summary>
        /// Declared nullable even though the constructor always assigns it.
        /// </summary>
        public ICollection<ReviewAnswer>? ReviewAnswers { get; set; }
    }

    /// <summary>
    /// Point and Sort are nullable here, so totals and ordering must decide how to treat a missing
    /// value.
    /// </summary>
    [Table("ReviewAnswers", Schema = "crm")]
    public class ReviewAnswer : BaseEntity
    {
        /// <summary>
        /// Required key; every answer belongs to exactly one question.
        /// </summary>
        public int ReviewQuestionId { get; set; }
        public ReviewQuestion ReviewQuestion { get; set; }
        /// <summary>
        /// عنوان الجواب عربي
        /// </summary>
        public string NameAr { get; set; }
        /// <summary>
        /// عنوان الجواب إنكليزي
        /// </summary>
        public string? NameEn { get; set; }
        /// <summary>
        /// نقاط الجواب
        /// </summary>
        public int? Point { get; set; }
        /// <summary>
        /// الترتيب
        /// </summary>
        public int? Sort { get; set; }
    }
}
