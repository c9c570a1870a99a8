/*
 * IncreaseCreditLimit is 1 and Other is 10, leaving 2 to 9 unused.
 */
namespace Cyvato.Soldaro.Core.Entities.Sales
{

    public enum RequestPersonType 
    {
        IncreaseCreditLimit = 1,
        Other = 10,
    }

}
