/*
 * Holds an optional task notification description and the target employee ID.
 */
namespace Cyvato.Soldaro.Core.Common.Dto
{
    public class NotificationTaskDto
    {
        public string? Description { get; set; }

        public int EmployeeId { get; set; }
    }
}
