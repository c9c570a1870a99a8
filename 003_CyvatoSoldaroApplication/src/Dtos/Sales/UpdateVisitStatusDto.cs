/*
 * Request and read shapes for acting on a visit: setting its status with a note, adding or editing
 * a comment, cancelling with a reason id, and rescheduling to a new date with a reason id.
 * VisitCommentDto is the read form of a comment, adding an IsMain flag to the traced base.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Sales;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Sales
{
    public class UpdateVisitStatusDto
    {
        public int Id { get; set; }
        public VisitStatus Status { get; set; }
        public string? Note { get; set; }
    }

    public class AddVisitCommentDto
    {
        public int VisitId { get; set; }
        public string Message { get; set; }
    }


    public class EditVisitCommentDto
    {
        public int Id { get; set; }
        public string Message { get; set; }
    }


    public class VisitCommentDto : global::Core.Common.BaseEntityGetTrace
    {
        public string Message { get; set; }
        public bool IsMain { get; set; }
    }


    public class CancelVisitDto {
        public int Id { get; set; }
        public int CancelReasonId { get; set; }
        public string? Note { get; set; }
    }


    public class ReSchadualVisitDto
    {
        public int Id { get; set; }
        public int ReschadualReasonId { get; set; }
        public DateTime Date { get; set; }
        public string? Note { get; set; }
    }
}
