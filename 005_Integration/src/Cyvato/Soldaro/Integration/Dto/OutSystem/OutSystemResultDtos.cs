namespace Cyvato.Soldaro.Integration.Dto.OutSystem
{
    public class OdooApiResponseAuth
    {
        public string jsonrpc { get; set; }
        public object id { get; set; }
        public OdooResultAuth result { get; set; }
    }

    /// <summary>
    /// The product the shop created, or the one it already had.
    /// </summary>
    public class DuplicateInfo
    {
        public int product_id { get; set; }
    }

    /// <summary>
    /// The invoice the shop created, or the one it already had.
    /// </summary>
    public class InvoiceInfoDto
    {
        public int invoice_id { get; set; }
    }
}
