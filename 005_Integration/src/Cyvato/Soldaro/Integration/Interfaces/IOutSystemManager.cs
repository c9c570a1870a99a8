/*
 * Contract for pushing product updates and service invoices outward; both calls return
 * ResultProductDto.
 */
using Cyvato.Soldaro.Integration.Dto.OutSystem;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Integration.Interfaces;

public interface IOutSystemManager
{
	Task<ResultProductDto> UpdateProduct(CreateProductDto createProductDto);
	Task<ResultProductDto> CreateServiceInvoice(InvoiceExternalDto invoice);

}
