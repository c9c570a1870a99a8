/*
 * Form input for finishing an evaluation, carrying the agreed price, room counts, yes-or-no
 * answers and location notes as free strings, plus one optional image.
 */
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.Dtos.Evaluation
{
    public class EvaluationFinishEditDto
    {
        public int? EvaluationCode { get; set; }
        /// <summary>
        /// TeamReqNum is a plain int and binds as 0 when omitted, while EvaluationCode may be null.
        /// </summary>
        public int TeamReqNum { get; set; }
        public string? AgreedPrice { get; set; }
        public string? BathNumber { get; set; }
        public string? ExtraNotes { get; set; }
        public string? FurNotes { get; set; }
        public string? GeneralnNotes { get; set; }
        /// <summary>
        /// IsAllFur, IsExten, IsLand and IsRoof are strings rather than bool, so any text binds and
        /// nothing here checks it.
        /// </summary>
        public string? IsAllFur { get; set; }
        public string? IsExten { get; set; }
        public string? IsLand { get; set; }
        public string? IsRoof { get; set; }
        public string? KitchenNumber { get; set; }
        public string? LocationStatus { get; set; }
        public string? LocationStatusNotes { get; set; }
        public string? LocationType { get; set; }
        public string? LocationTypeNote { get; set; }
        public string? RoomNumber { get; set; }
        public string? TimeFinish { get; set; }
        public  IFormFile? AttachImage { get; set; }

    }
}
