/*
 * Business contract for WhatsApp settings. It layers the generic entity operations with
 * GetWhatsApp and a lookup keyed by a client number string.
 */
using Integration.Dto.WhatsApp;
using Integration.Dto.WhatsApp;
using System.Threading.Tasks;
using Cyvato.Soldaro.Core.Entities.Integration;

namespace Integration.IBusiness.Integration;

public interface IWhatsAppBusiness : Cyvato.Soldaro.Core.IBusiness.Common.IEntitiesBusinessCommon<WhatsApp, WhatsAppGetDto, WhatsAppEditDto, Application.Common.Pagination.PaginationParam>
{
    Task<Cyvato.Soldaro.Core.Common.Response.GeneralResponse> GetWhatsApp();
    Task<Cyvato.Soldaro.Core.Common.Response.GeneralResponse> GetLocationFromClient(string number);
}
