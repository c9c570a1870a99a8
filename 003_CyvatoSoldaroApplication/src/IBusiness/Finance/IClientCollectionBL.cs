/*
 * Client collection contract over the shared entity operations, adding Print, which yields the
 * printed output for one id as raw bytes.
 */
using Cyvato.Soldaro.Application.Dtos.Finance;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Finance
{
    public interface IClientCollectionBL : IEntitiesBusinessCommon<ClientCollection, ClientCollectionGetDto, ClientCollectionEditDto, ClientCollectionParam>
    {
        Task<byte[]> Print(int id);
    }
}
