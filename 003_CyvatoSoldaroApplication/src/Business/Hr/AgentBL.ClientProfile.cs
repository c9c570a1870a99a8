/*
 * Reads agent records for two client views. One view builds a single profile by projecting an
 * agent row and its city, price list, client group and sales person names into a ClientProfileDto,
 * then passes it to CheckPrecentage. The other serves a name search for a dropdown, returning up
 * to 25 agents. Both wrap their results through the general response message service, with a
 * status code alongside.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.Dtos.Lookup;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Pagination;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Infrastructure.DbContextFolder;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using System.Linq.Expressions;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public partial class AgentBL(My_DbContext _dbContext, IGeneralResponseMessageService _iGeneralResponseMessageService, ICurrentUser _iCurrentUser, IMapper _IMapper,
           IStringLocalizer<Soldaro.Lang.Lang> _localizer
) : Infrastructure.Services.Common.LookUpBusinessCommon<TbAgent, AgentDto, AgentEditDto, AgentParam>(_dbContext, _iGeneralResponseMessageService, _iCurrentUser, _localizer), IAgentBL
    {

        /// <summary>
        /// Matches on AgentCode, so id is the agent's code. A missing agent gives a localized
        /// "notfound" error with status 400 instead of a profile.
        /// </summary>
        public async Task<GeneralResponse> GetClientProfile(int id)
        {
            // Related names are read inside the Select, so only the projected columns are fetched.
            // CustomerSizeName is the text form of CustomerSize. Precentage starts at 0 and is
            // only set afterwards by CheckPrecentage. FirstOrDefaultAsync yields null when no
            // agent has the code.
            var item = await _dbContext.TbAgents.Where(a => a.AgentCode == id).
                 Include(c => c.CityCodeNavigation)
                    .Include(c => c.ChannelCodeNavigation)
                    .Include(c => c.AgentAddStatusCodeNavigation)
                    .Include(c => c.SalesPerson)
                    .Include(c => c.PriceList)
                    .Include(c => c.ClientGroup)
                    .Include(c => c.ClientContacts)
                   .Select(a => new ClientProfileDto
                   {
                       Id = a.AgentCode,
                       Name = a.AgentName,
                       LogoPath = a.LogoPath,
                       Mobile = a.Mobile,
                       CityName = a.CityCodeNavigation.CityName,
                       PriceListName = a.PriceList.Name,
                       ClientGroupName = a.ClientGroup.NameAr,
                       SalesPersonName = a.SalesPerson.EmployeeName,
                       CommercialRegistrationNumber = a.CommercialRegistrationNumber,
                       CreditLimit = a.CreditLimit,
                       VatNumber = a.VATNumber,
                       OdooId = a.OdooId,
                       CustomerPaymentTerms = a.CustomerPaymentTerms,
                       InvoiceDayDue = a.InvoiceDayDue,
                       Lng = a.Lng,
                       Lat = a.Lat,
                       ExternalPhotoPath = a.ExternalPhotoPath,
                       CommercialRegisterPath = a.CommercialRegisterPath,
                       MunicipalLicensePath = a.MunicipalLicensePath,
                       NationalAddressProofPath = a.NationalAddressProofPath,
                       OwnerIdPath = a.OwnerIdPath,
                       VATCertificatePath = a.VATCertificatePath,
                       BuildingNumber = a.BuildingNumber,
                       DealAgreementPath = a.DealAgreementPath,
                       SubNumber = a.SubNumber,
                       District = a.District,
                       CustomerSizeName = a.CustomerSize.ToString(),
                       IsComplete = a.IsComplete,
                       Precentage = 0,
                   }).FirstOrDefaultAsync();
            if (item == null)
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            // Runs on the materialized DTO after the query, so it works on the loaded values
            // rather than in the database.
            CheckPrecentage(item);

            return _iGeneralResponseMessageService.SuccessMessage(item, "", 200);
        }
        /// <summary>
        /// Searches by name for a dropdown and always answers 200, even when nothing matches.
        /// </summary>
        public async Task<GeneralResponse> GetClientLookUp(SearchDropdwonParam param)
        {
            // An empty Name matches every agent. Only agents with a positive AgentCode are
            // included, sorted by name and cut to the first 25. Each row carries the code, name,
            // client group name, and an hq flag. The flag is the string "true" only when
            // ChannelCode is 5 and SalesPersonCode is 10003, otherwise "false".
            var data = await _dbContext.TbAgents.AsNoTracking()
                   .Where(
                   a => (param.Name == "" || a.AgentName.Contains(param.Name)))
                   .OrderBy(a => a.AgentName).Where(a => a.AgentCode > 0)
                      .Select(a => new bg<int, string, string, string>
                      {
                          v = a.AgentCode,
                          name = a.AgentName,
                          group = a.ClientGroup.NameAr,
                          hq = a.ChannelCode == 5 && a.SalesPersonCode == 10003 ? "true" : "false"
                      })
                       .Take(25)
                     .ToListAsync();

            // The second pass runs only when the first finds nothing. It lowercases both sides, so
            // a search for "AL" matches "Alpha Store" even if the first comparison was
            // case-sensitive.
            if (data.Count <= 0)
            {
                data = await _dbContext.TbAgents.AsNoTracking()
                     .Where(
                     a => (param.Name == "" || a.AgentName.ToLower().Contains(param.Name.ToLower())))
                     .OrderBy(a => a.AgentName).Where(a => a.AgentCode > 0)
                        .Select(a => new bg<int, string, string, string>
                        {
                            v = a.AgentCode,
                            name = a.AgentName,
                            group = a.ClientGroup.NameAr,
                            hq = a.ChannelCode == 5 && a.SalesPersonCode == 10003 ? "true" : "false"
                        })
                        .Take(25)
                        .ToListAsync();
            }

            // Returns the list, which may still be empty, as a success.
            return _iGeneralResponseMessageService.SuccessMessage(data, "", 200);
        }

    }
}
