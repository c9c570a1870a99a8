/*
 * Provides read and edit shapes for the external-system settings: base Domain, endpoint paths,
 * company, API key, client service id and currency. Their names match the fields OutSystemManager
 * reads from the stored configuration. There each endpoint is formed as Domain followed directly
 * by its path.
 */
using Core.Common;
using Cyvato.Soldaro.Core.Common.Interface;

namespace Cyvato.Soldaro.Integration.Dto.OutSystem
{
    public class OutSystemGetDto : BaseId
    {
        //Base Url
        public string Domain { get; set; }
        //Url Auth
        public string AuthUrl { get; set; }
        //Url Customer
        public string CustomerUrl { get; set; }
        //Invoice
        public string InvoiceUrl { get; set; }
        //Product
        public string ProductUrl { get; set; }
        //Company Id
        public string CompanyId { get; set; }
        //Company Name
        public string CompanyName { get; set; }
        // api key
        public string ApiKey { get; set; }

        public string ClientServiceId { get; set; }
        /// <summary>
        /// Invoices sent by OutSystemManager take currency_name from the CreateInvoiceServiceDto
        /// default, not from any stored currency.
        /// </summary>
        public string CurrencyName { get; set; }
    }
    public class OutSystemEditDto : Cyvato.Soldaro.Core.Common.IBaseIdNullable
    {
        /// <summary>
        /// Nullable here, unlike the read shape, so an edit payload may carry no id.
        /// </summary>
        public int? Id { get; set; }
        //Base Url
        public string Domain { get; set; }
        //Url Auth
        public string AuthUrl { get; set; }
        //Url Customer
        public string CustomerUrl { get; set; }
        //Invoice
        public string InvoiceUrl { get; set; }
        //Product
        public string ProductUrl { get; set; }
        //Company Id
        public string CompanyId { get; set; }
        //Company Name
        public string CompanyName { get; set; }
        // api key
        public string ApiKey { get; set; }

        public string ClientServiceId { get; set; }
        public string CurrencyName { get; set; }
    }
}
