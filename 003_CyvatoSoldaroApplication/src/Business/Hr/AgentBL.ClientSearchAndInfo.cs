/*
 * Serves client (agent) lookups and two status toggles for the HR agent business logic. Searches
 * and dropdowns start from company-type clients and narrow them to a salesperson's own clients
 * based on the current user's employee record. GetClientInfo loads a client and its locations,
 * then runs ValidateClientFields. An incomplete or invalid client gets HandleValidationErrors;
 * otherwise GetDept computes the live balance and HandleValidClient shapes the answer.
 * HandleAgentFiles and UpdateFile replace uploaded documents on an entity, and UpdateActive
 * publishes a notification when a client is deactivated.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Application.Mediator.Commands;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using MediatR;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Order;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public partial class AgentBL : LookUpBusinessCommon<TbAgent, AgentDto, AgentEditDto, AgentParam>, IAgentBL
    {
        public async Task<GeneralResponse> GetClientSearch(SearchAgentParam param)
        {

            // The base query holds only company clients, so individual clients never appear in
            // search results, whatever the search text.
            IQueryable<TbAgent> clientsQ = _iCommonUOW.AgentRepo.GetAll(a => a.ClientType == ClientType.Company);

            // The current user's employee row is needed only to read its EmployeeGroup for the
            // narrowing below; a null result leaves the query unfiltered.
            var employee = await _iCommonUOW.EmployeeRepo
                .GetAll()
                .Include(e => e.EmployeeSalesCities)
                .FirstOrDefaultAsync(e => e.EmployeeCode == _iCurrentUser.EmployeeId);


            // Admins see every company client. Other users are narrowed only when they have an
            // employee record whose group is SalesPerson; users with no matching employee record are
            // not narrowed.
            if (_iCurrentUser.UserType != UserType.Admin && employee != null)
            {
                if (employee.EmployeeGroup == UserType.SalesPerson)
                {
                    clientsQ = clientsQ.Where(s => s.SalesPersonId == _iCurrentUser.EmployeeId);
                }
            }


            List<object> clients = new List<object>();

            // With a null param the query is never run and the response carries an empty list.
            if (param != null)
            {
                param.Search = param.Search?.Trim();

                if (!string.IsNullOrEmpty(param.Search))
                {
                    // The presence of any digit chooses the match mode. For example, "0551" is
                    // matched against the client code (as text), Mobile and VATNumber, while
                    // "north" is matched only against AgentName.
                    if (param.Search.Any(char.IsDigit))
                    {
                        clientsQ = clientsQ
                        .Where(c => c.AgentCode.ToString().Contains(param.Search)
                        || c.Mobile.Contains(param.Search)
                        || c.VATNumber.Contains(param.Search));
                    }
                    else
                    {
                        clientsQ = clientsQ
                     .Where(c => c.AgentName.Contains(param.Search));
                    }
                }



                if (param.ClientId.HasValue)
                {
                    // This stacks with the text filter, so a ClientId that does not also match the
                    // search text gives no rows.
                    clientsQ = clientsQ.Where(a => a.AgentCode == param.ClientId);
                }



                // Paging is one-based: PageNumber 3 with PageSize 20 skips 40 rows and takes the
                // next 20. Each row becomes an anonymous object of id, name and DisplayName, with
                // both names set to AgentName.
                clients = await clientsQ.Distinct()
                .Skip((param.PageNumber - 1) * param.PageSize)
                .Take(param.PageSize)
                .Select(a => (object)new
                {
                    id = a.AgentCode,
                    name = a.AgentName,
                    DisplayName = a.AgentName,
                })
                .ToListAsync();
            }




            return _iGeneralResponseMessageService.SuccessMessage(clients); ;
        }



        public async Task<GeneralResponse> GetClientLocations(int id)
        {
            // Each location is projected in the query, choosing the Arabic or English city and
            // district name from the current user's language. A missing city or area gives an
            // empty string rather than null, and a client with no locations gives an empty list.
            var locations = await _iCommonUOW.AgentLocationRepo
                .GetAll()
                .Where(l => l.AgentCode == id)
                .Select(cl => new ClientLocationDto()
                {
                    Id = cl.Id,
                    Lng = cl.Lng,
                    Lat = cl.Lat,
                    AreaName = cl.CityCodeNavigation != null ? (_iCurrentUser.IsArabic ? cl.CityCodeNavigation.CityName : cl.CityCodeNavigation.EnName) : "",
                    PostalCode = cl.PostalCode,
                    DistrictName = cl.Area != null ? (_iCurrentUser.IsArabic
                    ? cl.Area.DistrictName : cl.Area.DistrictEn) : "",
                    BuildingNumber = cl.BuildingNumber,
                    StreetName = cl.StreetName,
                    Area = cl.AreaId,
                })
                .ToListAsync();

            return _iGeneralResponseMessageService.SuccessMessage(locations);
        }

        public async Task<GeneralResponse> GetAgentTypeCount()
        {
            // Both counts run as separate queries over the same non-deleted filter, so the totals
            // can shift between them if rows change meanwhile.
            var client = _iCommonUOW.AgentRepo.GetAll(a => !a.IsDeleted);
            var countIndividual = await client.CountAsync(a => a.ClientType == ClientType.Individual);
            var countCompany = await client.CountAsync(a => a.ClientType == ClientType.Company);
            var response = new
            {
                countIndividual,
                countCompany
            };

            return _iGeneralResponseMessageService.SuccessMessage(response);
        }

        public async Task<GeneralResponse> GetClientSummary(int clientId)
        {
            // Unlike GetClientInfo, this lookup also requires the client to be active and not
            // deleted. An inactive or deleted client gets the same not-found error as a missing
            // one.
            var client = await _iCommonUOW.AgentRepo.GetAll()
              .Where(c => c.AgentCode == clientId && c.IsActive && !c.IsDeleted)
              .Include(c => c.TbAgentLocations)
              .FirstOrDefaultAsync();

            if (client == null)
            {
                return _iGeneralResponseMessageService
                        .ErrorMessage(_localizer["notfound"]);
            }

            // The locations collection is replaced with a fresh load from the location repository,
            // and the DTOs below are built from that list.
            client.TbAgentLocations = (await _iCommonUOW
                .AgentLocationRepo.GetAllAsync(a => a.AgentCode == clientId)).ToList();


            // This projection runs in memory on the loaded locations. The null checks mean that
            // city or area names come out as empty strings whenever those navigations are not
            // populated on the loaded rows.
            var locationDto = client.TbAgentLocations.Select(cl => new ClientLocationDto()
            {
                Id = cl.Id,
                Lng = cl.Lng,
                Lat = cl.Lat,
                AreaName = cl.CityCodeNavigation != null ? (_iCurrentUser.IsArabic ? cl.CityCodeNavigation.CityName : cl.CityCodeNavigation.EnName) : "",
                PostalCode = cl.PostalCode,
                DistrictName = cl.Area != null ? (_iCurrentUser.IsArabic
                    ? cl.Area.DistrictName : cl.Area.DistrictEn) : "",
                BuildingNumber = cl.BuildingNumber,
                StreetName = cl.StreetName,
                Area = cl.AreaId,

            })
            .ToList();

            // LocationId is the first loaded location's Id, or 0 when the client has none. Balance
            // is the stored Dept value, not the computed total that GetDept produces.
            ClientSummary clientSummary = new ClientSummary()
            {
                Id = client.AgentCode,
                LocationId = client?.TbAgentLocations?.FirstOrDefault()?.Id ?? 0,
                Location = locationDto,
                Name = client.AgentName,
                Balance = client.Dept,
            };
            return _iGeneralResponseMessageService
                    .SuccessMessage(clientSummary);
        }

        public async Task<GeneralResponse> GetClientInfo(int id)
        {

            // No active or deleted filter applies here, so any client code that exists is
            // returned.
            var client = await _iCommonUOW.AgentRepo.GetAll(a => a.AgentCode == id, d => d.CityCodeNavigation, s => s.TbAgentLocations, d => d.ClientGroup, d => d.PriceList).FirstOrDefaultAsync();
            if (client == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }

            client.TbAgentLocations = (await _iCommonUOW.AgentLocationRepo.GetAllAsync(a => a.AgentCode == id)).ToList();

            var validationErrors = ValidateClientFields(client);

            // A client flagged incomplete takes the validation branch even when the list of
            // missing fields is empty. UpdateComplete toggles that flag.
            if (validationErrors.Any() || client.IsComplete == false)
                return HandleValidationErrors(client, validationErrors);

            // The stored Dept is passed in as the opening balance, and the returned figure becomes
            // Balance in the valid response.
            var validClient = await GetDept(client.AgentCode, client.Dept);

            return HandleValidClient(client, validClient);
        }

        /// <summary>
        /// The balance is total invoice Net plus the given opening balance minus total collection
        /// Cost. For example, invoices of 1500, opening 200 and collections of 700 give 1000.
        /// </summary>
        private async Task<decimal> GetDept(int clientId, decimal balance)
        {
            var invoices = await _iCommonUOW.InvoiceMasterRepo.GetAll()
             .Where(a => a.ClientId == clientId)
             .SumAsync(a => a.Net);
            var collections = await _iCommonUOW.ClientCollectionRepo.GetAll()
             .Where(a => a.ClientId == clientId)
             .SumAsync(a => a.Cost);

            var result = invoices + balance - collections;

            return result;
        }

        /// <summary>
        /// The client is loaded without change tracking, so edits to the returned object are not
        /// saved by SaveAllAsync unless it is attached again. Its locations are reloaded from the
        /// location repository.
        /// </summary>
        private async Task<TbAgent?> GetClientById(int id)
        {
            var client = await _iCommonUOW.AgentRepo.GetAll(a => a.AgentCode == id, a => a.ClientGroup, s => s.TbAgentLocations)
                .AsNoTracking().FirstOrDefaultAsync();
            if (client == null)
                return null;
            client.TbAgentLocations = (await _iCommonUOW.AgentLocationRepo.GetAllAsync(a => a.AgentCode == client.AgentCode)).ToList();
            return client;
        }

        /// <summary>
        /// The shape exposes every field the form needs to be completed, including all document
        /// paths. Coordinates come from the first location and are null when the client has none.
        /// </summary>
        private GeneralResponse HandleValidationErrors(TbAgent client, List<string> validationErrors)
        {
            var location = client.TbAgentLocations.FirstOrDefault();

            var clientDto = new
            {
                AgentCode = client.AgentCode,
                AgentName = client.AgentName,
                Lng = location?.Lng,
                Lat = location?.Lat,
                CommercialRegistrationNumber = client.CommercialRegistrationNumber,
                VATNumber = client.VATNumber,
                GraduateNumber = client.GraduateNumber,
                Mobile = client.Mobile,
                ClientGroupId = client.ClientGroupId,
                CustomerSize = client.CustomerSize,
                ExternalPhotoPath = client.ExternalPhotoPath,
                BuildingNumber = client.BuildingNumber,
                SubNumber = client.SubNumber,
                PostalCode = client.PostalCode,
                District = client.District,
                CityCode = client.CityCode,
                CommercialRegisterPath = client.CommercialRegisterPath,
                MunicipalLicensePath = client.MunicipalLicensePath,
                NationalAddressProofPath = client.NationalAddressProofPath,
                OwnerIdPath = client.OwnerIdPath,
                VATCertificatePath = client.VATCertificatePath,
                DealAgreementPath = client.DealAgreementPath,
                NationalAddress = client.NationalAddress
            };

            // This is sent as a success response with IsValid false, so callers must read IsValid
            // rather than the response status to find an incomplete client.
            var responseDto = new FieldValidationError { IsValid = false, Client = clientDto, Errors = validationErrors };

            return _iGeneralResponseMessageService.SuccessMessage(responseDto);
        }


        private GeneralResponse HandleValidClient(TbAgent client, decimal dept)
        {
            // CreditLimit and PricingPolicyId fall back to 0 when unset. PricingPolicy and
            // ClientGroupName fall back to null when those navigations are absent.
            var clientDto = new
            {
                AgentCode = client.AgentCode,
                AgentName = client.AgentName,
                Balance = dept,
                PricingPolicy = client.PriceList?.Name,
                PricingPolicyId = client.PriceListId ?? 0,
                VATNumber = client.VATNumber,
                ClientType = client.ClientType,
                Mobile = client.Mobile,
                Email = client.Email,
                CityName = client.CityCodeNavigation.CityName,
                CreditLimit = client.CreditLimit ?? 0,
                NationalAddress = client.NationalAddress,
                ClientGroupName = client.ClientGroup?.NameAr,
                ClientGroupId = client.ClientGroupId,
                CustomerPaymentTerms = client.CustomerPaymentTerms,
                LogoPath = client.LogoPath,
                DiscountType = client.DiscountType,
                Discount = client.Discount,
                AlertMessage = client.AlertMessage
            };

            var responseDto = new FieldValidationError { IsValid = true, Client = clientDto };
            return _iGeneralResponseMessageService.SuccessMessage(responseDto);
        }

        /// <summary>
        /// Each missing field adds a camelCase key naming the form field; the keys are not
        /// messages. A whitespace-only string counts as missing, and an empty list means the client
        /// passed.
        /// </summary>
        public List<string> ValidateClientFields(TbAgent client)
        {
            var validationErrors = new List<string>();

            if (string.IsNullOrWhiteSpace(client.AgentName))
                validationErrors.Add("agentName");

            if (string.IsNullOrWhiteSpace(client.VATNumber))
                validationErrors.Add("vatNumber");

            if (!client.ClientGroupId.HasValue)
                validationErrors.Add("clientGroupName");

            if (string.IsNullOrWhiteSpace(client.ExternalPhotoPath))
                validationErrors.Add("externalPhotoPath");

            if (string.IsNullOrWhiteSpace(client.CommercialRegisterPath))
                validationErrors.Add("commercialRegisterPath");

            if (string.IsNullOrWhiteSpace(client.MunicipalLicensePath))
                validationErrors.Add("municipalLicensePath");

            if (string.IsNullOrWhiteSpace(client.NationalAddressProofPath))
                validationErrors.Add("nationalAddressProofPath");

            if (string.IsNullOrWhiteSpace(client.VATCertificatePath))
                validationErrors.Add("vatCertificatePath");

            if (string.IsNullOrWhiteSpace(client.PostalCode))
                validationErrors.Add("postalCode");

            if (string.IsNullOrWhiteSpace(client.PostalCode))
                validationErrors.Add("postalCode");

            if (string.IsNullOrWhiteSpace(client.BuildingNumber))
                validationErrors.Add("buildingNumber");

            if (string.IsNullOrWhiteSpace(client.SubNumber))
                validationErrors.Add("subNumber");

            if (string.IsNullOrWhiteSpace(client.District))
                validationErrors.Add("district");

            // The location check reads the client's own Lat field, not its location rows, and only
            // an empty or null value fails it.
            if (string.IsNullOrEmpty(client.Lat))
                validationErrors.Add("location");

            return validationErrors;
        }

        /// <summary>
        /// The dto is dynamic, so the property names in the table are resolved at run time and must
        /// match the dto and entity members exactly. A mismatch only fails when this method runs.
        /// </summary>
        private void HandleAgentFiles(dynamic dto, TbAgent entity, Dictionary<string, string> oldFiles = null)
        {
            var fileMappings = new List<FileMapping>
        {
            new FileMapping("ExternalPhotoPath", "ExternalPhoto", "ExternalPhotoPath", 
                ImageType.Agent),

            new FileMapping("CommercialRegisterPath", "CommercialRegister", 
                "CommercialRegisterPath", ImageType.SupplierDocument),

            new FileMapping("MunicipalLicensePath", "MunicipalLicense", "MunicipalLicensePath", 
                ImageType.SupplierDocument),

            new FileMapping("NationalAddressProofPath", "NationalAddressProof", 
                "NationalAddressProofPath", ImageType.SupplierDocument),

            new FileMapping("OwnerIdPath", "OwnerId", "OwnerIdPath", 
                ImageType.SupplierDocument),

            new FileMapping("VATCertificatePath", "VATCertificate", "VATCertificatePath", 
                ImageType.SupplierDocument),

            new FileMapping("DealAgreementPath", "DealAgreement", "DealAgreementPath", 
                ImageType.SupplierDocument),

            new FileMapping("LogoPath", "Logo", "LogoPath", 
                ImageType.SupplierDocument)
        };
            // Each mapping is handled on its own: the old path to delete, any new upload and the
            // path the dto carries are all resolved for that one document, and the result is
            // written back to the entity.
            foreach (var mapping in fileMappings)
            {
                string oldPath;
                string entityPath = mapping.GetEntityValue(entity);
                // A path in oldFiles under the entity property name is used as the file to delete
                // in place of the entity's current value.
                if (oldFiles != null && oldFiles.TryGetValue(mapping.EntityProperty, out oldPath))
                    oldPath = oldPath;
                else
                    oldPath = entityPath;

                var file = mapping.GetFileValue(dto);
                string existingPath = mapping.GetPathValue(dto) as string;

                var newPath = UpdateFile(
                    file,
                    existingPath,
                    oldPath,
                    mapping.ImageType
                );

                // The entity field is always overwritten, so a mapping with no upload and no path
                // in the dto leaves that field null.
                mapping.SetEntityValue(entity, newPath);
            }
        }

        /// <summary>
        /// An upload removes the old file first, when there is one, then stores the new file and
        /// returns its path. Without an upload, the dto's existing path is kept, and an empty one
        /// becomes null.
        /// </summary>
        private string UpdateFile(IFormFile newFile, string existingPath, string oldPath, ImageType imageType)
        {
            if (newFile != null)
            {
                if (!string.IsNullOrEmpty(oldPath))
                    _imageManager.RemoveFile(oldPath);

                return _imageManager.CreateImage(newFile, imageType);
            }

            return !string.IsNullOrEmpty(existingPath) ? existingPath : null;
        }

        public async Task<GeneralResponse> GetClientDropDown(SearchDropdwonParam param)
        {

            // Uses the same company-only base set and the same salesperson narrowing as
            // GetClientSearch, but only name matching and no paging, so every match is returned.
            IQueryable<TbAgent> clientsQ = _iCommonUOW.AgentRepo.GetAll(a => a.ClientType == ClientType.Company);

            var employee = await _iCommonUOW.EmployeeRepo
                .GetAll()
                .Include(e => e.EmployeeSalesCities)
                .FirstOrDefaultAsync(e => e.EmployeeCode == _iCurrentUser.EmployeeId);


            // Same visibility rule as the search: only SalesPerson employees are limited to their own
            // clients.
            if (_iCurrentUser.UserType != UserType.Admin && employee != null)
            {
                if (employee.EmployeeGroup == UserType.SalesPerson)
                {
                    clientsQ = clientsQ.Where(s => s.SalesPersonId == _iCurrentUser.EmployeeId);
                }
            }


            List<object> clients = new List<object>();

            if (param != null)
            {
                param.Search = param.Search?.Trim();
                clientsQ = clientsQ.Where(c => c.AgentName.Contains(param.Search));
                // Besides id and names, each row carries the pricing, group, credit and payment
                // fields the caller needs once a client is picked. TotalDebts is the stored Dept,
                // not the GetDept total.
                clients = await clientsQ
                .Select(a => (object)new 
                {
                    id = a.AgentCode,
                    name = a.AgentName,
                    DisplayName = a.AgentName,
                    a.IsComplete,
                    a.PriceListId,
                    priceListName = a.PriceList.Name,
                    a.ClientType,
                    GroupId = a.ClientGroupId,
                    GroupName = a.ClientGroup.NameAr,
                    a.PaidCreditLimit,
                    a.PaymentMethodId,
                    a.CreditLimit,
                    TotalDebts = a.Dept,
                    a.SalesPersonId
                })
                .ToListAsync();
            }




            return _iGeneralResponseMessageService.SuccessMessage(clients); ;
        }

        public async Task<GeneralResponse> UpdateActive(int id)
        {
            var customer = await _repo.GetAll()
                .FirstOrDefaultAsync(a => a.AgentCode == id);

            if (customer == null)
            {
                return _iGeneralResponseMessageService
                        .ErrorMessage(_localizer["notfound"]);
            }
            
            // The prior state is captured before the toggle so that only a change from active to
            // inactive triggers the notification; reactivating publishes nothing.
            bool wasActive = customer.IsActive;
            customer.IsActive = !customer.IsActive;
            
            _repo.Update(customer);
            // The change is saved before publishing, so handlers see the updated state in storage.
            await _repo.SaveAllAsync();

            if (wasActive && !customer.IsActive)
            {
                // The notification runs on a background task that the request does not await, and
                // it is given the same entity instance. The success response does not depend on
                // whether publishing succeeds.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await _mediator.Publish(new CustomerStatusChangedNotification(customer));
                    }
                    catch (Exception)
                    {
                    }
                });
            }

            return _iGeneralResponseMessageService.SuccessMessage();
        }

        public async Task<GeneralResponse> UpdateComplete(int id)
        {
            var customer = await _repo.GetAll()
                .FirstOrDefaultAsync(a => a.AgentCode == id);

            if (customer == null)
            {
                return _iGeneralResponseMessageService
                        .ErrorMessage(_localizer["notfound"]);
            }

            // Flipping this flag decides whether GetClientInfo returns the validation shape or the
            // valid shape for this client.
            customer.IsComplete = !customer.IsComplete;

            _repo.Update(customer);
            await _repo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage();
        }
    }
}
