/*
 * Serves the platform landing endpoints. Each landing call is handed to ILandingBL and waited on
 * synchronously, so callers get a plain GeneralResponse instead of a task. Only the available-time
 * call stays asynchronous, and it goes to IOrderBL.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Landing;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Core.Common.Response;

namespace Cyvato.Soldaro.Application.Business.Landing
{
    /// <summary>
    /// The landing pages of the ordering platforms: the same answers as LandingBL, and the free
    /// visit times of OrderBL.
    /// </summary>
    public class PlatformLandingBL : IPlatformLandingBL
    {
        private readonly ILandingBL _landingBL;
        private readonly IOrderBL _orderBL;

        public PlatformLandingBL(ILandingBL landingBL, IOrderBL orderBL)
        {
            _landingBL = landingBL;
            _orderBL = orderBL;
        }

        /// <summary>
        /// GetAwaiter().GetResult() blocks the calling thread until the landing task ends, then
        /// rethrows its exception as is rather than wrapped in an AggregateException; the six calls
        /// below behave the same way.
        /// </summary>
        public GeneralResponse GetBanners() => _landingBL.GetBanners().GetAwaiter().GetResult();

        public GeneralResponse GetCityByLocationAsync(decimal lat, decimal lng) => _landingBL.GetCityByLocationAsync(lat, lng).GetAwaiter().GetResult();

        public GeneralResponse GetServiceByCategory(int id) => _landingBL.GetServiceByCategory(id).GetAwaiter().GetResult();

        public GeneralResponse GetServiceByCategory(int id, string name) => _landingBL.GetServiceByCategory(id, name).GetAwaiter().GetResult();

        public GeneralResponse GetServiceByName(string name) => _landingBL.GetServiceByName(name).GetAwaiter().GetResult();

        public GeneralResponse GetServiceCategory() => _landingBL.GetServiceCategory().GetAwaiter().GetResult();

        public GeneralResponse GetServiceIsMostWanted() => _landingBL.GetServiceIsMostWanted().GetAwaiter().GetResult();

        /// <summary>
        /// The task from OrderBL is returned without being awaited, so its result and any failure
        /// reach the caller unchanged.
        /// </summary>
        public Task<GeneralResponse> GetAvailableTimeAsync(AvailableTimeParam data, CancellationToken cancellationToken = default)
            => _orderBL.GetAvailableTime(data);
    }
}
