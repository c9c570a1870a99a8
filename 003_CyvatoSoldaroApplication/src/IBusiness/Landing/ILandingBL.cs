/*
 * Declares the async landing-page contract: agent lookup by mobile number, banners, popular
 * services, a city resolved from coordinates, and services browsed by category or name.
 */
using Cyvato.Soldaro.Core.Common.Response;

namespace Cyvato.Soldaro.Application.IBusiness.Landing;

public interface ILandingBL
{
    Task<GeneralResponse> GetAgentByMobile(string mobile);
    Task<GeneralResponse> GetBanners();
    Task<GeneralResponse> GetServiceIsMostWanted();
    /// <summary>
    /// Latitude and longitude are passed as decimals, not doubles.
    /// </summary>
    Task<GeneralResponse> GetCityByLocationAsync(decimal lat, decimal lng);
    Task<GeneralResponse> GetServiceCategory();
    Task<GeneralResponse> GetServiceByCategory(int id);
    Task<GeneralResponse> GetServiceByName(string name);
    /// <summary>
    /// An overload that narrows the category listing by a name as well as the category id.
    /// </summary>
    Task<GeneralResponse> GetServiceByCategory(int id, string name);

}
