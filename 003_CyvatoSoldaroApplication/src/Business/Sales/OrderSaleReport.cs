/*
 * Implements the order sale report interface with a parameterless constructor that sets no state.
 */
using Microsoft.Reporting.NETCore;

namespace Cyvato.Soldaro.Application.Business.Sales
{
    public class OrderSaleReport : IBusiness.Sales.IOrderSaleReport
    {
        public OrderSaleReport()
        {
        }
    }
}
