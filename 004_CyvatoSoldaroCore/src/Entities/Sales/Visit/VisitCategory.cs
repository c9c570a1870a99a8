using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Lookup;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Sales.Visit
{
    /// <summary>
    /// Links one service category to one visit with a quantity; both keys are required ints.
    /// </summary>
    [Table("VisitCategories", Schema = "Sales")]
    public class VisitCategory : BaseEntity
    {


        public int ServiceCategoryId { get; set; }
        public int VisitId { get; set; }
        public string? Path { get; set; }
        public int Quantity { get; set; }
        public TbServiceCategory ServiceCategory { get; set; }
        public RepresentativeVisitPlanDetail Visit { get; set; }
    }
}
