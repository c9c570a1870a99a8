/*
 * Pairs a Code with a TeamCode and an optional AssignDate for a team reassignment.
 */
namespace Cyvato.Soldaro.Application.Dtos.Evaluation
{
    public class ChangeAssignTeam
    {
        public int Code { get; set; }
        public int TeamCode { get; set; }
        public DateTime? AssignDate { get; set; }
    }
}
