/*
 * Gathers the lookup lists for the order master form (active, non-deleted cities and service
 * categories), reduces each row to an id and name pair, and returns both lists together in one
 * success response.
 */
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities;
using MediatR;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Order
{
    public partial class OrderBL : IOrderBL
    {
        // Order Master
        public async Task<GeneralResponse> OrderMasterDDL()
        {
            // Soft-deleted and inactive rows are filtered out before projection, and the query
            // runs when ToListAsync is awaited.
            var cityDDL = await _commonUOW.CityRepo.GetAll(a => !a.IsDeleted && a.IsActive)
                .Select(a => new
                {
                    id = a.CityCode,
                    name = a.CityName
                }).ToListAsync();

            var catDDL = await _commonUOW.ServiceCategoryRepo.GetAll(a => !a.IsDeleted && a.IsActive)
                .Select(a => new
                {
                    id = a.ServiceCategoryCode,
                    name = a.ServiceCategoryName
                }).ToListAsync();

            // The anonymous property names become the payload's keys, sent with an empty message
            // and status 200.
            return _responseMessageService.SuccessMessage(new
            {
                cityDDL,
                catDDL
            }, "", 200);
        }
    }
}
