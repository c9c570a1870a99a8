/*
 * Declares a controller under api/OrderSaleReport that holds an injected IOrderSaleReport. Its
 * class-level Authorize attribute applies the "salesOrder.view" policy to each action it declares.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Sales
{

    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = "salesOrder.view")]

    public class OrderSaleReportController : ControllerBase
    {
        private readonly IOrderSaleReport _orderSaleReport;



        public OrderSaleReportController(IOrderSaleReport orderSaleReport)
        {
            _orderSaleReport = orderSaleReport;
        }
    }
}
