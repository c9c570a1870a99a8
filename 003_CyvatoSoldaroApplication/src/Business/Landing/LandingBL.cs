/*
 * Answers read-only lookups for a landing screen: an agent by mobile number, active banners, the
 * city whose radius covers a coordinate, active services by category or name, service categories
 * and most-wanted services. Each method queries one repository from the shared unit of work,
 * projects rows into anonymous objects and wraps them through the response-message service.
 * Single-item lookups turn a miss into a localized "notfound" error with status 400, while list
 * lookups return 200 even when the list is empty. Exceptions are rethrown to the caller, and no
 * state is kept between calls beyond the three injected services.
 */
using Application.IBusiness.Common;
using Cyvato.Soldaro.Application.IBusiness.Landing;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Landing
{
    /// <summary>
    /// Stateless apart from its constructor-injected dependencies, so one instance can serve
    /// successive calls without any required call order.
    /// </summary>
    public class LandingBL : ILandingBL
    {
        /// <summary>
        /// Unit of work that exposes every repository queried here (agents, banners, cities,
        /// services and service categories).
        /// </summary>
        private readonly ICommonUOW _iCommonUOW;
        /// <summary>
        /// Builds the GeneralResponse envelopes; every method returns through its SuccessMessage or
        /// ErrorMessage.
        /// </summary>
        private readonly IGeneralResponseMessageService _responseMessageService;
        /// <summary>
        /// Protected rather than private, so derived classes can reuse it; here it only resolves
        /// the "notfound" key.
        /// </summary>
        protected readonly IStringLocalizerCustom _localizer;

        public LandingBL(ICommonUOW ICommonUOW,
            IGeneralResponseMessageService responseMessageService,
            IStringLocalizerCustom localizer)
        {
            _iCommonUOW = ICommonUOW;
            _responseMessageService = responseMessageService;
            _localizer = localizer;
        }
        /// <summary>
        /// The mobile must match exactly, so a partial number or an empty string finds no agent.
        /// Without an OrderBy, which agent is returned when several share a number is up to the
        /// database.
        /// </summary>
        public async Task<GeneralResponse> GetAgentByMobile(string mobile)
        {
            try
            {
                var result = await _iCommonUOW.AgentRepo
                                    .GetAll(a => a.Mobile == mobile)
                                    .Select(a => new { id = a.AgentCode, name = a.AgentName, Mobile = a.Mobile })
                                    .FirstOrDefaultAsync();
                // A miss is reported as a 400 error envelope instead of a null payload, so callers
                // always get a GeneralResponse.
                if (result == null)
                    return _responseMessageService.ErrorMessage(_localizer["notfound"], 400);
                else
                    return _responseMessageService.SuccessMessage(result, "", 200);
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace; the catch block adds no handling of
                // its own.
                throw;
            }
        }

        /// <summary>
        /// Filters only on IsActive and applies no ordering, so banners come back in whatever order
        /// the database returns; an empty list still yields 200.
        /// </summary>
        public async Task<GeneralResponse> GetBanners()
        {
            try
            {
                var result = await _iCommonUOW.BannerRepo
                                    .GetAll(a => a.IsActive)
                                    .Select(a => new { id = a.BannerCode, Name = a.BannerName, ImageUrl = a.ImageUrl})
                                    .ToListAsync();

                return _responseMessageService.SuccessMessage(result, "", 200);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// The input Point is built as (x = lng, y = lat), the axis order NetTopologySuite expects,
        /// and each city is built the same way so the two can be compared. NetTopologySuite's
        /// Distance is planar, so the result is in degrees whatever the SRID, and Radius is
        /// therefore compared in degrees. Example: a city at lng 46.0, lat 24.0 with Radius 0.5 and
        /// input lng 46.3, lat 24.4 gives sqrt(0.09 + 0.16) = 0.5, which passes the &lt;= test. A
        /// city with a null Radius compares as false and is never matched. All undeleted cities
        /// with coordinates are loaded into memory before filtering, and the nearest covering city
        /// wins.
        /// </summary>
        public async Task<GeneralResponse> GetCityByLocationAsync(decimal lat, decimal lng)
        {
            try
            {
                // Create a Point from input coordinates with proper SRID (4326)
                var point = new Point((double)lng, (double)lat) { SRID = 4326 };

                // Step 1: Load cities from database (materialize for NTS operations)
                var citiesWithLocations = await _iCommonUOW.CityRepo
                    .GetAll(c => !c.IsDeleted && c.Lat != null && c.Lng != null)
                    .Select(c => new
                    {
                        c.CityCode,
                        c.CityName,
                        c.Notes,
                        c.Lat,
                        c.Lng,
                        c.Radius,
                        Location = new Point(Convert.ToDouble(c.Lng!.Value), Convert.ToDouble(c.Lat!.Value)) { SRID = 4326 }
                    })
                    .ToListAsync();

                // Step 2: Use NetTopologySuite's in-memory spatial operations for matching
                var result = citiesWithLocations
                    .Where(c => c.Location.Distance(point) <= (double?)c.Radius) // In-memory distance calculation
                    .OrderBy(c => c.Location.Distance(point)) // Sort by closest city first
                    .Select(c => new
                    {
                        CityCode = c.CityCode,
                        CityName = c.CityName,
                        Notes = c.Notes,
                        Lat = c.Lat,
                        Lng = c.Lng,
                        Radius = c.Radius,
                    })
                    .FirstOrDefault();

                // Reached when no city's radius covers the point, including when no city has
                // coordinates at all.
                if (result == null)
                    return _responseMessageService.ErrorMessage(_localizer["notfound"], 400);

                return _responseMessageService.SuccessMessage(result, "", 200);
            }
            catch (Exception ex)
            {
                throw;
            }
        }


        /// <summary>
        /// Returns active services of one category. Null description fields become empty strings,
        /// so clients receive "" rather than null in all four text fields.
        /// </summary>
        public async Task<GeneralResponse> GetServiceByCategory(int id)
        {
            try
            {
                var result = await _iCommonUOW.ServiceRepo
                                    .GetAll(a => a.ServiceCategoryCode == id && a.IsActive)
                                    .Select(a => new
                                    {
                                        Id = a.ServiceCode,
                                        Name = a.ServiceName,
                                        ImageUrl = a.ImageUrl,
                                        Price = a.Price,
                                        Description = ( a.Description ?? "" ),
                                        DescriptionAr = ( a.DescriptionAr ?? "" ),
                                        ShortDescriptionAr = ( a.ShortDescriptionAr ?? ""),
                                        ShortDescriptionEn = ( a.ShortDescriptionEn ?? "")
                                    })
                                    .ToListAsync();

                // An unknown category id is not an error: it produces an empty list with status
                // 200.
                return _responseMessageService.SuccessMessage(result, "", 200);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Same projection as the overload above, plus a substring match on ServiceName. EF Core
        /// translates Contains to SQL, so case sensitivity follows the database collation.
        /// </summary>
        public async Task<GeneralResponse> GetServiceByCategory(int id, string name)
        {
            try
            {
                var result = await _iCommonUOW.ServiceRepo
                    .GetAll(a => a.ServiceCategoryCode == id && a.ServiceName.Contains(name) && a.IsActive)
                    .Select(a => new
                    {
                        Id = a.ServiceCode,
                        Name = a.ServiceName,
                        ImageUrl = a.ImageUrl,
                        Price = a.Price,
                        Description = (a.Description ?? ""),
                        DescriptionAr = (a.DescriptionAr ?? ""),
                        ShortDescriptionAr = (a.ShortDescriptionAr ?? ""),
                        ShortDescriptionEn = (a.ShortDescriptionEn ?? "")
                    })
                    .ToListAsync();

                // No match in the category also returns 200 with an empty list, unlike the
                // single-item lookups.
                return _responseMessageService.SuccessMessage(result, "", 200);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Searches across all categories but keeps only services flagged IsStore that are not
        /// deleted and are active, which the category-based lookups do not require.
        /// </summary>
        public async Task<GeneralResponse> GetServiceByName(string name)
        {
            try
            {
                var result = await _iCommonUOW.ServiceRepo
                                    .GetAll(a => !a.IsDeleted && a.IsStore && a.ServiceName.Contains(name) && a.IsActive)
                                    .Select(a => new
                                    {
                                        Id = a.ServiceCode,
                                        Name = a.ServiceName,
                                        ImageUrl = a.ImageUrl,
                                        Price = a.Price,
                                        Description = ( a.Description ?? ""),
                                        DescriptionAr = ( a.DescriptionAr ?? ""),
                                        ShortDescriptionAr = ( a.ShortDescriptionAr ?? ""),
                                        ShortDescriptionEn = ( a.ShortDescriptionEn ?? "")
                                    })
                                    .ToListAsync();

                // Results are unordered, so any sorting by name or price has to be done by the
                // caller.
                return _responseMessageService.SuccessMessage(result, "", 200);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Excludes deleted, inactive and item-store categories, so store categories never appear
        /// in this list.
        /// </summary>
        public async Task<GeneralResponse> GetServiceCategory()
        {
            try
            {
                var result = await _iCommonUOW.ServiceCategoryRepo
                                    .GetAll(a => !a.IsDeleted && !a.IsItemStore && a.IsActive)
                                    .Select(a => new { Id = a.ServiceCategoryCode, Name = a.ServiceCategoryName, ImageUrl = a.ImageUrl })
                                    .ToListAsync();

                // An empty category list still returns 200.
                return _responseMessageService.SuccessMessage(result, "", 200);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Keeps most-wanted services that are active, undeleted and not store items. The second
        /// GetAll argument names the category navigation, whose ServiceCategoryName is projected
        /// into each result.
        /// </summary>
        public async Task<GeneralResponse> GetServiceIsMostWanted()
        {
            try
            {
                var result = await _iCommonUOW.ServiceRepo
                                    .GetAll(a => !a.IsDeleted && !a.IsStore  && a.IsActive && a.IsMostWanted, d => d.ServiceCategoryCodeNavigation)
                                    .Select( a => 
                                        new { 
                                            Id = a.ServiceCode,
                                            Name = a.ServiceName,
                                            ServiceCategoryName = a.ServiceCategoryCodeNavigation.ServiceCategoryName,
                                            ImageUrl = a.ImageUrl,
                                            Price = a.Price,
                                            Description = (a.Description ?? ""),
                                            DescriptionAr = (a.DescriptionAr ?? ""),
                                            ShortDescriptionAr = ( a.ShortDescriptionAr ?? ""),
                                            ShortDescriptionEn = ( a.ShortDescriptionEn ?? "")
                                        })
                                    .ToListAsync();
                
                // Like the other list lookups, the result is returned in database order with
                // status 200, even when no service is flagged most wanted.
                return _responseMessageService.SuccessMessage(result, "", 200);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }

}
