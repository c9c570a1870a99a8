/*
 * Creates approval requests and their approval steps, and carries out the approved results:
 * turning a sales request into an offer order, raising a customer's credit limit, and opening a
 * customer account. A new approval request gets either a fixed, ordered list of steps from its
 * approval setting or a chain of department heads built by walking up the department tree. All
 * reads and writes go through the shared unit of work, so each SaveAllAsync call persists
 * everything added or updated before it. Audit fields are stamped from the current user and the
 * clock service before saving. The approval request must be saved before its steps are built,
 * because the steps need its generated Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Application.IBusiness.Common;
using AutoMapper;
using Core.Common;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Customers;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Application.Dtos.Store;
namespace Cyvato.Soldaro.Application.Manager
{
    /// <summary>
    /// Keeps no per-call state of its own. Entities added or updated through _commonUOW stay
    /// tracked until the next SaveAllAsync, so the order of Add, stamp and save calls decides what
    /// gets persisted together.
    /// </summary>
    public class ApprovalRequestManager : IApprovalRequestManager
    {
        /// <summary>
        /// Supplies every repository plus SaveAllAsync and BeginTransactionAsync, and all of them
        /// share the same change tracking.
        /// </summary>
        private readonly ICommonUOW _commonUOW;
        private readonly IGeneralResponseMessageService _generalResponseMessageService;
        private readonly IStringLocalizerCustom _localizer;
        private readonly INotificationRepo _notificationRepo;
       
        /// <summary>
        /// Supplies the current user's Id, EmployeeId and RemoteIpAddress, which are used for audit
        /// stamps and to find the requester's position.
        /// </summary>
        private readonly ICurrentUser _accssor;
        /// <summary>
        /// Every timestamp written here comes from this clock rather than from the system time.
        /// </summary>
        private readonly IClockService _iClockService;
        public ApprovalRequestManager(ICommonUOW commonUOW, IGeneralResponseMessageService generalResponseMessageService, IStringLocalizerCustom localizer, INotificationRepo notificationRepo, ICurrentUser accssor, IClockService iClockService) {
            _commonUOW = commonUOW;
            _generalResponseMessageService = generalResponseMessageService;
            _localizer = localizer;

            _notificationRepo = notificationRepo;
            _accssor = accssor;
            _iClockService = iClockService;
        }

        /// <summary>
        /// Wraps the loose arguments in an EditApprovalRequestDto. A null transaction makes the
        /// other overload begin its own.
        /// </summary>
        public async Task<GeneralResponse> CreateApprovalRequestAsync(RequestType type
       , string details, int masterId, ITransaction transaction)
        {
            EditApprovalRequestDto requestDto = new EditApprovalRequestDto
            {
                MasterId = masterId,
                Type = type,
                Details = details
            };
            return await CreateApprovalRequestAsync(requestDto, transaction);

        }
        /// <summary>
        /// Saves the request first to get its Id, then adds the steps, saves again and commits. If
        /// the step source or the hierarchy fails, the work is rolled back.
        /// </summary>
        public async Task<GeneralResponse> CreateApprovalRequestAsync(EditApprovalRequestDto requestDto, ITransaction transactionN)
        {
            // With await using, the transaction is disposed when this method ends, whether the
            // caller passed it in or it was begun here. Commit and rollback below act on a
            // caller's transaction too.
            await using var transaction = transactionN ?? await _commonUOW.BeginTransactionAsync();
            try
            {
                // Only an active transaction type whose Type equals the requested type counts. A
                // missing or inactive one ends the call with a 400 error.
                var approvalTransactionType = _commonUOW.ApprovalTransactionTypeRepo.GetById(t => t.Type == requestDto.Type && t.IsActive == true);
                if (approvalTransactionType == null)
                {
                    return _generalResponseMessageService.ErrorMessage(_localizer["ApprovalTransactionTypeNotFound"], 400);
                }


                // The include path loads each setting step together with its ApprovalStep, so the
                // OrderBy on ApprovalStep.Order in the loop below can read Order.
                var approvalSetting = await _commonUOW.ApprovalSettingRepo.GetByIdWithIncludeAsync(s => s.ApprovalTransactionTypeId == approvalTransactionType.Id,
                    "ApprovalSettingSteps.ApprovalStep"
                );
                if (approvalSetting == null)
                {
                    return _generalResponseMessageService.ErrorMessage(_localizer["ApprovalSettingNotFound"], 400);
                }

                // The position is null when the user has no EmployeeId or no employee matches it,
                // and the request is still built with that null PositionId.
                var positionId = await GetCurrentUserPositionAsync();
                var approvalRequest = new ApprovalRequest
                {
                    ApprovalTransactionTypeId = approvalTransactionType.Id,
                    PositionId = positionId,
                    Details = requestDto.Details,
                    MasterId = requestDto.MasterId,
                    Status = ApprovalStatus.WaitingForApproval,
                    Type = requestDto.Type
                };
                // Stamping happens before Add, so the audit fields are part of the first save.
                LogRowRegister(approvalRequest);
                _commonUOW.ApprovalRequestRepo.Add(approvalRequest);
                // This save gives approvalRequest.Id its value, which each step below needs. It
                // runs inside the transaction, so a later rollback removes the row.
                await _commonUOW.SaveAllAsync();

                // Key is 1 only for the first step taken in Order, which is what marks it as the
                // waiting step.
                int Key = 1;
                // Steps are numbered by ApprovalStep.Order and not by insertion order. The first
                // one (Key == 1) becomes WaitingForApproval and all others PreSteps, so only one approver is
                // notified when the request is created. If the setting has no steps, or is
                // hierarchical, nothing is created here and nobody is notified.
                foreach (var step in approvalSetting.ApprovalSettingSteps.Where(s => !approvalSetting.IsHierarchy).OrderBy(s => s.ApprovalStep.Order))
                {
                    // Position and notes are copied from the setting step, so a later change to
                    // the setting does not alter steps that already exist.
                    var requestStep = new ApprovalRequestStep
                    {
                        ApprovalRequestId = approvalRequest.Id,
                        ApprovalStepId = step.ApprovalStepId,
                        PositionId = step.PositionId,
                        Notes = step.Notes,
                        Status = (Key == 1) ? ApprovalStatus.WaitingForApproval : ApprovalStatus.PreSteps
                    };
                    LogRowRegister(requestStep);
                    _commonUOW.ApprovalRequestStepRepo.Add(requestStep);
                    if (requestStep.Status == ApprovalStatus.WaitingForApproval)
                    {
                        // The position is loaded with its Employee so the waiting approver's
                        // employee code can be used as the notification target.
                        var user = await _commonUOW.PositionRepo.GetByIdAsync(i => i.Id == requestStep.PositionId, e => e.Employee);

                        if (user.Employee == null)
                        {
                            // This return skips both the commit and the rollback below, so nothing
                            // saved inside the transaction is committed by this call.
                            return _generalResponseMessageService.ErrorMessage(_localizer["NoEmployeeOnThisPosition"], 400);
                        }

                        // The notification's title and body use the same localized text, and it is
                        // addressed by employee code.
                        if (user != null)
                            await _notificationRepo.CreateNotificationAsync(
                                _localizer["ApprovalStepNotification"],
                                _localizer["ApprovalStepNotification"],
                               user.Employee.EmployeeCode
                            );
                    }
                    Key++;
                }
                GeneralResponse result;
                // In hierarchy mode the department-head steps are the request's only steps.
                if (approvalSetting.IsHierarchy)
                {
                    // The hierarchy steps are only added to tracking there. The SaveAllAsync below
                    // is what persists them.
                    var hierarchyResult = await ProcessHierarchicalApproval(approvalRequest.Id);
                    result =  hierarchyResult;
                }
                else
                {
                    result = (_generalResponseMessageService.SuccessMessage(_localizer["RequestCreatedSuccessfully"]));
                }
                // A failed hierarchy result rolls back the transaction, which also undoes the
                // request row saved earlier.
                if (!result.Success)
                {
                    await transaction.RollbackAsync();
                    return result;
                }
                // The second save persists the steps from either path before the commit.
                await _commonUOW.SaveAllAsync();
                await transaction.CommitAsync();
                return result;
            }
            catch (Exception ex)
            {
                // Any exception rolls back the transaction and returns the exception's message as
                // a 400 error.
                await transaction.RollbackAsync();
                return _generalResponseMessageService.ErrorMessage(ex.Message, 400);
            }
        }
        /// <summary>
        /// Returns the current user's position id, or null when the user has no EmployeeId or no
        /// employee matches it.
        /// </summary>
        private async Task<int?> GetCurrentUserPositionAsync()
        {
            if (_accssor.EmployeeId == null)
                return null;
            // EmployeeId is used as an EmployeeCode value, not as an employee primary key.
            int employeeCode = (int)_accssor.EmployeeId;
            var emp = await _commonUOW.EmployeeRepo.GetByIdAsync(e => e.EmployeeCode == employeeCode);
            return emp ?.PositionId;
        }
        /// <summary>
        /// Copies a sales request into a new offer order with Approved status. There is no
        /// transaction here: the master is saved first to get its Id, and the details follow in a
        /// second save.
        /// </summary>
        public async Task<GeneralResponse> CopySalesRequestToOfferOrder(int salesRequestMasterId)
        {
            try
            {
                // Details are included so the Select below has rows to copy. A missing sales
                // request returns a 400 error.
                var salesRequestMaster = await _commonUOW.SalesRequestMasterRepo.GetByIdAsync(s => s.Id == salesRequestMasterId, m => m.SalesRequestDetails);
                if (salesRequestMaster == null)
                    return _generalResponseMessageService.ErrorMessage(_localizer["SalesRequestNotFound"], 400);

                // Totals, dates, notes and store are copied field for field. OfferOrderStatus is
                // set to Approved no matter what state the sales request was in.
                var offerOrderMaster = new OfferOrderMaster
                {
                    ClientId = salesRequestMaster.ClientId,
                    ClientLocationId = salesRequestMaster.ClientLocationId,
                    ClientVisitDate = salesRequestMaster.ClientVisitDate,
                    AcutalVisitDate = salesRequestMaster.AcutalVisitDate,
                    TotalQuantity = salesRequestMaster.TotalQuantity,
                    TotalDiscount = salesRequestMaster.TotalDiscount,
                    TotalAddDiscount = salesRequestMaster.TotalAddDiscount,
                    TotalTax = salesRequestMaster.TotalTax,
                    TotalAddDiscountType = salesRequestMaster.TotalAddDiscountType,
                    TotalPriceBeforVAT = salesRequestMaster.TotalPriceBeforVAT,
                    VAT = salesRequestMaster.VAT,
                    NetPrice = salesRequestMaster.NetPrice,
                    Notes = salesRequestMaster.Notes,
                    Terms = salesRequestMaster.Terms,
                    OfferOrderStatus = OfferOrderStatus.Approved,
                    SalsePersonId = salesRequestMaster.SalsePersonId,
                    ChangeQuantityMessage = salesRequestMaster.ChangeQuantityMessage,
                    DateChangeQuantityMessage = salesRequestMaster.DateChangeQuantityMessage,
                    StoreId = salesRequestMaster.StoreId,
                    SalesRequestMasterId = salesRequestMasterId
                };

                _commonUOW.OfferOrderMasterRepo.Add(offerOrderMaster);
                LogRowRegister(offerOrderMaster);
                // This save assigns offerOrderMaster.Id, which every detail below uses as its
                // OfferOrderMasterId.
                await _commonUOW.SaveAllAsync();

                // Creates one offer detail per sales detail, keeping quantities, price, discount,
                // unit and free flag.
                var offerOrderDetails = salesRequestMaster.SalesRequestDetails.Select(detail => new OfferOrderDetail
                {
                    ItemId = detail.ItemId,
                    ClientQuantity = detail.ClientQuantity,
                    ApprovedQuantity = detail.ApprovedQuantity,
                    DeliveryQuantity = detail.DeliveryQuantity,
                    Price = detail.Price,
                    Discount = detail.Discount,
                    DiscountType = detail.DiscountType,
                    OfferOrderMasterId = offerOrderMaster.Id,
                    UnitId = detail.UnitId,
                    IsFree = detail.IsFree,
                    OriginalPrice = detail.OriginalPrice
                }).ToList();

                _commonUOW.OfferOrderDetailRepo.AddRange(offerOrderDetails);
                // The details are stamped after AddRange but before the save, so the stamps are
                // persisted with them.
                LogRowRegister(offerOrderDetails);

                await _commonUOW.SaveAllAsync();
                return _generalResponseMessageService.SuccessMessage(_localizer["SalesRequestConvertedToOfferOrder"]);
            }
            catch (Exception ex)
            {
                // Returns a fixed localized error rather than the exception text, unlike
                // CreateApprovalRequestAsync.
                return _generalResponseMessageService.ErrorMessage(_localizer["ErrorConvertingSalesRequest"], 400);
            }
        }

        // Private Methods

        private async Task<GeneralResponse> ProcessHierarchicalApproval(int approvalRequestId)
        {
            // Reloads the request saved earlier. A missing request reports the
            // ApprovalSettingNotFound key.
            var requestEntity = await _commonUOW.ApprovalRequestRepo.GetByIdAsync(approvalRequestId);
            if (requestEntity == null)
                return (_generalResponseMessageService.ErrorMessage(_localizer["ApprovalSettingNotFound"], 400));


            // GetValueOrDefault turns a null PositionId into 0. A requester without a position
            // then looks up position 0 and takes the not-found branch unless such a position
            // exists.
            var requesterPosition = await _commonUOW.PositionRepo.GetByIdAsync(requestEntity.PositionId.GetValueOrDefault());
            if (requesterPosition == null)
                return _generalResponseMessageService.ErrorMessage(_localizer["RequesterNotHeadOrNotFound"], 400);

            // The head found below has the same DepartmentId as the requester, so swapping it in
            // does not change where BuildApprovalHierarchy starts. Its effect is that a department
            // with no non-deleted head position fails the request.
            if (!requesterPosition.IsHead)
            {
                var headOfdepartment = await _commonUOW.PositionRepo.GetByIdAsync(p => p.DepartmentId == requesterPosition.DepartmentId && p.IsHead && !p.IsDeleted);
                if (headOfdepartment == null)
                    return _generalResponseMessageService.ErrorMessage(_localizer["HeadOfDepartmentNotFound"], 400);
                requesterPosition=headOfdepartment;
            }


            // The steps are added to tracking without a save. Unlike the fixed-step path, this
            // path creates no notification.
            var hierarchySteps = await BuildApprovalHierarchy(requesterPosition, approvalRequestId);
            foreach (var step in hierarchySteps)
            {
                _commonUOW.ApprovalRequestStepRepo.Add(step);
                LogRowRegister(step);
            }
        
         

            return _generalResponseMessageService.SuccessMessage(_localizer["RequestCreatedSuccessfully"]);
        }
        private async Task<List<ApprovalRequestStep>> BuildApprovalHierarchy(Position requesterPosition, int approvalRequestId)
        {
            // Loads every department with its head once, so walking up the tree needs no query per
            // level.
            var departments = await _commonUOW.DepartmentRepo.GetAllAsync(p => p.HeadOfDepartment);
            var hierarchySteps = new List<ApprovalRequestStep>();
            int stepOrder = 1;
            // The starting department is loaded by id on its own, with its head included.
            var currentDepartment = await _commonUOW.DepartmentRepo.GetByIdAsync(d => d.Id == requesterPosition.DepartmentId,d=>d.HeadOfDepartment);

            // Walks up through ParentDepartmentId until a department has no parent in the loaded
            // list. Departments without a head are skipped without using up a step number, so the
            // first head found is always the WaitingForApproval one and every later head is PreSteps.
            while (currentDepartment != null)
            {
                if (currentDepartment.HeadOfDepartment != null)
                {
                    // Example: requester in department C, whose parent is B, whose parent is A. C
                    // has a head, B has none and A has one. The result is C's head as
                    // WaitingForApproval and A's head as PreSteps. These steps carry no
                    // ApprovalStepId.
                    hierarchySteps.Add(new ApprovalRequestStep
                    {
                        ApprovalRequestId = approvalRequestId,
                        PositionId = currentDepartment.HeadOfDepartment.Id,
                        Status = stepOrder == 1 ? ApprovalStatus.WaitingForApproval : ApprovalStatus.PreSteps
                    });

                    stepOrder++;
                }
                // A null ParentDepartmentId matches no department, so the loop ends at the root.
                // The parent links must not form a cycle, or the loop never ends.
                currentDepartment = departments.FirstOrDefault(d => d.Id == currentDepartment.ParentDepartmentId);
            }
            return hierarchySteps;
        }
        
        




        /// <summary>
        /// Sets the creation audit fields. Creation and modification time get the same single Now
        /// value through the chained assignment.
        /// </summary>
        private void LogRowRegister(ApprovalRequestStep entity)
        {
            entity.IPDeviceLastEdit = _accssor.RemoteIpAddress;
            entity.CreationTime = entity.LastModificationTime = _iClockService.Now;
            entity.CreatorId = _accssor.Id;
        }
        private void LogRowRegister(ApprovalRequest entity)
        {
            entity.IPDeviceLastEdit = _accssor.RemoteIpAddress;
            entity.CreationTime = entity.LastModificationTime = _iClockService.Now;
            entity.CreatorId = _accssor.Id;
        }

        /// <summary>
        /// For an edit, only the modification fields are stamped and the creation fields are left
        /// as they were.
        /// </summary>
        private void LogRowLimitEdit(RequestPersonSales entity)
        {
            entity.IPDeviceLastEdit = _accssor.RemoteIpAddress;
            entity.LastModificationTime = _iClockService.Now;
            entity.LastModifierId = _accssor.Id;
        }
        /// <summary>
        /// Same edit stamping as LogRowLimitEdit, applied to a customer request.
        /// </summary>
        private void LogRowEdit(CustomerRequest entity)
        {
            entity.IPDeviceLastEdit = _accssor.RemoteIpAddress;
            entity.LastModificationTime = _iClockService.Now;
            entity.LastModifierId = _accssor.Id;
        }
        private void LogRowRegister(OfferOrderMaster entity)
        {
            entity.IPDeviceLastEdit = _accssor.RemoteIpAddress;
            entity.CreationTime = entity.LastModificationTime = _iClockService.Now;
            entity.CreatorId = _accssor.Id;
        }
        /// <summary>
        /// Each detail reads Now separately, so their timestamps can differ slightly within one
        /// call.
        /// </summary>
        private void LogRowRegister(List<OfferOrderDetail> entities)
        {
            foreach (OfferOrderDetail entity in entities)
            {
                entity.IPDeviceLastEdit = _accssor.RemoteIpAddress;
                entity.CreationTime = entity.LastModificationTime = _iClockService.Now;
                entity.CreatorId = _accssor.Id;
            }
        }



        /// <summary>
        /// Marks a sales-person request Approved and sets the matching agent's credit limit to the
        /// request's Cost. Both changes go in one save.
        /// </summary>
        public async Task<GeneralResponse> ApproveCustomerLimit(int id) {
            var request = await _commonUOW.RequestPersonSalesRepo.SingleOrDefaultAsync(a => a.Id == id);
            if (request == null)
                return _generalResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            {
                LogRowLimitEdit(request);
                request.RequestPersonStatus = RequestPersonStatus.Approved;
                _commonUOW.RequestPersonSalesRepo.Update(request);
                // The agent is matched by AgentCode equal to the request's ClientId. If no agent
                // matches, the request's Update above is not saved by this call.
                var agent = await _commonUOW.AgentRepo.SingleOrDefaultAsync(a => a.AgentCode == request.ClientId);
                if (agent == null)
                    return _generalResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
                // If Cost holds a fraction, the explicit int cast drops it toward zero, so 1500.75
                // becomes 1500.
                agent.CreditLimit = (int)request.Cost;
                agent.UpdatedBy = _accssor.Id;
                agent.UpdatedDate = _iClockService.Now;
                _commonUOW.AgentRepo.Update(agent);

                // This single save persists the request status and the new credit limit together.
                await _commonUOW.SaveAllAsync();
            }
            return _generalResponseMessageService.SuccessMessage();
        }
        /// <summary>
        /// The request is marked Approved and saved in the same SaveAllAsync as the new agent and
        /// location. A failure while building the customer returns an error response and nothing
        /// is saved.
        /// </summary>
        public async Task<GeneralResponse> OpenCustomerAccount(int id) {
            // Creator and City are included because CreateCustomer reads Creator.EmployeeCode and
            // FormatAddress reads City.CityName.
            var request = await _commonUOW.CustomerRequestRepo.SingleOrDefaultAsync(a => a.Id == id, m => m.Creator, m => m.City);
            if (request == null)
                return _generalResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
       
            {
                LogRowEdit(request);
                request.Status = RequestPersonStatus.Approved;
                _commonUOW.CustomerRequestRepo.Update(request);

                try
                {
                    // CreateCustomer only adds the agent and its location. The SaveAllAsync below
                    // persists them together with the request's status.
                    await CreateCustomer(request);
                }
                catch (Exception ex)
                {
                    return _generalResponseMessageService.ErrorMessage(ex.Message, 400);
                }
                await _commonUOW.SaveAllAsync();
            }
            return _generalResponseMessageService.SuccessMessage();
        }



        /// <summary>
        /// Builds a new agent and its location from the customer request and adds both without
        /// saving. Exceptions reach OpenCustomerAccount, which turns them into an error response.
        /// </summary>
        private async Task CreateCustomer(CustomerRequest request)
        {
            try
            {

                // The client group supplies the default credit limit. A missing group gives a
                // limit of 0.
                var clientGroupQuery = _commonUOW.ClientGroupRepo.GetAll(a => a.Id == request.ClientGroupId);
                var clientGroup = await clientGroupQuery.FirstOrDefaultAsync();

                //TbAgent
                int clientId = (_commonUOW.AgentRepo.GetAll().Max(a => (int?)a.AgentCode) ?? 0) + 1;
                // The new AgentCode is one above the highest existing AgentCode, or 1 when there
                // are none; a highest code of 250 gives 251. CreatedBy reads _accssor.Id.Value and
                // SalesPersonId reads request.Creator, so both must be present or building the
                // agent throws.
                var tbAgent = new TbAgent
                {
                    AgentCode = clientId,
                    AgentName = request.CustomerName,
                    Lat = request.Lat,
               
                    PriceListId = 16,
                    AgentAddStatusCode = 1,
                    Lng = request.Lng,
                    IsComplete = true,
              
                    CommercialRegistrationNumber = request.CommercialRegistrationNumber,
                    GraduateNumber = request.GraduateNumber,
                    Mobile = request.PrimaryPhoneNumber,           
                    Email = "",              
                    NationalAddress = "",
                    Address = FormatAddress(request),
                    PostalCode = request.PostalCode,
                    CityCode = request.CityId,
                    ChannelCode = null,
                    ClientGroupId = request.ClientGroupId,
                    
                    BuildingNumber = request.BuildingNumber,
                    ExternalPhotoPath = request.ExternalPhotoPath,
               
                    SubNumber = request.SubNumber,
                    District = request.District,
                 
                    CustomerSize = request.CustomerSize,
                    VATNumber = request.TaxNumber,

                    CommercialRegisterPath = request.CommercialRegisterPath,
                    MunicipalLicensePath = request.MunicipalLicensePath,
                    NationalAddressProofPath = request.NationalAddressProofPath,
                    OwnerIdPath = request.OwnerIdPath,
                    VATCertificatePath = request.VATCertificatePath,
                    DealAgreementPath = request.DealAgreementPath,
                    WalletBalance = 0,  
                    CreditLimit = clientGroup==null ? 0: clientGroup.ClientLimitDefault, 
                    ClientType = ClientType.Company, 
                    IsAgentCare = false, 
                    IsDisabled = false, 
                    Notes = "Created from CustomerRequest activation", 

                    AlertMessage = "",
                    Tag = "",
                    CustomerPaymentTerms = "",
                    GenderName = "",
                    Age = null,
                    IsActive = true, 
                    InvoiceDayDue = 60, 
                    CreatedBy = _accssor.Id.Value,
                    CreatedDate = _iClockService.Now,
                    SalesPersonId = request.Creator.EmployeeCode,


                };
                // The agent is only added here. Its AgentCode is also passed to CheckLocation so
                // the location links to it.
                _commonUOW.AgentRepo.Add(tbAgent);
                // Passes the request's coordinates and city to the new location row for this
                // agent.
                await CheckLocation(clientId, request.Lng, request.Lat, request.CityId);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Joins the non-empty parts with ", ". Building "12", an empty sub number, district
        /// "North" and city "Central" give "Building 12, North, Central".
        /// </summary>
        private string FormatAddress(CustomerRequest request)
        {
            var addressParts = new List<string>();

            if (!string.IsNullOrEmpty(request.BuildingNumber))
                addressParts.Add($"Building {request.BuildingNumber}");

            if (!string.IsNullOrEmpty(request.SubNumber))
                addressParts.Add($"Sub {request.SubNumber}");

            if (!string.IsNullOrEmpty(request.District))
                addressParts.Add($"{request.District}");

            // request.City must be loaded, which OpenCustomerAccount does through its include. A
            // null City throws here.
            if (!string.IsNullOrEmpty(request.City.CityName))
                addressParts.Add($"{request.City.CityName}");


            return string.Join(", ", addressParts);
        }
        /// <summary>
        /// Adds a location row for the agent and city without saving. The caller's save persists
        /// it.
        /// </summary>
        public async Task CheckLocation(int ClientId, string Lng, string Lat, int CityId) {
            var tbAgentLocation = await _commonUOW.AgentLocationRepo.SingleOrDefaultAsync(a=>a.AgentCode==ClientId&&a.CityCode==CityId);

            // The new row gets the given coordinates, the fixed name "Address" and an empty
            // address. It is added whatever the lookup above returns.
            var objNew = new TbAgentLocation();
            objNew.CityCode = CityId;
            objNew.AgentCode = ClientId;
            objNew.Lng = Lng;
            objNew.Lat = Lat;
            objNew.Name = "Address";
            objNew.Address = "";
            _commonUOW.AgentLocationRepo.Add(objNew);
        }
    }
}
