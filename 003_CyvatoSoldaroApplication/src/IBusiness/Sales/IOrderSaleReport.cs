namespace Cyvato.Soldaro.Application.IBusiness.Sales
{
    /// <summary>
    /// Order sale report contract; it has no members yet.
    /// </summary>
    public interface IOrderSaleReport
    {
    }
}
