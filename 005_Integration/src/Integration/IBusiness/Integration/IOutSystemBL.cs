/*
 * Business contract for OutSystem settings. It inherits generic CRUD over the entity, its get and
 * edit DTOs and pagination, and adds GetOutSystem, which answers with the stored settings row.
 */
using AutoMapper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Integration.Dto.OutSystem;
using System.Threading.Tasks;

namespace Integration.IBusiness.Integration;

public interface IOutSystemBL : Cyvato.Soldaro.Core.IBusiness.Common.IEntitiesBusinessCommon<OutSystem, OutSystemGetDto, OutSystemEditDto, Application.Common.Pagination.PaginationParam>
{
	Task<GeneralResponse> GetOutSystem();

	
}
