/*
 * Carries the product fields that UpdateProduct posts as JSON; company_id is overwritten there
 * from the stored configuration.
 */
namespace Cyvato.Soldaro.Integration.Dto.OutSystem
{
    public class CreateProductDto
    {
        public string name { get; set; }
        public string default_code { get; set; }
        public int categ_id { get; set; }
        public int api_id { get; set; }
        public int company_id { get; set; }

    }
}
