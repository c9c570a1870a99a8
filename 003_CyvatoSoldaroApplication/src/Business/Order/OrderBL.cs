/*
 * Creates and updates orders and records pending orders, turning edit DTOs into order entities
 * with their payments, services, locations and teams, and saving them through the shared unit of
 * work. New child rows get codes computed in code, each one more than the current maximum in its
 * table. RegisterNewOrder saves the order first and then calls CheckTaskFound, which links or
 * closes the matching scheduled task. UpdateOrder loads the order with its relations, maps the DTO
 * onto it, runs the private helpers on each collection and resets reopened orders before saving.
 * Each public entry point catches exceptions and returns them as an error response rather than
 * throwing.
 */
using System.Transactions;
using Application.IBusiness.Common;
using AutoMapper;
using Core.Common;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using Cyvato.Soldaro.Integration.Interfaces;
using LinqKit;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using TaskStatus = Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus;

namespace Cyvato.Soldaro.Application.Business.Order;

public partial class OrderBL(ITaskManager ITaskManager, IRolePermission IRolePermission, ICommonUOW commonUOW, IMapper mapper,
    IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer,
    ICurrentUser currentUser, IClockService clockService, IConfiguration configuration,
    IImageManager image,AppDbContext context,
    IWhatsAppService whatsApp) : IOrderBL
{

    private readonly ITaskManager _iTaskManager = ITaskManager;
    private readonly IRolePermission _iRolePermission = IRolePermission;
    private readonly ICommonUOW _commonUOW = commonUOW;
    private readonly IMapper _mapper = mapper;
    private readonly IGeneralResponseMessageService _responseMessageService = responseMessageService;
    private readonly IStringLocalizerCustom _localizer = localizer;
    private readonly ICurrentUser _currentUser = currentUser;
    private readonly IClockService _clockService = clockService;
    private readonly IConfiguration _configuration = configuration;
    private readonly IImageManager _image = image;
    private readonly AppDbContext _context = context;
    private readonly IWhatsAppService _whatsApp = whatsApp;

    
    /// <summary>
    /// Maps the DTO to a pending record, stamps both dates with the clock's current time and the
    /// caller's remote IP, and saves it; any exception comes back as an error response carrying its
    /// message.
    /// </summary>
    public virtual async Task<GeneralResponse> RegisterPendingOrder(PendingEditDto TRegister)
    {
        try
        {
            var pending = _mapper.Map<TbPending>(TRegister);
            

            pending.CreatedDate = _clockService.Now;
            pending.UpdatedDate = _clockService.Now;
            pending.IpAddress = _currentUser.RemoteIpAddress;

            _commonUOW.PendingRepo.Add(pending);
            await _commonUOW.PendingRepo.SaveAllAsync();
            return _responseMessageService.SuccessMessage();
        }
        catch (Exception ex)
        {
            return _responseMessageService.ErrorMessage(ex.Message);
        }
    }



    /// <summary>
    /// Builds a full order graph from the DTO in one pass and saves it with a single SaveAll, so
    /// codes assigned below must be unique within this graph before anything reaches the database.
    /// </summary>
    public GeneralResponse RegisterNewOrder(OrderEditDto TRegister)
    {

        try
        {
            var entity = _mapper.Map<TbOrder>(TRegister);
            // The literal text "null" is treated the same as a missing note and stored as an empty
            // string.
            entity.Notes = entity.Notes == "null" || entity.Notes == null ? "" : entity.Notes;

            // The total always starts at zero here; nothing later in this method computes it.
            entity.Total = 0;

            // A pending code of 0 means no pending order, so it is stored as null and the pending
            // update below is skipped.
            entity.PendingCode = entity.PendingCode == 0 ? null : entity.PendingCode;

            

            // With no visit date the order is dated today and left unconfirmed; a date of today
            // confirms and assigns it to the current user; any other date leaves those flags as
            // mapped.
            if (TRegister.VisitDate == null)
            {
                entity.VisitDate = _clockService.Now.Date;
            }
            else //Mark order as assigned and confirmed if its visit date is today
            if (TRegister.VisitDate.Value.Date == @_clockService.Now.Date)
            {
                entity.IsConfirmed = true;
                entity.IsAssign = true;
                entity.ConfirmedBy = _currentUser.Id;
                entity.AssignBy = _currentUser.Id;
                entity.ConfirmedDate = _clockService.Now;
                entity.UpdatedBy = _currentUser.Id;
                entity.UpdatedDate = _clockService.Now;
            }


            // Order codes are max plus one, so an empty table gives code 1.
            entity.OrderCode = (_commonUOW.OrderRepo.Max(c => (int?)c.OrderCode) ?? 0) + 1;

            // Agent code 0 marks a new agent, which gets the next agent code and is registered
            // with the order; otherwise the existing agent is linked by code and the navigation is
            // cleared so the mapped agent object is not added with the order.
            if (entity.AgentCodeNavigation.AgentCode == 0)
            {
                entity.AgentCodeNavigation!.AgentCode = (_commonUOW.AgentRepo.Max(c => (int?)c.AgentCode) ?? 0) + 1;
                LogRowRegister(entity.AgentCodeNavigation);
            }
            else
            {
                entity.CityCode = entity.AgentCodeNavigation.CityCode;
                entity.AgentCode = entity.AgentCodeNavigation.AgentCode;
                entity.AgentCodeNavigation = null;
            }

            // A null pending code fails this comparison, so only a real code marks its pending
            // record as turned into a new order.
            if (entity.PendingCode > 0) //Handle pending order ralative to order, if its new order association
            {
                var pendingentity =
                    _commonUOW.PendingRepo.GetAll(a => a.PendingCode == entity.PendingCode).FirstOrDefault();
                pendingentity.IsNewOrder = true;
                _commonUOW.PendingRepo.Update(pendingentity);
            }


            entity.TbOrderPayments = new List<TbOrderPayment>();
            // Payment codes continue from the current maximum: with a maximum of 40 and two
            // payments in the DTO, they get 41 and 42.
            var paymentId = _commonUOW.OrderPaymentRepo.Max(a => (int?)a.OrderPaymentCode) ?? 0;
            foreach (var item in TRegister.OrderPayments)
            {
                var payment = _mapper.Map<TbOrderPayment>(item);
                payment.OrderPaymentCode = paymentId + 1;
                payment.OrderCode = entity.OrderCode;
                // An attached file is saved as an image and its first returned path becomes the
                // receipt path.
                if (item.File != null)
                {
                    var files = new List<IFormFile>() { item.File };
                    var images = _image.CreateImages(files, ImageType.service);
                    payment.AttachRecietPath = images.FirstOrDefault();
                }

                LogRowRegister(ref payment);

                entity.TbOrderPayments.Add(payment);
                paymentId++;
            }

            var orderServiceId = _commonUOW.OrderServiceRepo.Max(a => (int?)a.OrderServiceCode) ?? 0;
            foreach (var _Service in entity.TbOrderServices)
            {
                _Service.OrderServiceCode = orderServiceId + 1;
                _Service.OrderCode = entity.OrderCode;
                // A missing quantity counts as 1, and the stored price becomes the line total, for
                // example 10.5 at quantity 3 gives 31.5, rounded to two decimals.
                _Service.Quantity = _Service.Quantity == null ? 1 : _Service.Quantity;
                _Service.Price = Math.Round(_Service.Price * _Service.Quantity.Value, 2);
                orderServiceId++;
            }

            // Location rows are rebuilt from the DTO list rather than from the mapped entity, each
            // with the next location code and empty text instead of null coordinates.
            var orderLocationId = _commonUOW.OrderLocationRepo.Max(a => (int?)a.OrderLocationCode) ?? 0;
            entity.TbOrderLocations = new List<TbOrderLocation>();
            //Assign new Order Location record(s) within direct location(s)
            foreach (var item in TRegister.OrderLocations)
            {
                // This sets the order's city from each location in turn, but the assignment after
                // the loop decides the final value.
                entity.CityCode = item.CityId!.Value;
                var orderlocation = _mapper.Map<TbOrderLocation>(item);
                orderlocation.OrderLocationCode = orderLocationId + 1;
                orderlocation.Lat = orderlocation.Lat ?? "";
                orderlocation.Lng = orderlocation.Lng ?? "";
                orderlocation.OrderCode = entity.OrderCode;
                orderlocation.AgentLocationId = item.AgentLocationId;
                orderlocation.CityId = item.CityId;
                entity.TbOrderLocations.Add(orderlocation);
                orderLocationId++;
            }

            // The order's city is taken from the first location, which requires at least one
            // location with a city; otherwise this throws and the error response is returned.
            entity.CityCode = entity.TbOrderLocations.FirstOrDefault().CityId!.Value;

            //Assign new Order Team record(s) within direct team(s)
            var orderTeamId = _commonUOW.OrderTeamRepo.Max(a => (int?)a.OrderTeamCode) ?? 0;
            var teamemployees = new List<TbOrderTeamEmployee>();
            // Each team gets the next order team code; the team's active members whose employee
            // record is also active are then read with their responsibility flag.
            foreach (var team in entity.TbOrderTeams)
            {
                team.OrderTeamCode = orderTeamId + 1;
                team.OrderCode = entity.OrderCode;
                orderTeamId++;

                var emps = _commonUOW.TeamEmployeeRepo
                    .GetAll(a => a.TeamCode == team.TeamCode && a.IsActive && a.EmployeeCodeNavigation.IsActive, e => e.EmployeeCodeNavigation).ToList();


                var teamemployeeid = (_commonUOW.OrderTeamEmployeeRepo.Max(a => (int?)a.OrderTeamEmployeeCode) ?? 0) + 1;
                foreach (var emp in emps)
                {
                    var teamemployee = new TbOrderTeamEmployee()
                    {
                        OrderTeamCode = team.OrderTeamCode,
                        EmployeeCode = emp.EmployeeCode,
                        IsResponsible = emp.IsResponsible,
                        OrderTeamEmployeeCode = teamemployeeid,
                        CreatedDate = _clockService.Now
                    };
                    teamemployees.Add(teamemployee);
                    teamemployeeid++;
                }
            }


            LogRowRegister(ref entity);
            _commonUOW.OrderRepo.Add(entity);
            // SaveAll returns the number of affected rows, so 0 is reported as an error.
            var result = _commonUOW.SaveAll();
            if (result == 0)
                return _responseMessageService.ErrorMessage();


            //Assgin new task for new insert order

        


            CheckTaskFound(entity);

            return _responseMessageService.SuccessMessage(new { Id = entity.OrderCode });
        }
        catch (Exception ex)
        {
            return _responseMessageService.ErrorMessage(ex.Message);
        }
    }

    /// <summary>
    /// Updates an order that exists and is not finished; missing orders return "notfound" and
    /// finished ones "OrderIsFinished".
    /// </summary>
    public GeneralResponse UpdateOrder(OrderEditDto TUpdate)
    {
        try
        {


            // Fetch the existing order along with necessary relations
            var existingOrder = _commonUOW.OrderRepo.GetById(o => o.OrderCode == TUpdate.OrderCode,
                a => a.AgentCodeNavigation,
                s => s.TbOrderServices, 
                p => p.TbOrderPayments, 
                t => t.TbOrderTeams, 
                l => l.TbOrderLocations
                );

            // Read before the DTO is mapped onto the entity, so it holds the stored reopen flag
            // rather than any value the mapping writes.
            var reopenStatus = existingOrder != null && existingOrder.IsReopen;

            if (existingOrder == null)
                return _responseMessageService.ErrorMessage("notfound");
            if (existingOrder.IsFinish)
                return _responseMessageService.ErrorMessage("OrderIsFinished");


            // Map updates
            var entity = _mapper.Map(TUpdate, existingOrder);
            // A pending code of null or 0 is stored as null.
            entity.PendingCode = (TUpdate.PendingCode == null || TUpdate.PendingCode == 0) ? null : TUpdate.PendingCode;
            // Null or "null" notes become a single space here; the later check turns only null or
            // empty notes into an empty string.
            existingOrder.Notes = existingOrder.Notes == "null" || existingOrder.Notes == null ? " " : existingOrder.Notes;

            // Handle Agent update
            if (TUpdate.Agent != null)
            {
                UpdateAgent(entity, TUpdate.Agent);
            }

            // Handle OrderServices update
            UpdateOrderServices(existingOrder, TUpdate.OrderServices);

            // Handle OrderTeams update
            UpdateOrderTeams(existingOrder, TUpdate.OrderTeams);

            // Handle OrderPayments update
            UpdateOrderPayments(existingOrder, TUpdate.OrderPayments);

            // Handle OrderLocation update
            UpdateOrderLocations(existingOrder, TUpdate.OrderLocations);


            if (reopenStatus)
            {
                //update Invoice and cancel it
                 UpdateInvoiceForReOpenOrder(existingOrder);
            }

            // As in registration, the city follows the first location and needs at least one
            // location with a city.
            existingOrder.CityCode = existingOrder.TbOrderLocations.FirstOrDefault().CityId!.Value;

            LogRowEdit(ref existingOrder);
            if (existingOrder.AgentCodeNavigation != null)
            {
                LogRowEdit(existingOrder.AgentCodeNavigation);
            }

            if (string.IsNullOrEmpty(existingOrder.Notes))
            {
                existingOrder.Notes = string.Empty;
            }


            // A reopened order is reset to confirmed and unfinished, assigned only if its visit is
            // today, given the client-call team status, and its first invoice, if any, is marked
            // cancelled with the current user and time.
            if (existingOrder.IsReopen)
            {
                existingOrder.IsReopen = false;
                existingOrder.IsFinish = false;
                existingOrder.IsConfirmed = true;
                
                if (existingOrder.VisitDate.Date == _clockService.Now.Date)
                {
                    existingOrder.IsAssign = true;
                }
                existingOrder.FinishDate = null;
                existingOrder.TeamStatus = TeamStatus.callClientAndSure;

                var invoice = _commonUOW.InvoiceRepo.GetAll(a => a.OrderCode == existingOrder.OrderCode)
                .FirstOrDefault();
                if (invoice != null)
                {
                    invoice.UpdatedDate = _clockService.Now;
                    invoice.UpdatedBy = _currentUser.Id;
                    invoice.IsCancel = true;
                }
            }
            
            
            _commonUOW.OrderRepo.Update(existingOrder);
            // Any affected row counts as success; otherwise "failedit" is returned.
            var result = _commonUOW.SaveAll() > 0
             ? _responseMessageService.SuccessMessage(new { Id = existingOrder.OrderCode })
             : _responseMessageService.ErrorMessage("failedit");

            return result;

        }
        catch (Exception ex)
        {
            return _responseMessageService.ErrorMessage(ex.Message);
        }
    }
    
    
   
    

    
 
    /// <summary>
    /// For each team of the order, finds a task on the order's visit date for that team and work
    /// time that is neither completed nor failed, and links it to the order. If the current
    /// employee is among the task's assignees the task is marked completed and a track row is
    /// added; otherwise a reassignment to the current employee with completed status is requested.
    /// Changes are saved once per team, and any exception is caught here, so the caller still
    /// returns success for the saved order.
    /// </summary>
    public void CheckTaskFound(TbOrder order)
    {
        try
        {


            foreach (var team in order.TbOrderTeams)
            {
                var taskfound = _commonUOW.TaskDetailRepo.GetAll(a => a.Date.Date == order.VisitDate.Date &&
                                                                      a.TeamId == team.TeamCode &&
                                                                      a.WorkTimeId == team.WorkTimeCode
                                                                      && ((a.TaskStatus != TaskStatus.VisitCompleted &&
                                                                           a.TaskStatus != TaskStatus.Failed)), a => a.TaskMaster,
                    s => s.TaskMaster.TaskMasterAssignees).FirstOrDefault();
                if (taskfound != null)
                {
                    taskfound.OrderId = order.OrderCode;
                    taskfound.LastModifierId = _currentUser.Id;
                    taskfound.LastModificationTime = _clockService.Now;
                    // Assignees are matched by the current user's employee id, not the user id.
                    if (taskfound.TaskMaster.TaskMasterAssignees.Any(a => a.UserId == _currentUser.EmployeeId))
                    {

                        taskfound.TaskStatus = TaskStatus.VisitCompleted;
                        var taskTrack = new TaskTrack()
                        {
                            CreationTime = _clockService.Now,
                            CreatorId = _currentUser.Id,
                            TaskDetailId = taskfound.Id,
                            TaskStatus = TaskStatus.VisitCompleted
                        };
                        _commonUOW.TaskTrackRepo.Add(taskTrack);
                        _commonUOW.TaskDetailRepo.Update(taskfound);
                    }
                    else
                    {
                        var task = new TaskReassignDto()
                        {
                            TaskMasterId = taskfound.TaskMasterId,
                            TaskDetailId = taskfound.Id,
                            UserId = _currentUser.EmployeeId!.Value,
                            TaskStatus = TaskStatus.VisitCompleted,
                            VisitDate = order.VisitDate
                        };
                        ReassignTaskAsync(task);
                    }

                }

                _commonUOW.SaveAll();
            }
        }
        catch (Exception)
        {
        }
    }
    

    #region Helpers


    
    /// <summary>
    /// Maps the agent DTO onto the order's loaded agent; an add-status code below 1, such as 0,
    /// becomes 2, and the agent is then stamped as edited.
    /// </summary>
    private void UpdateAgent(TbOrder existingOrder, AgentEditDto agentDto)
    {
        var entity = _mapper.Map(agentDto, existingOrder.AgentCodeNavigation);
        entity.AgentAddStatusCode = entity.AgentAddStatusCode < 1 ? 2 : entity.AgentAddStatusCode;
        LogRowEdit(entity);
    }

    /// <summary>
    /// Works on the locations already on the order after the DTO mapping; the list argument is only
    /// checked for null. Locations with code 0 get the next codes after the table maximum, the
    /// order code and a UTC creation time, and null coordinates become empty strings.
    /// </summary>
    private void UpdateOrderLocations(TbOrder existingOrder, List<OrderLocationEditDto> locations)
    {
        if (locations == null) return;

        // Convert the collection to a List to allow modifications
        var existingLocations = existingOrder.TbOrderLocations.ToList();

        var orderLocationId = _commonUOW.OrderLocationRepo.Max(a => (int?)a.OrderLocationCode) ?? 0;
        foreach (var location in existingLocations)
        {
            location.Lat = location.Lat != null ? location.Lat : "";
            location.Lng = location.Lng != null ? location.Lng : "";

            if (location.OrderLocationCode == 0)
            {
                location.OrderLocationCode = orderLocationId + 1;
                location.OrderCode = existingOrder.OrderCode;
                location.CreatedDate = _clockService.UtcNow;
                location.AgentLocationId = location.AgentLocationId;
                location.CityId = location.CityId;
                orderLocationId++;
            }
        }
    }

    /// <summary>
    /// Rebuilds the order's payment collection from the DTOs. Code 0 creates a new payment with the
    /// next code, an optional receipt image and register stamps; any other code updates the loaded
    /// payment with that code. The collection is replaced with only the payments named in the DTOs,
    /// so stored payments not listed are left out of it.
    /// </summary>
    private void UpdateOrderPayments(TbOrder existingOrder, List<OrderPaymentEditDto> payments)
    {
        if (payments == null) return;
        var updatedPayments = new List<TbOrderPayment>();

        // Convert the collection to a List to allow modifications
        var existingPayments = existingOrder.TbOrderPayments.ToList();

        var paymentCode = _commonUOW.OrderPaymentRepo.Max(a => (int?)a.OrderPaymentCode) ?? 0;
        foreach (var paymentDto in payments)
        {
            var existingPayment =
                existingPayments.FirstOrDefault(p => p.OrderPaymentCode == paymentDto.OrderPaymentCode);
            if (paymentDto.OrderPaymentCode == 0)
            {
                existingPayment = _mapper.Map<TbOrderPayment>(paymentDto);
                existingPayment.OrderPaymentCode = paymentCode + 1;
                existingPayment.OrderCode = existingOrder.OrderCode;

                if (paymentDto.File != null)
                {
                    var files = new List<IFormFile>() { paymentDto.File };
                    var images = _image.CreateImages(files, ImageType.service);
                    existingPayment.AttachRecietPath = images.FirstOrDefault();
                }

                LogRowRegister(ref existingPayment);
                paymentCode++;
                updatedPayments.Add(existingPayment);
            }

            else
            {
                // An empty URL is filled with the stored receipt path before mapping, so the DTO
                // passes that path on; a new file then replaces it.
                if (paymentDto.Url == null || paymentDto.Url == "")
                {
                    paymentDto.Url = existingPayment.AttachRecietPath;
                }
                    
                _mapper.Map(paymentDto, existingPayment);
                if (paymentDto.File != null)
                {
                    var files = new List<IFormFile>() { paymentDto.File };
                    var images = _image.CreateImages(files, ImageType.service);
                    existingPayment.AttachRecietPath = images.FirstOrDefault();
                }


                updatedPayments.Add(existingPayment);
            }
            //Reassign to include new payment records with existing records 
            existingOrder.TbOrderPayments = updatedPayments;
        }
    }

    
    #endregion


}
