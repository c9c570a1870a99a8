/*
 * Read shape of an evaluation with agent, location, team and cancellation details and its list of
 * service lines.
 */
namespace Cyvato.Soldaro.Application.Dtos.Evaluation
{
    public class EvaluationDto
    {
        public int EvaluationCode { get; set; }
        public int? PendingCode { get; set; }
        public int AgentCode { get; set; }
        public DateTime? VisitDate { get; set; }
        public int CityCode { get; set; }
        public string? CityName { get; set; }
        public string AgentName { get; set; }
        public string? Mobile { get; set; }
        public int? DistrictCode { get; set; }
        public string? DistrictName { get; set; }
        /// <summary>
        /// The four flags IsUrgent, IsAssign, IsCancel and IsFinish are each set to false
        /// explicitly, the same as the bool default.
        /// </summary>
        public bool IsUrgent { get; set; } = false;
        public bool IsAssign { get; set; } = false;
        public bool IsCancel { get; set; } = false;
        public int? TeamCode { get; set; }
        public string? TeamName { get; set; }
        public string? Notes { get; set; }
        /// <summary>
        /// CreatedDate is a non-nullable DateTime, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public string? CreatedBy { get; set; } = null!;
        public string? CreatedName { get; set; }
        public int? CancelReasonCode { get; set; }
        public DateTime? AssignDate { get; set; }
        public bool IsFinish { get; set; } = false;
        public DateTime? UpdatedDate { get; set; }
        public string? UpdatedBy { get; set; }
        public string? CancelReasonName { get; set; }
        /// <summary>
        /// Evaluationservices has no initializer and stays null until assigned, so readers should
        /// check it before iterating.
        /// </summary>
        public List<EvaluationServiceDto> Evaluationservices { get; set; }
    }
}
