/*
 * Read shape for the outcome of one approval step. It carries the request title, the status with
 * its text, notes, the acting user's name and the action time, which is nullable for steps that
 * have none.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Entities.Stores;
using System;

namespace Cyvato.Soldaro.Application.Dtos.Store
{
    public class ApprovalRequestStepDetailsDto
    {
        public string RequestTitle { get; set; }
        public ApprovalStatus Status { get; set; }
        public string StatusValue { get; set; }
        public string Notes { get; set; }
        public DateTime? ApprovedAt { get; set; }
        public string ActionByUserName { get; set; }
    }
}
