/*
 * Part of the order business class that serves two calls: one gathers lookup lists for a search
 * screen, the other dispatches a reminder for a pending record. GetSearchParametar runs six
 * queries one after another through the shared common unit of work and returns their results
 * together in one success response. Sendpendingjob loads a pending record, creates a job through
 * the mediator when none is referenced yet, records the returned job id against that record, then
 * queues a background reminder. Both methods turn any exception into an error response instead of
 * throwing.
 */
using AutoMapper;
using Azure.Core;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Core.Common.Applicationservices;
using Cyvato.Soldaro.Core.Common.Infrastructure;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Responsemessage;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.DTOs.AccountingService;
using Cyvato.Soldaro.Core.DTOs.ClientService;
using Cyvato.Soldaro.Core.DTOs.Finance;
using Cyvato.Soldaro.Core.DTOs.Maintenance;
using Cyvato.Soldaro.Core.DTOs.Order;
using Cyvato.Soldaro.Core.DTOs.Rationalization;
using Cyvato.Soldaro.Core.DTOs.TripScheduling;
using Cyvato.Soldaro.Core.DTOs.VehicleInspectionService;
using Cyvato.Soldaro.Core.DTOs.VSMSService;
using Cyvato.Soldaro.Core.Entities.Account;
using Cyvato.Soldaro.Core.Entities.AccountingService;
using Cyvato.Soldaro.Core.Entities.Agent;
using Cyvato.Soldaro.Core.Entities.Appointment;
using Cyvato.Soldaro.Core.Entities.Appraisal;
using Cyvato.Soldaro.Core.Entities.AppService;
using Cyvato.Soldaro.Core.Entities.Calendar;
using Cyvato.Soldaro.Core.Entities.Client;
using Cyvato.Soldaro.Core.Entities.Compliance;
using Cyvato.Soldaro.Core.Entities.Encounter;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Fleet;
using Cyvato.Soldaro.Core.Entities.History;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.ManageCase;
using Cyvato.Soldaro.Core.Entities.Marketing;
using Cyvato.Soldaro.Core.Entities.Maintenance;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Rationalization;
using Cyvato.Soldaro.Core.Entities.SendVSMS;
using Cyvato.Soldaro.Core.Entities.Security;
using Cyvato.Soldaro.Core.Entities.TripScheduling;
using Cyvato.Soldaro.Core.Entities.Tyre;
using Cyvato.Soldaro.Core.Entities.VehicleInspections;
using Cyvato.Soldaro.infrastructure.Common.Helper;
using Hangfire;
using MediatR;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using static System.Net.WebRequestMethods;
using ChannelEnum = Cyvato.Soldaro.Core.Enums.ChannelEnum;
using Cyvato.Soldaro.Core.Enums;

namespace Cyvato.Soldaro.Application.Business.Order
{
    public partial class OrderBL : IOrderBL
    {
        public async Task<GeneralResponse> GetSearchParametar()
        {
            try
            {
                // Each list is projected to id/name pairs, and each query is awaited before the
                // next one starts.
                var cities = await _commonUOW.CityRepo.GetAll(a => !a.IsDeleted && a.IsActive).Select(c => new { id = c.CityCode, name = c.CityName }).ToListAsync();
                // Agent add statuses are read without a filter, so deleted or inactive rows are
                // included, unlike the other lists.
                var agentStatus = await _commonUOW.AgentAddStatusRepo.GetAll().Select(c => new { id = c.AgentAddStatusCode, name = c.AgentAddStatusName }).ToListAsync();
                var channels = await _commonUOW.ChannelRepo.GetAll(a => !a.IsDeleted && a.IsActive).Select(c => new { id = c.ChannelCode, name = c.ChannelName }).ToListAsync();
                // Item-store categories are left out, and isSelected always starts as false.
                var serviceCategoryList = await _commonUOW.ServiceCategoryRepo.GetAll(a => !a.IsItemStore && !a.IsDeleted && a.IsActive)
       .Select(c => new
       {
           id = c.ServiceCategoryCode,
           name = c.ServiceCategoryName,
           imageUrl = c.ImageUrl,
           isSelected = false
       })
       .ToListAsync();
                var PaymentType = await _commonUOW.PaymentTypeRepo.GetAll(a => !a.IsDeleted && a.IsActive).Select(c => new { id = c.PaymentTypeCode, name = c.PaymentTypeName }).ToListAsync();
                // Only active, non-deleted users of four types are returned: Admin, SystemAdmin,
                // DesktopUser and TeleSales.
                var Support = await _commonUOW.UserRepo.GetAll(a => !a.IsDeleted && a.IsActive &&
                (a.UserType == (int)UserType.Admin || a.UserType == (int)UserType.SystemAdmin ||
                a.UserType == (int)UserType.DesktopUser || a.UserType == (int)UserType.TeleSales)
               ).Select(c => new { id = c.UserCode, name = c.Name }).ToListAsync();

                // The member names of the anonymous object, including the capitalised PaymentType
                // and Support, are the names the lists carry in the response object.
                return _responseMessageService.SuccessMessage(new { cities, agentStatus, channels, serviceCategoryList, PaymentType, Support });
            }
            catch (Exception ex)
            {
                return _responseMessageService.ErrorMessage(ex);
            }
        }
        public async Task<GeneralResponse> Sendpendingjob(int pendingCode)
        {
            try
            {
                // An unknown code returns a warning rather than an error, and nothing is queued.
                var pending = await _commonUOW.PendingRepo.GetOneAsync(x => x.PendingCode == pendingCode);
                if (pending == null)
                {
                    return _responseMessageService.WarningMessage("Code not found");
                }
                // This block runs only when the pending record has no job reference yet.
                if (pending.JobReference == null)
                {
                    // The inner send creates the job from the pending entity, and its result
                    // message is converted to the job id. If that conversion throws, control jumps
                    // to the catch block before anything is saved or queued. The outer command
                    // then stores the id with JobType Pending and this pendingCode as its source.
                    await _mediator.Send(new UpdateJobReferenceForAppinmentCommand { JobReference = Convert.ToInt32((await _mediator.Send(new JobCreateRequest { data = pending })).Result.Message), JobType = (int)JobTypeEnum.Pending, SourceCode = pendingCode });
                    _commonUOW.PendingRepo.Update(pending);
                    await _commonUOW.saveChangesAsync();
                }
                // The reminder is queued whether or not a job reference already existed, so two
                // calls create the job once but queue the reminder twice. Hangfire runs it later,
                // so "sent" means queued, not delivered.
                BackgroundJob.Enqueue<VSMSHelper>(x => x.TripReminder(pending.PendingCode));
                return _responseMessageService.SuccessMessage("sent");
            }
            catch (Exception ex)
            {
                return _responseMessageService.ErrorMessage(ex);
            }
        }
    }
}
