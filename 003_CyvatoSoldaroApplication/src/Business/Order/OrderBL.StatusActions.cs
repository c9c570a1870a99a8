/*
 * Changes the status flags and audit fields of orders (undo assignment, reopen, cancel, the review
 * flag), turns a pending record into a CRM inquiry lead, adds or updates an order's map location,
 * counts orders by status, and moves a task detail to another employee. Most methods follow one
 * pattern: load one row through the `_commonUOW` repositories, return a localized 400 error if it
 * is missing, change the fields, save once, and wrap the result in a `GeneralResponse`. The
 * `IsAssign`, `IsReopen`, `IsFinish`, `IsCancel` and `IsConfirmed` flags set by the status methods
 * are the same flags `OrderCount` reads to put orders into buckets. `CreateLeadAsync` only stages
 * a new row, so its caller must save afterwards.
 */
using Application.IBusiness.Common;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Crm;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TaskStatus = Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus;

namespace Cyvato.Soldaro.Application.Business.Order
{
    public partial class OrderBL : IOrderBL
    {
        /// <summary>
        /// Undoes an assignment for the order found by OrderCode. It clears who assigned it and
        /// when, and sets the team status back to its first state so the order is counted as unassigned again.
        /// </summary>
        public async Task<GeneralResponse> AssignOrderRollBack(int id)
        {

            // The `id` argument is matched against `OrderCode`, not a primary key; if several rows
            // shared a code, only the first returned would change.
            var order = await _commonUOW.OrderRepo.GetAll(a=>a.OrderCode==id).FirstOrDefaultAsync();

            if (order == null)
            {
                return _responseMessageService.ErrorMessage(_localizer["notfound"],400);
            }
          

            // With `IsAssign` false, `OrderCount` puts the order under `orderNew` or
            // `orderConfirmed`, depending on `IsConfirmed`. `IsReopen` is left as it is, and both
            // of those buckets require it to be false.
            order.IsAssign=false ;
            order.UpdatedBy = _currentUser.Id;
            order.UpdatedDate = _clockService.Now;
            order.AssignBy=null ;
            order.AssignDate=null;
            order.TeamStatus = TeamStatus.callClientAndSure;

      
          

            _commonUOW.OrderRepo.Update(order);
            await _commonUOW.SaveAllAsync();
            return _responseMessageService.SuccessMessage();
        }

        /// <summary>
        /// Marks the order found by `OrderCode` as reopened and assigned, records who reopened it,
        /// when, why and with what notes, and clears any finish or cancel state.
        /// </summary>
        public async Task<GeneralResponse> ReopenOrder(ReopenOrderDto reopenOrderDto)
        {

            var order = await _commonUOW.OrderRepo.GetAll(a => a.OrderCode == reopenOrderDto.OrderId).FirstOrDefaultAsync();

            if (order == null)
            {
                return _responseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }


            // `IsReopen` and `IsAssign` both true place the order in `OrderCount`'s `orderReopen`
            // bucket and keep it out of `orderAssign` and `orderFinish`. Clearing `IsCancel` lets
            // a cancelled order come back this way.
            order.IsReopen = true;
            order.IsAssign = true;
            order.IsFinish = false;
            order.IsCancel = false;
            order.FinishDate = null;
            order.FinishBy = null;
            order.UpdatedBy = _currentUser.Id;
            order.ReopenBy = _currentUser.Id;
            order.UpdatedDate = _clockService.Now;
            order.ReturnReasonCode=reopenOrderDto .ReturnReasonCode;
            order.ReopenNotes=reopenOrderDto .ReopenNotes ;
            order.ReopenDate=_clockService .Now;

   



            _commonUOW.OrderRepo.Update(order);
            await _commonUOW.SaveAllAsync();
            return _responseMessageService.SuccessMessage();

        }
        /// <summary>
        /// Cancels the order found by `OrderCode` and stores the cancel reason, user and time; the
        /// parameter name `reopenOrderDto` is used here for the cancel DTO.
        /// </summary>
        public async Task<GeneralResponse> CancelOrder(CancelOrderDto reopenOrderDto)
        {

            var order = await _commonUOW.OrderRepo.GetAll(a => a.OrderCode == reopenOrderDto.OrderId).FirstOrDefaultAsync();

            if (order == null)
            {
                return _responseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }

            // Only `IsCancel` and the finish fields change; `IsAssign` and `IsReopen` keep their
            // values. Each `OrderCount` bucket except `orderCancel` requires `IsCancel` false, so
            // a cancelled order is counted only there.
            order.IsCancel = true;
            order.IsFinish = false;
            order.FinishDate = null;
            order.FinishBy = null;
            order.UpdatedBy = _currentUser.Id;
            order.CancelBy = _currentUser.Id;
            order.UpdatedDate = _clockService.Now;
            order.CancelReasonCode = reopenOrderDto.CancelReasonCode;
            order.CancelDate = _clockService.Now;




            _commonUOW.OrderRepo.Update(order);
            await _commonUOW.SaveAllAsync();
            return _responseMessageService.SuccessMessage();


        }

        /// <summary>
        /// Flags the pending record found by `PendingCode` as an inquiry and creates an inquiry
        /// lead from its name, channel, mobile and city.
        /// </summary>
        public async Task<GeneralResponse> GoLead(int id)
        {
            var pending = await _commonUOW.PendingRepo.GetAll(a => a.PendingCode == id).FirstOrDefaultAsync();



            if (pending == null)
            {
                return _responseMessageService.ErrorMessage("notfound", 400);
            }
            pending.IsInquiry = true;
            pending.UpdatedDate = _clockService.Now;
            pending.UpdatedBy = _currentUser.Id;

            _commonUOW.PendingRepo.Update(pending);
            // `CreateLeadAsync` only adds the lead to the unit of work, so this single
            // `SaveAllAsync` writes the pending update and the new lead together.
            await CreateLeadAsync(pending.Name, pending.ChannelSymbol, pending.Mobile, pending.CityCode);
            await _commonUOW.SaveAllAsync();

            return _responseMessageService.SuccessMessage();

        }


        /// <summary>
        /// Builds an inquiry-type `Leads` row stamped with the current user, time and IP, and adds
        /// it to the unit of work without saving.
        /// </summary>
        private async Task CreateLeadAsync(string name, string channelSymbol,string mobile, int cityCode)
        {
            // The channel is matched by substring, so any channel whose symbol contains
            // `channelSymbol` can match, and the first one returned is used. If none match,
            // `FirstOrDefaultAsync` on an int gives 0, which becomes `ChannelId`.
            int  channelCode = await
              _commonUOW.ChannelRepo.GetAll(a => a.Symbol.Contains(channelSymbol)).Select(a => a.ChannelCode)
              .FirstOrDefaultAsync();
            var leads = new Core.Entities.Crm.Leads()
            {

                CityId = cityCode,
                Name = name,
                Mobile = mobile,
                LeadsTypes=LeadsTypes.Inquiry,
                ChannelId= channelCode,
                CreationTime = _clockService.Now,
                LastModificationTime = _clockService.Now,
                CreatorId = _currentUser.Id,
                IPDeviceLastEdit = _currentUser.RemoteIpAddress,

            };

            _commonUOW.LeadsRepo.Add(leads);


        }
        /// <summary>
        /// Sets `IsReview` on the order found by `OrderCode`; the variable is named `pending` but
        /// holds an order.
        /// </summary>
        public async Task<GeneralResponse> SaveNoAnswer(int id)
        {
            var pending = await _commonUOW.OrderRepo.GetAll(a => a.OrderCode == id).FirstOrDefaultAsync();



            if (pending == null)
            {
                return _responseMessageService.ErrorMessage("notfound", 400);
            }
            pending.IsReview = true;
            pending.UpdatedDate = _clockService.Now;
            pending.UpdatedBy = _currentUser.Id;



            // No `Update` call is made here, so the change is written only if the entity loaded by
            // `GetAll` is tracked by the context that `SaveAllAsync` saves.
            await _commonUOW.SaveAllAsync();

            return _responseMessageService.SuccessMessage();

        }
        /// <summary>
        /// Adds or updates the single latitude/longitude record for an order. Coordinates are kept
        /// as strings.
        /// </summary>
        public async Task<GeneralResponse> SaveLocationAsync(OrderLocationDto dto)
        {
            try
            {
                // A null DTO, an order code of zero or below, or a blank coordinate is rejected
                // before any database work.
                if (dto == null || dto.OrderCode <= 0 || string.IsNullOrWhiteSpace(dto.Latitude) || string.IsNullOrWhiteSpace(dto.Longitude))
                {
                    return _responseMessageService.ErrorMessage(_localizer["invalidInput"], 400);
                }

                // The lookup is keyed on `OrderCode`, so repeated calls for one order overwrite
                // the same row instead of adding new ones.
                var existingLocation = await _commonUOW.OrderLocationRepo.GetByIdAsync(x => x.OrderCode == dto.OrderCode);

                if (existingLocation != null)
                {
                    existingLocation.Lat = dto.Latitude;
                    existingLocation.Lng = dto.Longitude;

                    _commonUOW.OrderLocationRepo.Update(existingLocation);
                }
                else
                {
                    var lastSerial = await GenerateNewLocationSerialAsync();

                    var newLocation = new TbOrderLocation
                    {
                        OrderLocationCode= lastSerial,
                        OrderCode = dto.OrderCode,
                        Lat = dto.Latitude,
                        Lng = dto.Longitude,
                        CreatedDate = _clockService.Now,
                      



                    };

                    _commonUOW.OrderLocationRepo.Add(newLocation);
                }


                await _commonUOW.SaveAllAsync();

                return _responseMessageService.SuccessMessage(_localizer["successregister"]);
            }
            catch (Exception)
            {

                return _responseMessageService.ErrorMessage(_localizer["failregister"], 400);
            }
        }

        /// <summary>
        /// Returns the next `OrderLocationCode` as the current maximum plus one; for example, a
        /// maximum of 41 gives 42.
        /// </summary>
        private async Task<int> GenerateNewLocationSerialAsync()
        {
            try
            {
                int lastid = await _commonUOW.OrderLocationRepo.MaxAsync(x => x.OrderLocationCode);
                return lastid + 1;
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>
        /// Returns seven order counts by status for the dashboard, each from its own `CountAsync`
        /// query.
        /// </summary>
        public async Task<GeneralResponse> OrderCount()
        {





            // `orderQ` is only a base query; each `Where` below builds a new query from it, so the
            // filters do not stack.
            var orderQ = _commonUOW.OrderRepo.GetAll();

            int orderNew = await orderQ.Where(a => a.IsAssign == false && a.IsCancel == false && a.IsFinish == false && a.IsReopen == false&&a.IsConfirmed ==false).CountAsync();

            // Urgent orders are not filtered on `IsConfirmed`, so each one is also counted in
            // `orderNew` or `orderConfirmed`.
            int orderUrgent = await orderQ.Where(a => a.IsAssign == false && a.IsCancel == false && a.IsFinish == false && a.IsReopen == false && a.IsUrgent == true).CountAsync();


            // `orderAssign`, `orderReopen` and `orderFinish` do not overlap: reopened orders are
            // excluded from the other two, and finished ones from `orderAssign`.
            int orderAssign = await orderQ.Where(a => a.IsAssign == true && a.IsCancel == false && a.IsFinish == false && a.IsReopen == false).CountAsync();

            int orderReopen = await orderQ.Where(a => a.IsAssign == true && a.IsCancel == false && a.IsFinish == false && a.IsReopen == true).CountAsync();


            int orderConfirmed = await orderQ.Where(a => a.IsAssign == false && a.IsCancel == false && a.IsFinish == false && a.IsReopen == false&&a.IsConfirmed ==true).CountAsync();

            int orderFinish = await orderQ.Where(a => a.IsAssign == true && a.IsCancel == false && a.IsFinish == true && a.IsReopen == false).CountAsync();

            int orderCancel = await orderQ.Where(a => a.IsCancel == true).CountAsync();

            // The anonymous type's property names become the field names in the response payload.
            var reponse = new { orderNew, orderUrgent, orderAssign, orderReopen, orderConfirmed,orderFinish, orderCancel };
            return _responseMessageService.SuccessMessage(reponse);




        }

        /// <summary>
        /// Runs synchronously despite its name. It postpones one task detail, logs that in a
        /// `TaskTrack`, and copies the detail into today's task master for the target employee,
        /// creating that master if it does not exist.
        /// </summary>
        public GeneralResponse ReassignTaskAsync(TaskReassignDto dto)
        {
            try
            {
                var taskMaster = _commonUOW.TaskMasterRepo.GetAll(t => t.Id == dto.TaskMasterId)
             .Include(t => t.TaskDetails)
             .Include(t => t.TaskMasterAssignees)
             .Include(t => t.TaskMasterFollowers)
             .FirstOrDefault();
                if (taskMaster is null)
                    return _responseMessageService.ErrorMessage(_localizer["taskMasterNotFound"], 400);


                // `dto.UserId` is matched against `EmployeeCode`, and the employee must be active
                // and not deleted.
                var UserAssinee = _commonUOW.EmployeeRepo.SingleOrDefault(a => a.EmployeeCode == dto.UserId && a.IsDeleted == false && a.IsActive);
                if (UserAssinee is null)
                    return _responseMessageService.ErrorMessage(_localizer["userNotFound"], 400);

                // The detail must belong to the master loaded above; a detail id from another
                // master is reported as not found.
                var oldTaskDetail = taskMaster.TaskDetails.FirstOrDefault(t => t.Id == dto.TaskDetailId);
                if (oldTaskDetail is null)
                    return _responseMessageService.ErrorMessage(_localizer["noTaskDetailsFound"], 400);


                oldTaskDetail.TaskStatus = Core.Entities.TaskModule.TaskStatus.PostPoned;
                oldTaskDetail.DateEnd = _clockService.Now;
                var taskTrack = new TaskTrack()
                {
                    TaskDetailId = oldTaskDetail.Id,
                    TaskStatus = TaskStatus.PostPoned,
                    EmployeeReAssignId = dto.UserId
                };
                LogRowEdit(ref taskTrack);

                _commonUOW.TaskTrackRepo.Add(taskTrack);

                // This looks for a master where the target user is an assignee and whose
                // `DateStart` falls on today's date. Only then is the copy appended to an existing
                // master.
                var newtaskMaster = _commonUOW.TaskMasterRepo.GetById(a => a.TaskMasterAssignees.Any(d => d.UserId == dto.UserId)
                && a.DateStart.Date == _clockService.Now.Date, d => d.TaskDetails);

                if (newtaskMaster is not null)
                {
                    // The copy keeps the old detail's name, team, work time and order. It points
                    // back to the source through `ReferenceTaskMaster`, and takes its date from
                    // `VisitDate`, or from now if that is null.
                    var _Task = new TaskDetail
                    {
                        TaskMasterId = newtaskMaster.Id,
                        Name = oldTaskDetail.Name,
                        ShortName = oldTaskDetail.ShortName,
                        Note = oldTaskDetail.Note,
                        Date = dto.VisitDate ?? _clockService.Now,
                        TaskStatus = dto.TaskStatus,
                        TeamId = oldTaskDetail.TeamId,
                        WorkTimeId = oldTaskDetail.WorkTimeId,
                        OrderId = oldTaskDetail.OrderId,
                        DateStart = _clockService.Now,
                        ReferenceTaskMaster = taskMaster.Id,
                        UserAssineeToId = dto.UserId
                    };
                    newtaskMaster.TaskDetails.Add(_Task);



                }
                else
                {
                    // A new master copies the note and priority from the source, starts in
                    // `Waiting`, and gets a subject built from a fixed prefix plus the employee's
                    // name.
                    var NewTaskMaster = new TaskMaster()
                    {

                        Subject = "مهام منقوله - " + UserAssinee.EmployeeName,
                        Note = taskMaster.Note,
                        DateStart = _clockService.Now,
                        Priority = taskMaster.Priority,
                        Status = Core.Entities.TaskModule.Status.Waiting,
                        TaskMasterAssignees = new HashSet<TaskMasterAssignee>(),
                        TaskMasterFollowers = new HashSet<TaskMasterFollower>(),
                        TaskDetails = new HashSet<TaskDetail>()
                    };
                    // Followers of the source master are copied; assignees are not, and the target
                    // user becomes the only assignee below.
                    foreach (var follow in taskMaster.TaskMasterFollowers)
                    {
                        var _followers = new TaskMasterFollower
                        {
                            TaskMasterId = NewTaskMaster.Id,
                            UserId = follow.UserId
                        };
                        NewTaskMaster.TaskMasterFollowers.Add(_followers);

                    }
                    LogRowRegister(ref NewTaskMaster);

                    var _Task = new TaskDetail
                    {
                        Name = oldTaskDetail.Name,
                        ShortName = oldTaskDetail.ShortName,
                        Note = oldTaskDetail.Note,
                        Date = dto.VisitDate ?? _clockService.Now,
                        TaskStatus = dto.TaskStatus,
                        TeamId = oldTaskDetail.TeamId,
                        WorkTimeId = oldTaskDetail.WorkTimeId,
                        OrderId = oldTaskDetail.OrderId,
                        DateStart = _clockService.Now,
                        ReferenceTaskMaster = taskMaster.Id,
                        UserAssineeToId = dto.UserId

                    };
                    LogRowRegister(ref _Task);
                    NewTaskMaster.TaskDetails.Add(_Task);

                    var taskMAsterAssine = new TaskMasterAssignee()
                    {
                        UserId = dto.UserId,

                    };
                    NewTaskMaster.TaskMasterAssignees.Add(taskMAsterAssine);
                    _commonUOW.TaskMasterRepo.Add(NewTaskMaster);

                }



                // A `SaveAll` result of 0 means no rows were written and is reported as a failure;
                // the check runs after the second `SaveAll` call.
                var result = _commonUOW.SaveAll();
                _commonUOW.TaskTrackRepo.SaveAll(false);
                if (result == 0)
                    return _responseMessageService.ErrorMessage(_localizer["failedToReassignTheTask"], 400);

                return _responseMessageService.SuccessMessage(_localizer["taskReassignedSuccessfully"]);
            }
            catch (Exception)
            {
                // Exceptions are passed on to the caller unchanged.
                throw;
            }
        }


        /// <summary>
        /// Used for new `TaskTrack` rows, so it stamps both the creation and the modification
        /// fields with the same user and time.
        /// </summary>
        protected void LogRowEdit(ref TaskTrack entity)
        {
            entity.IPDeviceLastEdit = _currentUser.RemoteIpAddress;
            entity.LastModificationTime = _clockService.Now;
            entity.CreationTime = _clockService.Now;
            entity.LastModifierId = _currentUser.Id;
            entity.CreatorId = _currentUser.Id;

        }
        /// <summary>
        /// Chained assignments give the creation and last-edit fields identical IP, time and user
        /// values.
        /// </summary>
        protected void LogRowRegister(ref TaskDetail entity)
        {
            entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _currentUser.RemoteIpAddress;
            entity.CreationTime = entity.LastModificationTime = _clockService.Now;
            entity.CreatorId = entity.LastModifierId = _currentUser.Id;
        }
    }
}
