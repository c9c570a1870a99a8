/*
 * Input for an evaluation with its service lines; it has no code field, so the target evaluation
 * is not identified in this class.
 */
namespace Cyvato.Soldaro.Application.Dtos.Evaluation
{
    public class EvaluationEditDto
    {
        public int? PendingCode { get; set; }
        public string AgentName { get; set; }
        public string? Mobile { get; set; }
        public int AgentCode { get; set; }
        public DateTime? VisitDate { get; set; }
        public int CityCode { get; set; }
        public int? DistrictCode { get; set; }
        public bool IsUrgent { get; set; } = false;

        /// <summary>
        /// Notes starts as an empty string, while Mobile, DistrictCode and EvaluationServices start
        /// as null.
        /// </summary>
        public string? Notes { get; set; } = "";

        public List<EvaluationServiceEditDto> EvaluationServices { get; set; }
    }
}
