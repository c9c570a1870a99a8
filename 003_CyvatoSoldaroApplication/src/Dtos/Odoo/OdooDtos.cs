namespace Cyvato.Soldaro.Application.Dtos.Odoo
{
    /// <summary>
    /// The Odoo section of the settings; the endpoint paths themselves are kept in GeneralSetting.
    /// </summary>
    public class OdooSettings
    {
        public string BaseUrl { get; set; }
        public int TimeOutInSeconds { get; set; }
        public string ApiKey { get; set; }
    }

    /// <summary>
    /// Odoo's JSON-RPC reply to the auth call; the token is result.result.
    /// </summary>
    public class OdooAuthResultWrapper
    {
        public OdooAuthResult result { get; set; }
    }

    public class OdooAuthResult
    {
        public bool success { get; set; }
        public string result { get; set; }
    }

    public class OdooCustomerDto
    {
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public int api_id { get; set; }
    }

    public class OdooProductDto
    {
        public string name { get; set; }
        public string default_code { get; set; }
        public int api_id { get; set; }
    }

    public class OdooInvoiceDto
    {
        public int partner_id { get; set; }
        public int api_id { get; set; }
        public DateTime date { get; set; }
    }
}
