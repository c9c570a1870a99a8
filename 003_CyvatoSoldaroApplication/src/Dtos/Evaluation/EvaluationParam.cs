using Application.Common.Pagination;

namespace Cyvato.Soldaro.Application.Dtos.Evaluation
{
    /// <summary>
    /// Paged filter for evaluations by code, place, visit or creation dates, and agent details.
    /// </summary>
    public class EvaluationParam : PaginationParam
    {
        public int? EvaluationCode { get; set; }
        public int? DistrictCode { get; set; }
        public int? CityCode { get; set; }
        public DateTime? VisitDate { get; set; }
        public DateTime? CreatedDateFrom { get; set; }
        public DateTime? CreatedDateTo { get; set; }
        public string? AgentName { get; set; }
        public string? Mobile { get; set; }
        public string? Email { get; set; }
        public string? CreationUser { get; set; }
        public string? CityName { get; set; }
        public string? DistrictName { get; set; }
        /// <summary>
        /// The four Is flags are plain bool, so an omitted one binds as false; unlike a nullable,
        /// none can express no preference.
        /// </summary>
        public bool IsEvaluationPrice { get; set; }
        public bool IsEvaluationAssign { get; set; }
        public bool IsEvaluationFinish { get; set; }
        public bool IsEvaluationCancele { get; set; }
    }
}
