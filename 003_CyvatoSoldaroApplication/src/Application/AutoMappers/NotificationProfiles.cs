/*
 * Registers AutoMapper maps between notification, mail and WhatsApp entities and their DTOs. Most
 * members map by matching names, and a few are computed explicitly.
 */
using System;
using System.Linq;
using AutoMapper;
using Application.Dtos.Integration;
using Cyvato.Soldaro.Core.Entities.Integration;
using Integration.Dto.MailApp;

namespace Application.AutoMappers
{

    public class NotificationProfiles : Profile
    {
        public NotificationProfiles()
        {
            CreateMap<Notification, NotificationGetDto>()
            .ForMember(dest => dest.TypeName, opt => opt.MapFrom(src => src.Type.ToString()));  
            
            CreateMap<Mail, MailAppGetDto>();

            // ReverseMap also maps a Mail back to a MailEditDto.
            CreateMap<MailEditDto, Mail>().ReverseMap();

            CreateMap<MailRegisterDto, Mail>()
            .ForMember(dest => dest.MessageSent, x => x.MapFrom(src => src.MessageSent ?? DateTime.Now));
            // Only the first id in RecipientsId is kept, and an empty list yields the default
            // value.
            CreateMap<MailRegisterMoreDto, Mail>()
        .ForMember(dest => dest.RecipientId, x => x.MapFrom(src => src.RecipientsId.FirstOrDefault()));
            // WhatsApp Integration - using Core.Entities.Integration
            CreateMap<Cyvato.Soldaro.Core.Entities.Integration.WhatsApp, global::Integration.Dto.WhatsApp.WhatsAppGetDto>();

            CreateMap<global::Integration.Dto.WhatsApp.WhatsAppEditDto, Cyvato.Soldaro.Core.Entities.Integration.WhatsApp>().ReverseMap();
        }
    }
}
