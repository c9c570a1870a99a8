/*
 * Supplies lookup data and profile helpers for agent and client screens. GetClientCompanyInfo
 * loads five lookup lists as id/name pairs and returns them through the general response service.
 * CheckPrecentage scores how complete a client profile is and writes the score back onto the DTO
 * it receives. LogRowEdit stamps audit fields on an agent entity. FileMapping links a DTO's file
 * and path members to a string property on TbAgent, resolving every member by name at runtime.
 */
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity;
using Cyvato.Soldaro.Core.Entities.Integration;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Integration;
using Hangfire;
using Hangfire.Storage;
using LinqKit;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http.Json;
using System.Reflection;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using System.ComponentModel.DataAnnotations;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public partial class AgentBL : LookUpBusinessCommon<TbAgent, AgentDto, AgentEditDto, AgentParam>, IAgentBL
    {
        /// <summary>
        /// Always returns a list holding exactly one ClientInfoDto; the id parameter is not used in
        /// the queries. The five queries are awaited one after another, so each finishes before the
        /// next starts.
        /// </summary>
        public async Task<GeneralResponse> GetClientCompanyInfo(int id)
        {

            var res = new List<ClientInfoDto>()
            {
                new ClientInfoDto()
                {
                    // Organization types and client statuses are read without an IsDeleted filter,
                    // while cities, channels and price lists skip deleted rows. Regions are filled
                    // from the channel repository, keyed by ChannelCode.
                    ClientOrganizationTypes = await _iCommonUOW.ClientOrganizationTypeRepo.GetAll().Select(a=>new {
                        id=a.ClientOrganizationTypeCode,
                        name=a.ClientOrganizationTypeName
                    }).ToListAsync(),
                    Cities = await _iCommonUOW.CityRepo.GetAll(a=>!a.IsDeleted).Select(a=>new {
                        id=a.CityCode,
                        name=a.CityName
                    }).ToListAsync(),
                    Regions = await _iCommonUOW.ChannelRepo.GetAll(a=>!a.IsDeleted).Select(a=>new {
                        id=a.ChannelCode,
                        name=a.ChannelName
                    }).ToListAsync(),
                    CustomerActivities = await _iCommonUOW.ClientStatusRepo.GetAll().Select(a=>new {
                        id=a.ClientStatusCode,
                        name=a.ClientStatusName
                    }).ToListAsync(),
                    PriceList = await _iCommonUOW.PriceListMasterRepo.GetAll(a=>!a.IsDeleted).Select(a=>new {
                        id=a.Id,
                        name=a.Name
                    }).ToListAsync()
                }
            };

            return _iGeneralResponseMessageService.SuccessMessage(res);
        }

        /// <summary>
        /// Ten independent checks each add 10, so the score ranges from 0 to 100 in steps of 10.
        /// Example: name, mobile and price list name set, credit limit 500, everything else empty
        /// gives 10 + 10 = 20. Nothing is returned; the caller reads the result from
        /// customer.Precentage.
        /// </summary>
        private void CheckPrecentage(ClientProfileDto customer)
        {
            int percentage = 0;

            // Name, Mobile, and PriceListId (assuming PriceListId is checked as not null or empty)
            if (!string.IsNullOrEmpty(customer.Name) &&
                !string.IsNullOrEmpty(customer.Mobile) &&
                !string.IsNullOrEmpty(customer.PriceListName))
            {
                // All three fields must be non-empty; if any one is missing, this whole 10 is
                // lost.
                percentage += 10;
            }

            // EmpId
            if (!string.IsNullOrEmpty(customer.SalesPersonName))
            {
                percentage += 10;
            }

            // CreditLimit greater than 0
            if (customer.CreditLimit > 0)
            {
                // A zero or negative credit limit earns nothing.
                percentage += 10;
            }

            // Longitude and Latitude
            if (!string.IsNullOrEmpty(customer.Lng) && !string.IsNullOrEmpty(customer.Lat))
            {
                // Both coordinates are required; one alone scores nothing.
                percentage += 10;
            }

            // ExternalPhotoPath
            if (!string.IsNullOrEmpty(customer.ExternalPhotoPath))
            {
                percentage += 10;
            }

            // CommercialRegisterPath
            if (!string.IsNullOrEmpty(customer.CommercialRegisterPath))
            {
                percentage += 10;
            }

            // MunicipalLicensePath
            if (!string.IsNullOrEmpty(customer.MunicipalLicensePath))
            {
                percentage += 10;
            }

            // NationalAddressProofPath
            if (!string.IsNullOrEmpty(customer.NationalAddressProofPath))
            {
                percentage += 10;
            }

            // VATCertificatePath
            if (!string.IsNullOrEmpty(customer.VATCertificatePath))
            {
                percentage += 10;
            }

            // CustomerSizeId
            if (!string.IsNullOrEmpty(customer.CustomerSizeName))
            {
                percentage += 10;
            }


            // Assign the percentage to the customer object
            customer.Precentage = percentage;
        }
        /// <summary>
        /// Only sets the updater id and time from the current user and clock services; it does not
        /// save the entity.
        /// </summary>
        public void LogRowEdit(TbAgent entity)
        {
            entity.UpdatedBy = _iCurrentUser.Id;
            entity.UpdatedDate = _iClockService.Now;
        }

        /// <summary>
        /// All four values are fixed at construction. Because members are found by name, a renamed
        /// or misspelled property makes the reads return null and the write do nothing instead of
        /// failing.
        /// </summary>
        private class FileMapping
        {
            public string EntityProperty { get; }
            public string FileField { get; }
            public string PathField { get; }
            public ImageType ImageType { get; }

            public FileMapping(string entityProperty, string fileField, string pathField, ImageType imageType)
            {
                EntityProperty = entityProperty;
                FileField = fileField;
                PathField = pathField;
                ImageType = imageType;
            }
            public object GetFileValue(object dto) => GetDynamicValue(dto, FileField);
            public object GetPathValue(object dto) => GetDynamicValue(dto, PathField);
            /// <summary>
            /// Returns null when the property is missing or its value is not a string.
            /// </summary>
            public string GetEntityValue(TbAgent entity) =>
                entity.GetType().GetProperty(EntityProperty)?.GetValue(entity) as string;

            /// <summary>
            /// Does nothing when the property is missing; reflection throws if the property exists
            /// but cannot accept a string.
            /// </summary>
            public void SetEntityValue(TbAgent entity, string value) =>
                entity.GetType().GetProperty(EntityProperty)?.SetValue(entity, value);
            /// <summary>
            /// Looks up the member on the object's runtime type. A missing member returns null. Any
            /// exception, such as one caused by a null obj, is caught and also returns null, so
            /// callers cannot tell these cases apart.
            /// </summary>
            private object GetDynamicValue(object obj, string memberName)
            {
                try
                {
                    dynamic dynamicObj = obj;
                    dynamic property = dynamicObj.GetType().GetProperty(memberName);
                    return property != null ? property.GetValue(dynamicObj) : null;
                }
                catch
                {
                    return null;
                }
            }
        }
    }

}
