using Cyvato.Soldaro.Core.Entities.Soldaro;

namespace Cyvato.Soldaro.Core.Entities.Order
{
    /// <summary>
    /// One step taken on a record of a module (for an order: Create, ReOpen, Assign, Update,
    /// Finish), with the user who took it.
    /// </summary>
    public class TbWorkflow
    {
        public int WorkflowCode { get; set; }
        public int OrderCode { get; set; }
        public string ModuleName { get; set; } = null!;
        public string Action { get; set; } = null!;
        public DateTime CreatedDate { get; set; }
        public int? CreatedBy { get; set; }

        public virtual TbOrder OrderCodeNavigation { get; set; }
        public virtual TbUser? CreatedByNavigation { get; set; }
    }
}
