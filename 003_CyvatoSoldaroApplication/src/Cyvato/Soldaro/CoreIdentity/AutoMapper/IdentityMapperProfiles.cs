using AutoMapper;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.CoreIdentity.Dtos;

namespace Cyvato.Soldaro.CoreIdentity.AutoMapper;

public class IdentityMapperProfiles : Profile
{
    public IdentityMapperProfiles()
    {
        CreateMap<TbUser, UserDto>()
            .ForMember(dest => dest.EmployeeName, opt => opt.MapFrom(src => src.EmployeeCodeNavigation.EmployeeName));
        // The key stays as loaded: Identity updates the tracked user in place.
        CreateMap<UserEditDto, TbUser>()
            .ForMember(dest => dest.Id, opt => opt.Ignore());
    }
}
