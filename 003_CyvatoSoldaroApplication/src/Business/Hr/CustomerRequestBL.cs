/*
 * Manages customer account requests, from intake and edits through review to turning approved
 * requests into agent records. Get and GetByIdAsync read requests with their client group, city,
 * creator and last modifier, and Get narrows the query with Filter and then orders it with Sort
 * before paging. Register and Send both write through the shared unit of work inside a transaction
 * and then open an approval request for the row. Uploaded documents go through the image manager,
 * which returns the stored paths. ActivatePendingAgents later copies approved requests that carry
 * an Odoo reference into new agents and gives each one the next agent code.
 */
using AutoMapper;

using Application.IBusiness.Common;

using Cyvato.Soldaro.Application.Dtos.CustomerRequest;
using Cyvato.Soldaro.Application.IBusiness.Finance;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Customers;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;

using LinqKit;

using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

using System.Linq.Expressions;
using System.Reflection;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    /// <summary>
    /// Business layer for customer requests; the base class supplies the shared repository, mapper,
    /// current user, localizer, response builder and clock that the methods below use.
    /// </summary>
    public class CustomerRequestBL : EntitiesBusinessCommon<CustomerRequest, CustomerRequestGetDto, CustomerRequestEditDto, CustomerRequestParam>, ICustomerRequestBL
    {
        /// <summary>
        /// Unit of work that exposes the agent, city, client group and request repositories, the
        /// transaction and the shared save.
        /// </summary>
        private readonly ICommonUOW _commonUOW;
        private readonly IImageManager _imageManager;
        private readonly IRolePermission _iRolePermission;
        private readonly IApprovalRequestManager _approvalRequestManager;
        /// <summary>
        /// The base class gets commonUOW.CustomerRequestRepo as its repository, so _repo and
        /// _commonUOW.CustomerRequestRepo are the same repository and one SaveAllAsync covers
        /// writes made through either.
        /// </summary>
        public CustomerRequestBL(ICommonUOW commonUOW,
                                 IMapper mapper,
                                 ICurrentUser accssor,
                                 ILogCustom logger,
                                 IStringLocalizerCustom localizer,
                                 IGeneralResponseMessageService iRepositoryMessage,
                                 IClockService iClockService,
                                 IImageManager imageManager,
                                 IApprovalRequestManager approvalRequestManager,
                                 IRolePermission iRolePermission) : base(commonUOW.CustomerRequestRepo, mapper, accssor, logger, localizer, iRepositoryMessage, iClockService)
        {
            _commonUOW = commonUOW;
            _imageManager = imageManager;
            _approvalRequestManager = approvalRequestManager;
            _iRolePermission = iRolePermission;
        }
        public override async Task<GeneralResponsePagination> Get(CustomerRequestParam paginationParam)
        {

            // Soft-deleted rows are excluded, and the navigations the DTO needs are included
            // before filtering, because Filter and Sort may refer to ClientGroup and City.
            var dataQ = _repo.GetAll(a => !a.IsDeleted,
                                     c => c.ClientGroup, c => c.City, d => d.Creator, l => l.LastModifier);
            // Filter must run before Sort, and both must run before ProjectTo and paging, so that
            // the total count and the page reflect the filtered, ordered set.
            Filter(ref dataQ, paginationParam);
            Sort(ref dataQ, paginationParam);
            var dataDto = await PagedList<CustomerRequestGetDto>.CreateAsync(_mapper.ProjectTo<CustomerRequestGetDto>(dataQ), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(dataDto, dataDto.TotalItems, "DataFound");
        }

        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {

            // A missing row comes back null, which the mapper turns into a null DTO, so the null
            // check below handles the not-found case.
            var dataDto = _mapper.Map<CustomerRequestGetDto>(await _repo.GetByIdAsync(a => a.Id == id
                                                                                       , c => c.ClientGroup, c => c.City, d => d.Creator, l => l.LastModifier
                                                                                       )); ;
            if (dataDto == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }
            return _iGeneralResponseMessageService.SuccessMessage(dataDto);
        }
        public override async Task<GeneralResponse> Register(CustomerRequestEditDto TRegister)
        {
            // The municipal licence number is checked against existing agents, not against other
            // requests, so a second request with the same number is still accepted until one of
            // them becomes an agent.
            if (await _commonUOW.AgentRepo
                                .GetAll(a => a.NumberMunicipalLicense == TRegister.NumberMunicipalLicense)
                                .AnyAsync())
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["NumberMunicipalLicenseFound"]);
            }
            // The transaction is handed to the approval manager below, so the request row and its
            // approval request are written under the same transaction.
            await using (ITransaction? transaction = await _commonUOW.BeginTransactionAsync())
            {
                try
                {
                    var entity = _mapper.Map<CustomerRequest>(TRegister);
                    // الحفظ ادي الصور 
                    entity.ExternalPhotoPath = _imageManager.CreateImage(TRegister.ExternalPhoto, ImageType.CustomerRequestProfile);
                    // Each document is stored before the row is added; the profile photo uses the
                    // profile image type and every other document uses the documents type.
                    entity.CommercialRegisterPath = _imageManager.CreateImage(TRegister.CommercialRegister, ImageType.CustomerRequestDocuments);
                    entity.MunicipalLicensePath = _imageManager.CreateImage(TRegister.MunicipalLicense, ImageType.CustomerRequestDocuments);
                    entity.NationalAddressProofPath = _imageManager.CreateImage(TRegister.NationalAddressProof, ImageType.CustomerRequestDocuments);
                    entity.OwnerIdPath = _imageManager.CreateImage(TRegister.OwnerId, ImageType.CustomerRequestDocuments);
                    entity.VATCertificatePath = _imageManager.CreateImage(TRegister.VATCertificate, ImageType.CustomerRequestDocuments);
                    entity.DealAgreementPath = _imageManager.CreateImage(TRegister.DealAgreement, ImageType.CustomerRequestDocuments);                   
                    // Sets the creation audit fields on the request before it is added.
                    LogRowRegister(ref entity);
                    _commonUOW.CustomerRequestRepo.Add(entity);
                    // The save has to happen before the approval request is created, because
                    // entity.Id is only filled in once the row has been inserted.
                    if (await _commonUOW.SaveAllAsync() <= 0)
                    {
                        return _iGeneralResponseMessageService.ErrorMessage(_localizer["failedit"]);
                    }
                    // The approval request is linked to the new row by its id, with an empty
                    // second argument; a failed approval response is returned to the caller
                    // unchanged.
                    var response = await _approvalRequestManager.CreateApprovalRequestAsync(RequestType.OpenCustomerAccount, "", entity.Id, transaction);
                    if (!response.Success)
                    {
                        return response;
                    }
                    return _iGeneralResponseMessageService.SuccessMessage(entity.Id);
                }
                catch (Exception e)
                {
                    // Any exception becomes an error response that carries the raw exception
                    // message.
                    return _iGeneralResponseMessageService.ErrorMessage(e.Message);
                }
            }
        }
        public async Task<GeneralResponse> Send(int id)
        {
            // The row is loaded without checking IsDeleted, so a soft-deleted request can still be
            // sent.
            var checkFound = await _repo.GetByIdAsync(a => a.Id == id);
            if (checkFound == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
            }
            await using (ITransaction? transaction = await _commonUOW.BeginTransactionAsync())
            {
                try
                {                   
                    // Moves the request to UnderReview and saves it before the approval request is
                    // created, using the same transaction, so both writes are made together.
                    checkFound.Status = RequestPersonStatus.UnderReview;
                    LogRowEdit(ref checkFound);
                    _repo.Update(checkFound);
                    await _commonUOW.SaveAllAsync();
                    // Sending a request opens an OpenCustomerAccount approval request, the same
                    // type that Register creates.
                    var response = await _approvalRequestManager.CreateApprovalRequestAsync(RequestType.OpenCustomerAccount, "", id, transaction);
                    if (!response.Success)
                    {
                        return response;
                    }

                    return _iGeneralResponseMessageService.SuccessMessage();
                }
                catch (Exception e)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(e.Message);
                }
            }

        }
        public override async Task<GeneralResponse> Edit(int id, CustomerRequestEditDto TEdit)
        {
            try
            {
                // Unlike Register and Send, Edit runs without a transaction and creates no
                // approval request.
                var checkFound = await _commonUOW.CustomerRequestRepo.GetByIdAsync(id);
                if (checkFound == null)
                {
                    return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
                }

                // The stored paths are captured before mapping, because mapping TEdit onto the
                // entity may overwrite these path properties with values sent by the client.
                var oldPaths = new Dictionary<string, string?>()
                {
                    { "ExternalPhotoPath", checkFound.ExternalPhotoPath },
                    { "CommercialRegisterPath", checkFound.CommercialRegisterPath },
                    { "MunicipalLicensePath", checkFound.MunicipalLicensePath },
                    { "NationalAddressProofPath", checkFound.NationalAddressProofPath },
                    { "OwnerIdPath", checkFound.OwnerIdPath },
                    { "VATCertificatePath", checkFound.VATCertificatePath },
                    { "DealAgreementPath", checkFound.DealAgreementPath }
                };

                _mapper.Map(TEdit, checkFound);

                // For each document, UpdateFile decides between the new upload, the previously
                // stored path or null, based on the upload and the path field in the DTO.
                checkFound.ExternalPhotoPath = UpdateFile(TEdit.ExternalPhoto, TEdit.ExternalPhotoPath, oldPaths["ExternalPhotoPath"], ImageType.CustomerRequestProfile);
                checkFound.CommercialRegisterPath = UpdateFile(TEdit.CommercialRegister, TEdit.CommercialRegisterPath, oldPaths["CommercialRegisterPath"], ImageType.CustomerRequestDocuments);
                checkFound.MunicipalLicensePath = UpdateFile(TEdit.MunicipalLicense, TEdit.MunicipalLicensePath, oldPaths["MunicipalLicensePath"], ImageType.CustomerRequestDocuments);
                checkFound.NationalAddressProofPath = UpdateFile(TEdit.NationalAddressProof, TEdit.NationalAddressProofPath, oldPaths["NationalAddressProofPath"], ImageType.CustomerRequestDocuments);
                checkFound.OwnerIdPath = UpdateFile(TEdit.OwnerId, TEdit.OwnerIdPath, oldPaths["OwnerIdPath"], ImageType.CustomerRequestDocuments);
                checkFound.VATCertificatePath = UpdateFile(TEdit.VATCertificate, TEdit.VATCertificatePath, oldPaths["VATCertificatePath"], ImageType.CustomerRequestDocuments);
                checkFound.DealAgreementPath = UpdateFile(TEdit.DealAgreement, TEdit.DealAgreementPath, oldPaths["DealAgreementPath"], ImageType.CustomerRequestDocuments);

                LogRowEdit(ref checkFound);

                _commonUOW.CustomerRequestRepo.Update(checkFound);
                await _commonUOW.SaveAllAsync();
                // The success response reuses the successCreated message even though this is an
                // update.
                return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"]);
            }
            catch (Exception e)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["failedit"] + ": " + e.Message);
            }
        }

        public async Task<GeneralResponse> ActivatePendingAgents()
        {
            try
            {
                // Only requests that are Approved and already have an Odoo reference are
                // candidates; City is included because FormatAddress reads City.CityName.
                var pendingRequests = _commonUOW.CustomerRequestRepo
                    .GetAll(cr => cr.Status == RequestPersonStatus.Approved && !string.IsNullOrEmpty(cr.OdooReference),
                        cr => cr.City)
                    .ToList();

                // All non-empty commercial registration numbers of existing agents are loaded into
                // memory, and candidates are matched against them in memory.
                var existingCommercialNumbers = _commonUOW.AgentRepo
                    .GetAll(a => !string.IsNullOrEmpty(a.CommercialRegistrationNumber))
                    .Select(a => a.CommercialRegistrationNumber)
                    .ToList();

                // A request whose commercial registration number already belongs to an agent is
                // skipped, which keeps repeated runs from creating the same agent again.
                var requestsToProcess = pendingRequests
                    .Where(cr => !existingCommercialNumbers.Contains(cr.CommercialRegistrationNumber))
                    .ToList();

                // When nothing is left to process, the response is still a success, carrying the
                // notfound message.
                if (!requestsToProcess.Any())
                {
                    return _iGeneralResponseMessageService.SuccessMessage(_localizer["notfound"]);
                }

                // Each agent is saved inside the loop, so the Max(AgentCode) query in
                // MapCustomerRequestToAgent sees the code given to the previous agent. For
                // example, if the highest code is 41, the first new agent gets 42 and the next one
                // gets 43.
                foreach (var request in requestsToProcess)
                {
                    var agent = MapCustomerRequestToAgent(request);
                    LogRowRegister(ref agent);
                    _commonUOW.AgentRepo.Add(agent);
                    await _commonUOW.AgentRepo.SaveAllAsync(false);
                }
                // Final save through the unit of work after all agents have been added.
                await _commonUOW.SaveAllAsync();

                return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"]);
            }
            catch (Exception e)
            {
                // Errors return e.ToString(), which includes the exception type and stack trace,
                // not only the message.
                return _iGeneralResponseMessageService.ErrorMessage(e.ToString());
            }
        }
        /// <summary>
        /// Builds a new agent from a request; it must be called after earlier agents have been
        /// saved, because it reads the current highest agent code from the database.
        /// </summary>
        private TbAgent MapCustomerRequestToAgent(CustomerRequest request)
        {
             // The cast to int? makes Max return null on an empty table, so the first agent ever
             // created gets code 1.
             var maxCode = _commonUOW.AgentRepo.GetAll().Max(a => (int?)a.AgentCode) ?? 0;
            var nextCode = maxCode + 1;
            // Identity, contact and document-path fields are copied from the request, CityCode
            // takes the request's CityId, the client type is always Company, and money, status and
            // channel fields start empty or zero.
            var agent = new TbAgent
            {
                AgentCode = nextCode,
                AgentName = request.CustomerName,
                CommercialRegistrationNumber = request.CommercialRegistrationNumber,
                GraduateNumber = request.GraduateNumber,
                Mobile = request.PrimaryPhoneNumber,
                Email = "",
                NationalAddress = request.CurrentLocation,
                Address = FormatAddress(request),
                PostalCode = request.PostalCode,
                CityCode = request.CityId,
                ClientGroupId = request.ClientGroupId,
                ClientType = ClientType.Company,
                AgentAddStatusCode = null,
                ChannelCode = null,
                NumberMunicipalLicense = request.NumberMunicipalLicense,
                ExternalPhotoPath = request.ExternalPhotoPath,
                CommercialRegisterPath = request.CommercialRegisterPath,
                MunicipalLicensePath = request.MunicipalLicensePath,
                NationalAddressProofPath = request.NationalAddressProofPath,
                OwnerIdPath = request.OwnerIdPath,
                VATCertificatePath = request.VATCertificatePath,
                DealAgreementPath = request.DealAgreementPath,
                WalletBalance = 0,
                CreditLimit = null,
                IsAgentCare = false,
                IsDisabled = false,
                Notes = "Created from CustomerRequest activation",
                AlertMessage = "",
                Tag = "",
                CustomerPaymentTerms = "",
                GenderName = "",
                Age = null,
                SalesPersonId = null
            };

            return agent;
        }
        /// <summary>
        /// Joins the non-empty address parts with ", ". For example, building "12", no sub number,
        /// district "D" and city "C" give "Building 12, D, C". request.City must be loaded, or
        /// reading CityName fails.
        /// </summary>
        private string FormatAddress(CustomerRequest request)
        {
            var addressParts = new List<string>();

            if (!string.IsNullOrEmpty(request.BuildingNumber))
                addressParts.Add($"Building {request.BuildingNumber}");

            if (!string.IsNullOrEmpty(request.SubNumber))
                addressParts.Add($"Sub {request.SubNumber}");

            if (!string.IsNullOrEmpty(request.District))
                addressParts.Add(request.District);

            if (!string.IsNullOrEmpty(request.City.CityName))
                addressParts.Add(request.City.CityName);

            return string.Join(", ", addressParts);
        }

        public override void Filter(ref IQueryable<CustomerRequest> entities, CustomerRequestParam paginationParam)
        {
            #region Filter
            // The predicate starts as true, and each And below is added to this same starter, so
            // the return value of And does not have to be kept.
            ExpressionStarter<CustomerRequest> conditionFilters = PredicateBuilder.New<CustomerRequest>(true);
            // الشرط الأساسي: العميل غير محذوف
            conditionFilters.And(customer => !customer.IsDeleted);

            // Text filters use Contains, which is a substring match, and are applied only when the
            // parameter is non-empty.
            if (!string.IsNullOrEmpty(paginationParam.CustomerName))
                conditionFilters.And(customer => customer.CustomerName.Contains(paginationParam.CustomerName));

            if (!string.IsNullOrEmpty(paginationParam.CommercialRegistrationNumber))
                conditionFilters.And(customer => customer.CommercialRegistrationNumber.Contains(paginationParam.CommercialRegistrationNumber));

            if (!string.IsNullOrEmpty(paginationParam.GraduateNumber))
                conditionFilters.And(customer => customer.GraduateNumber.Contains(paginationParam.GraduateNumber));


            if (!string.IsNullOrEmpty(paginationParam.PrimaryPhoneNumber))
                conditionFilters.And(customer => customer.PrimaryPhoneNumber.Contains(paginationParam.PrimaryPhoneNumber));

            // A ClientGroupId of 0 means no client-group filter.
            if (paginationParam.ClientGroupId != 0)
                conditionFilters.And(customer => customer.ClientGroupId == paginationParam.ClientGroupId);

            if (!string.IsNullOrEmpty(paginationParam.ClientGroupNameEn))
                conditionFilters.And(customer => customer.ClientGroup.NameEn.Contains(paginationParam.ClientGroupNameEn));
            if (!string.IsNullOrEmpty(paginationParam.ClientGroupNameAr))
                conditionFilters.And(customer => customer.ClientGroup.NameAr.Contains(paginationParam.ClientGroupNameAr));
            // Nullable parameters such as CustomerSize, the dates, Status and OdooSyncDate are
            // applied only when they have a value.
            if (paginationParam.CustomerSize.HasValue)
                conditionFilters.And(customer => customer.CustomerSize == paginationParam.CustomerSize);

            if (!string.IsNullOrEmpty(paginationParam.CurrentLocation))
                conditionFilters.And(customer => customer.CurrentLocation.Contains(paginationParam.CurrentLocation));

            // Date filters
            if (paginationParam.DateFrom.HasValue)
                conditionFilters.And(customer => customer.CreationTime >= paginationParam.DateFrom);

            // Both date bounds are inclusive; a DateTo with a time of midnight leaves out rows
            // created later that same day.
            if (paginationParam.DateTo.HasValue)
                conditionFilters.And(customer => customer.CreationTime <= paginationParam.DateTo);

            // Address filters
            if (!string.IsNullOrEmpty(paginationParam.BuildingNumber))
                conditionFilters.And(customer => customer.BuildingNumber.Contains(paginationParam.BuildingNumber));

            if (!string.IsNullOrEmpty(paginationParam.SubNumber))
                conditionFilters.And(customer => customer.SubNumber.Contains(paginationParam.SubNumber));

            if (!string.IsNullOrEmpty(paginationParam.PostalCode))
                conditionFilters.And(customer => customer.PostalCode.Contains(paginationParam.PostalCode));

            if (!string.IsNullOrEmpty(paginationParam.District))
                conditionFilters.And(customer => customer.District.Contains(paginationParam.District));

            if (!string.IsNullOrEmpty(paginationParam.CityName))
                conditionFilters.And(customer => customer.City.CityName.Contains(paginationParam.CityName));

            if (paginationParam.Status.HasValue)
                conditionFilters.And(customer => customer.Status == paginationParam.Status);

            if (!string.IsNullOrEmpty(paginationParam.RejectReason))
                conditionFilters.And(customer => customer.RejectReason.Contains(paginationParam.RejectReason));

            // OdooSyncDate must match exactly, not as a range.
            if (paginationParam.OdooSyncDate.HasValue)
                conditionFilters.And(customer => customer.OdooSyncDate == paginationParam.OdooSyncDate);

            if (!string.IsNullOrEmpty(paginationParam.OdooReference))
                conditionFilters.And(customer => customer.OdooReference.Contains(paginationParam.OdooReference));

            #endregion

            // Users who hold the viewByCreate permission see only the requests they created; the
            // user id is copied into a local before it is captured in the expression.
            if (_iRolePermission.CheckRoleFound("customerRequest.viewByCreate"))
            {
                var usersIds = _iCurrentUser.Id;
                conditionFilters.And(customer => customer.CreatorId == usersIds);
            }

            // The combined predicate is applied to the query that was passed in, by reference, so
            // the caller's query is replaced.
            entities = entities.Where(conditionFilters);

        }

        public override void Sort(ref IQueryable<CustomerRequest> entities, CustomerRequestParam paginationParam)
        {

            // Custom sorting needs both a property name in FilterType and a direction in SortType;
            // otherwise the newest requests come first.
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                // A lambda x => x.<FilterType> is built at run time. For example, FilterType
                // "CustomerName" gives x => x.CustomerName. A name that is not a property or field
                // of CustomerRequest makes PropertyOrField throw.
                var param = Expression.Parameter(typeof(CustomerRequest), "x");

                // The property to sort by
                var filter = Expression.PropertyOrField(param, paginationParam.FilterType);

                // Create a lambda Expression:  param =>param.userCode
                var filterExpression = Expression.Lambda(filter, param);


                // Only the exact lowercase value "asc" sorts ascending; any other SortType, such
                // as "ASC" or "desc", sorts descending.
                string methodOrder = paginationParam.SortType == "asc" ? nameof(Queryable.OrderBy) : nameof(Queryable.OrderByDescending);

                // get the method OrderBy(id) 
                var orderByMethod = typeof(Queryable).GetMethods().Where(m => m.Name == methodOrder).Single(m => m.GetParameters().Length == 2).MakeGenericMethod(typeof(CustomerRequest), filter.Type);

                // The method is static, so null is passed as the target; the result is cast back
                // to the typed query.
                entities = (IQueryable<CustomerRequest>)orderByMethod.Invoke(null, new object[]
                {
                        entities,
                        filterExpression
                });
            }
            else
            {
                entities = entities.OrderByDescending(a => a.CreationTime);
            }
           
        }

        /// <summary>
        /// Decides which path to store for one document. A new upload removes the old file and
        /// stores the new one. With no upload, a non-empty existingPath keeps the previously stored
        /// oldPath. Otherwise the result is null, so the stored path is cleared.
        /// </summary>
        private string UpdateFile(IFormFile? newFile, string? existingPath, string? oldPath, ImageType imageType)
        {
            if (newFile != null)
            {
                // Remove the old file if it exists
                if (!string.IsNullOrEmpty(oldPath))
                {
                    _imageManager.RemoveFile(oldPath);
                }
                // Create and return the new file path
                return _imageManager.CreateImage(newFile, imageType)!;
            }
            // Keep the stored path if one is provided, or null if not provided
            if (!string.IsNullOrEmpty(existingPath))
            {
                // The client's path value only signals that the file should be kept; the returned
                // path comes from the entity as it was before mapping.
                return oldPath!;
            }
            return null!;
        }
        /// <summary>
        /// Overload for agents that stamps the creation time and creator; it throws if the current
        /// user has no id.
        /// </summary>
        protected void LogRowRegister(ref TbAgent entity)
        {
            entity.CreatedDate = _iClockService.Now;
            entity.CreatedBy = _iCurrentUser.Id!.Value!;
        }

        public async Task<GeneralResponse> GetLookups()
        {
            // Client-group options include only active, non-deleted groups and use the Arabic name
            // as the label.
            var _clientGroup = await _commonUOW.ClientGroupRepo
                .GetAll(a => !a.IsDeleted && a.IsActive)
                .Select(a => new { id = a.Id, name = a.NameAr })
                .ToListAsync();

            // City options use CityCode, not the row id, as the value.
            var _city = await _commonUOW.CityRepo
                .GetAll(a => !a.IsDeleted)
                .Select(a => new { id = a.CityCode, name = a.CityName })
                .ToListAsync();
            // Customer-size options come from the CustomerSize enum values.
            List<EnumValueDto> customerSizes = CommonExtenion.GetEnumList<CustomerSize>(); 
            return _iGeneralResponseMessageService.SuccessMessage(new
            {
                CityList = _city,
                CustomerSize = customerSizes,
                ClientGroupList = _clientGroup
            });
        }

        /// <summary>
        /// Counts requests for the dashboard, applying the same own-rows rule as Filter to users
        /// with the viewByCreate permission.
        /// </summary>
        public async Task<GeneralResponse> GetRequestCount()
        {
            var customerRequestQ = _commonUOW.CustomerRequestRepo
                             .GetAll(a => !a.IsDeleted);
            if (_iRolePermission.CheckRoleFound("customerRequest.viewByCreate"))
            {
                customerRequestQ = customerRequestQ.Where(o => o.CreatorId == _iCurrentUser.Id); ;
            }
            // Every count reuses the same filtered query and sends its own database query, so four
            // counts make four round trips.
            var totalCustomerRequest = await customerRequestQ.CountAsync();
            var PresentRequest = await customerRequestQ.CountAsync(a => a.Status == RequestPersonStatus.UnderReview);
            var SignedRequest = await customerRequestQ.CountAsync(a => a.Status == RequestPersonStatus.Approved);
            // RejectedAndBlocked counts only rows whose status is Rejected.
            var RejectedAndBlocked = await customerRequestQ.CountAsync(a => a.Status == RequestPersonStatus.Rejected);

            var count = new
            {
                TotalCustomerRequest = totalCustomerRequest,
                PresentRequest,
                SignedRequest,
                RejectedAndBlocked
            };

            return _iGeneralResponseMessageService.SuccessMessage(count);
        }
       
    }
}
