/*
 * Describes an evaluation workflow outside BaseEntity. A TbEvaluation is one request for an agent
 * at a city and optional district, with urgent, assigned, cancelled and finished flags and
 * optional team and pending links. Each evaluation owns finish reports (TbEvaluationFinish) and
 * priced service lines (TbEvaluationService), and both point back through EvaluationCode. A finish
 * report records site details, mostly as nullable strings, and can link to orders. All three
 * classes keep their own created and updated user and date fields.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Dtos.message;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using System;
using System.Collections.Generic;

namespace Cyvato.Soldaro.Core.Entities.Evaluation
{
    /// <summary>
    /// Keys are named with Code rather than Id, and the class does not derive from BaseEntity, so
    /// it has no IsDeleted or IP fields.
    /// </summary>
    public class TbEvaluation 
    {
        public int EvaluationCode { get; set; }

        public int? PendingCode { get; set; }

        public int AgentCode { get; set; }

        public DateTime? VisitDate { get; set; }

        public int CityCode { get; set; }

        public int? DistrictCode { get; set; }

        /// <summary>
        /// IsUrgent, IsAssign, IsCancel and IsFinish are independent flags rather than a single
        /// status value.
        /// </summary>
        public bool IsUrgent { get; set; }

        public bool IsAssign { get; set; }

        public bool IsCancel { get; set; }

        public int? CancelReasonCode { get; set; }

        public DateTime? AssignDate { get; set; }

        public int? TeamCode { get; set; }

        public bool IsFinish { get; set; }

        public string? Notes { get; set; }

        public DateTime CreatedDate { get; set; }

        public int CreatedBy { get; set; }

        public DateTime? UpdatedDate { get; set; }

        public int? UpdatedBy { get; set; }

        /// <summary>
        /// null! marks required navigations; they hold null until EF loads or code assigns them.
        /// </summary>
        public virtual TbAgent AgentCodeNavigation { get; set; } = null!;

        public virtual TbCity CityCodeNavigation { get; set; } = null!;

        public virtual TbDistrict? DistrictCodeNavigation { get; set; }

        public virtual TbPending? PendingCodeNavigation { get; set; }

        public virtual TbTeam? TeamCodeNavigation { get; set; }

        /// <summary>
        /// Child collections start as empty lists, so a new evaluation can take finishes and
        /// services before it is saved.
        /// </summary>
        public virtual ICollection<TbEvaluationFinish> TbEvaluationFinishes { get; set; } = new List<TbEvaluationFinish>();

        public virtual ICollection<TbEvaluationService> TbEvaluationServices { get; set; } = new List<TbEvaluationService>();
    }

    public  class TbEvaluationFinish 
    {
        public int EvaluationFinishCode { get; set; }

        public int EvaluationCode { get; set; }

        public string? LocationType { get; set; }

        public string? LocationTypeNote { get; set; }

        public string? AgreedPrice { get; set; }

        public string? RoomNumber { get; set; }

        public string? BathNumber { get; set; }

        public string? KitchenNumber { get; set; }

        /// <summary>
        /// Yes/no facts such as IsRoof, IsLand and IsExten are nullable strings, not bools, so
        /// their allowed values are set by whoever writes them.
        /// </summary>
        public string? IsRoof { get; set; }

        public string? IsLand { get; set; }

        public string? IsExten { get; set; }

        public string? ExtraNotes { get; set; }

        public string? IsAllFur { get; set; }

        public string? FurNotes { get; set; }

        public string? LocationStatus { get; set; }

        public string? LocationStatusNotes { get; set; }

        /// <summary>
        /// TeamReqNum is a non-null int, while the room, bath and kitchen counts above are strings.
        /// </summary>
        public int TeamReqNum { get; set; }

        public string? TimeFinish { get; set; }

        public string? GeneralnNotes { get; set; }

        public string? AttachImagePath { get; set; }

        public bool IsNewOrder { get; set; }

        public bool IsCancel { get; set; }

        public int? CancelReasonCode { get; set; }

        public DateTime CreatedDate { get; set; }

        public int CreatedBy { get; set; }

        public DateTime? UpdatedDate { get; set; }

        public int? UpdatedBy { get; set; }

        public virtual TbEvaluation EvaluationCodeNavigation { get; set; } = null!;

        /// <summary>
        /// Orders linked to this finish report; the list is empty by default.
        /// </summary>
        public virtual ICollection<TbOrder> TbOrders { get; set; } = new List<TbOrder>();
    }

    public class TbEvaluationService 
    {
        public int EvaluationServiceCode { get; set; }

        public int EvaluationCode { get; set; }

        public int ServiceCode { get; set; }

        /// <summary>
        /// Holds the amount for this one service on this evaluation.
        /// </summary>
        public decimal Price { get; set; }

        public string? Notes { get; set; }

        public virtual TbEvaluation EvaluationCodeNavigation { get; set; } = null!;

        public virtual TbService ServiceCodeNavigation { get; set; } = null!;
    }
}
