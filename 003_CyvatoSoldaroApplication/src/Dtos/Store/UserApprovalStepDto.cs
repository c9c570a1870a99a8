/*
 * Read shape for a user's approval step. It pairs the step and request Ids with the request title
 * and the employee, position, department and transaction type names, plus notes and a non-nullable
 * CreatedAt.
 */
namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class UserApprovalStepDto
    {
        public int RequestStepId { get; set; }
        public int ApprovalRequestId { get; set; }
        public string? RequestTitle { get; set; }
        public string? EmployeeName { get; set; }
        public string? PositionNameEn { get; set; }
        public string? PositionNameAr { get; set; }
        public string? PosiotionCode { get; set; }
        public string? DepartmentNameEn { get; set; }
        public string? DepartmentNameAr { get; set; }
        public string? ApprovalTransactionTypeNameEn { get; set; }
        public string? ApprovalTransactionTypeNameAr { get; set; }
        public string? Notes { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
