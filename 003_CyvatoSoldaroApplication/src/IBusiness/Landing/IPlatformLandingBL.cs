/*
 * Declares the platform landing contract with the same queries as the async landing contract, but
 * returning GeneralResponse synchronously. The one exception is available-time lookup, which stays
 * async.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Core.Common.Response;

namespace Cyvato.Soldaro.Application.IBusiness.Landing;

public interface IPlatformLandingBL
{
    GeneralResponse GetBanners();
    GeneralResponse GetCityByLocationAsync(decimal lat, decimal lng);
    GeneralResponse GetServiceByCategory(int id);
    GeneralResponse GetServiceByCategory(int id, string name);
    GeneralResponse GetServiceByName(string name);
    GeneralResponse GetServiceCategory();
    GeneralResponse GetServiceIsMostWanted();
    /// <summary>
    /// The only async member; its cancellation token defaults to none when omitted.
    /// </summary>
    Task<GeneralResponse> GetAvailableTimeAsync(AvailableTimeParam data, CancellationToken cancellationToken = default);

}
