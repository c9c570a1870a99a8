/*
 * Extends the order entity with its detail columns and defines the state and vehicle enums and the
 * row types around an order. The attachment, equipment, part-product, fee-offer and log rows point
 * back to their order through an int OrderCode and an OrderCodeNavigation reference, while the
 * order holds a collection of each. The district fee and team-city rows link districts, fee types,
 * cities and teams instead. Keys follow the ...Code naming, and only the two part-product types
 * mark theirs with [Key].
 */
using System.ComponentModel.DataAnnotations;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Core.Entities.Order
{
    /// <summary>
    /// The order's site, contact, business, after-sale and fee details, and the equipment, part
    /// products, attachments and logs kept on it, as the order details screen shows them.
    /// </summary>
    public partial class TbOrder
    {
        public string? OrderNumber { get; set; }
        public DateTime? OrderDate { get; set; }
        /// <summary>
        /// Without an initializer this starts at 0, so a newly constructed order is in state Open.
        /// </summary>
        public OrderStateEnum OrderState { get; set; }
        public string? TypeOrder { get; set; }
        public string? ContactName { get; set; }
        public string? FullContact { get; set; }
        public string? GateNumber { get; set; }
        public string? HallNumber { get; set; }
        public string? FloorNumber { get; set; }
        public string? PostCode { get; set; }
        public string? Longitude { get; set; }
        public string? Latitude { get; set; }
        public string? DistrictAddressNotes { get; set; }
        public string? PaymentMethod { get; set; }
        public string? InvoiceNumber { get; set; }
        public string? InvoiceNotes { get; set; }
        public string? SecondReOpenNotes { get; set; }
        public DateTime? LastScheduleDate { get; set; }
        public string? BusinessName { get; set; }
        public string? BusinessRegisterNumber { get; set; }
        public string? OfficeStatus { get; set; }
        public string? ManagerName { get; set; }
        public string? WorkEmail { get; set; }
        public string? WorkPhone { get; set; }
        public string? WorkCellPhone { get; set; }
        public string? PromotionEmail { get; set; }
        public string? SpecialServices { get; set; }
        public string? SpecialCommission { get; set; }
        public string? PartProduct { get; set; }
        public string? PartProdInData { get; set; }
        public string? PartProdOutData { get; set; }
        public short? TbUnit { get; set; }
        public bool IsReviewed { get; set; }
        public string? ReviewNotes { get; set; }
        public DateTime? AfterSaleDate { get; set; }
        public string? AfterSalePostcode { get; set; }
        public int? AfterSaleDistrictCode { get; set; }
        public string? AfterSaleNotes { get; set; }
        /// <summary>
        /// The fee type and the three per-vehicle amounts carry the same names as the columns of
        /// TbFeesDistrict, whose rows are found by DistrictCode and FeesTypeCode.
        /// </summary>
        public int? FeesTypeCode { get; set; }
        public decimal? CarFees { get; set; }
        public decimal? VanhFees { get; set; }
        public decimal? TruckFees { get; set; }
        /// <summary>
        /// A single amount next to the per-vehicle ones; all four are nullable, so an order can
        /// hold none of them.
        /// </summary>
        public decimal? Fees { get; set; }
        /// <summary>
        /// Nullable, so an order may have no team, and OrderTeamCodeNavigation then stays null.
        /// </summary>
        public int? OrderTeamCode { get; set; }

        public virtual TbOrderTeam? OrderTeamCodeNavigation { get; set; }
        /// <summary>
        /// Each collection starts as an empty list, so a new order can take attachments, equipment,
        /// part products, offers or log rows at once, and reading them meets no null unless a
        /// caller assigns one.
        /// </summary>
        public virtual ICollection<TbOrderAttachment> TbOrderAttachments { get; set; } = new List<TbOrderAttachment>();
        public virtual ICollection<TbOrderEquipment> TbOrderEquipments { get; set; } = new List<TbOrderEquipment>();
        public virtual ICollection<TbOrderPartProduct> TbOrderPartProducts { get; set; } = new List<TbOrderPartProduct>();
        /// <summary>
        /// TbPartProduct carries its own optional OrderCode, so this collection holds part products
        /// tied straight to the order, apart from the TbOrderPartProduct link rows above.
        /// </summary>
        public virtual ICollection<TbPartProduct> TbPartProducts { get; set; } = new List<TbPartProduct>();
        public virtual ICollection<TbFeesOffer> TbFeesOffers { get; set; } = new List<TbFeesOffer>();
        public virtual ICollection<TbOrderAssignLog> TbOrderAssignLogs { get; set; } = new List<TbOrderAssignLog>();
        public virtual ICollection<TbOrderReOpenLog> TbOrderReOpenLogs { get; set; } = new List<TbOrderReOpenLog>();
    }

    /// <summary>
    /// The state an order has reached; Open is a new order nobody has handled yet.
    /// </summary>
    public enum OrderStateEnum
    {
        /// <summary>
        /// Open is 0, the default value of the enum, so an OrderState that was never assigned reads
        /// as Open.
        /// </summary>
        Open = 0,
        Confirmed = 1,
        Assing = 2,
        Finish = 3,
        Reviewed = 4,
        AfterSale = 5,
        ReOpen = 6,
        Cancel = 7
    }

    /// <summary>
    /// The kind of vehicle an order needs; it picks which district fee applies.
    /// </summary>
    public enum UnitEnum
    {
        /// <summary>
        /// Numbering starts at 1, so default(UnitEnum), which is 0, names no member.
        /// </summary>
        Car = 1,
        Van = 2,
        Truck = 3
    }

    public class TbOrderAttachment
    {
        public int OrderAttachmentCode { get; set; }
        public int OrderCode { get; set; }
        public string? AttachmentPath { get; set; }
        public virtual TbOrder OrderCodeNavigation { get; set; }
    }

    public class TbEquipment
    {
        public int EquipmentCode { get; set; }
        public string? EquipmentName { get; set; }
    }

    public class TbOrderEquipment
    {
        public int OrderEquipmentCode { get; set; }
        public int OrderCode { get; set; }
        public int EquipmentCode { get; set; }
        public string? Notes { get; set; }
        public virtual TbOrder OrderCodeNavigation { get; set; }
        public virtual TbEquipment EquipmentCodeNavigation { get; set; }
    }

    public class TbPartProduct
    {
        /// <summary>
        /// The attribute is needed because PartProdCode matches neither the Id nor the
        /// TbPartProductId key name that EF Core finds by convention.
        /// </summary>
        [Key]
        public int PartProdCode { get; set; }
        public int? OrderCode { get; set; }
        public string? PartProdNameAr { get; set; }
        public string? PartProdNameEn { get; set; }
        public virtual TbOrder? OrderCodeNavigation { get; set; }
    }

    /// <summary>
    /// A part product used on an order's equipment; a refund date marks it given back.
    /// </summary>
    public class TbOrderPartProduct
    {
        /// <summary>
        /// For the same reason, OrderPartProdCode is not a conventional key name, so the attribute
        /// marks it.
        /// </summary>
        [Key]
        public int OrderPartProdCode { get; set; }
        public int OrderCode { get; set; }
        /// <summary>
        /// There is no navigation to the part product here, so it is reached only through this
        /// code.
        /// </summary>
        public int PartProdCode { get; set; }
        public DateTime? RefundDate { get; set; }
        public string? RefundNotes { get; set; }
        /// <summary>
        /// Nullable: a part product row can belong to the order without being tied to one of its
        /// equipment rows, and OrderEquipment is then null.
        /// </summary>
        public int? OrderEquipmentId { get; set; }
        public virtual TbOrder OrderCodeNavigation { get; set; }
        public virtual TbOrderEquipment? OrderEquipment { get; set; }
    }

    public class TbFeesOffer
    {
        public int FeesOfferCode { get; set; }
        public int OrderCode { get; set; }
        public decimal? Fees { get; set; }
        public virtual TbOrder OrderCodeNavigation { get; set; }
    }

    /// <summary>
    /// A district's fees for one fees type, by vehicle.
    /// </summary>
    public class TbFeesDistrict
    {
        public int FeesDistrictCode { get; set; }
        /// <summary>
        /// A district can have rows for several fees types, and each row holds its own car, van and
        /// truck amounts.
        /// </summary>
        public int DistrictCode { get; set; }
        public int FeesTypeCode { get; set; }
        public decimal? CarFees { get; set; }
        public decimal? VanhFees { get; set; }
        public decimal? TruckFees { get; set; }
        public virtual TbDistrict DistrictCodeNavigation { get; set; }
    }

    /// <summary>
    /// A team serving a city.
    /// </summary>
    public class TbOrderTeamCity
    {
        public int OrderTeamCityCode { get; set; }
        /// <summary>
        /// Each row joins one city and one team, so a team serving three cities needs three rows.
        /// </summary>
        public int CityCode { get; set; }
        public int TeamCode { get; set; }
        public virtual TbCity CityCodeNavigation { get; set; }
        public virtual TbTeam TeamCodeNavigation { get; set; }
    }

    public class TbOrderAssignLog
    {
        public int OrderAssignLogCode { get; set; }
        public int OrderCode { get; set; }
        /// <summary>
        /// CreatedDate is required while CreatedBy is nullable, so a log row, here or in the reopen
        /// log, can record when but not who.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public int? CreatedBy { get; set; }
        public virtual TbOrder OrderCodeNavigation { get; set; }
    }

    public class TbOrderReOpenLog
    {
        public int OrderReOpenLogCode { get; set; }
        public int OrderCode { get; set; }
        public DateTime CreatedDate { get; set; }
        public int? CreatedBy { get; set; }
        public virtual TbOrder OrderCodeNavigation { get; set; }
    }
}
