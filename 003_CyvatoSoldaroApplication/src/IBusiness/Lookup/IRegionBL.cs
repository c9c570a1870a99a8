/*
 * Region contract that adds no members and inherits IEntitiesBusinessCommon, filtered with
 * RegionParam.
 */
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.IBusiness.Common;

namespace Cyvato.Soldaro.Application.IBusiness.Lookup;

public interface IRegionBL : IEntitiesBusinessCommon<Region, RegionDto, RegionEditDto, RegionParam> { }
