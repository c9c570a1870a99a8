/*
 * Declares spreading one ClientCollection's amount; the method returns void, so callers get
 * nothing to await.
 */
using Cyvato.Soldaro.Core.Entities.Finance;

namespace Cyvato.Soldaro.Application.IManager
{
    public interface IClientCollectionPaymentDistributor
    {
        void DistributeAmountAsync(ClientCollection collection);
    }
}
