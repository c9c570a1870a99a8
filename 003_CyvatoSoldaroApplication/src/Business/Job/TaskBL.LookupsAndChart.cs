/*
 * Supplies lookup data and a per-department task chart through the shared unit of work. The lookup
 * method loads non-deleted employees plus the Priority and Status enum lists and wraps them in a
 * success response. The chart method collects the departments of employees under the given Pid,
 * then runs count queries against task details for each department to report total, completed and
 * pending numbers.
 */
using Application.Common.Pagination;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.Job;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Core.IBusiness.Client;
using Cyvato.Soldaro.Core.IExternalServices;
using Cyvato.Soldaro.Core.IUnitOfWork;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Job
{
    public partial class TaskBL : EntitiesBusinessCommon<TaskMaster, GetTaskMasterDto, UpdateTaskMasterDto, PaginationParam>, ITaskBL
    {
        public async Task<GeneralResponse> GetAllTaskMstLookData()
        {
            List<UserType> userTypes = new()
            {
               UserType.Employee,
               UserType.InternalUser,
               UserType.Test_Factory_User,
               UserType.PMIS_Factory_User,
               UserType.Management,
               UserType.Client_User,
            };
            // Employees become id/name pairs, with the employee code as id; AsNoTracking keeps
            // this read-only result out of change tracking.
            var Employees = await _commonUOW.EmployeeRepo.GetAll(a => !a.IsDeleted).AsNoTracking().Select(a => new { id = a.EmployeeCode, name = a.EmployeeName }).ToListAsync();
            var Priorities = CommonExtenion.GetEnumList<Priority>();
            var Statuses = CommonExtenion.GetEnumList<Status>();
            // The same employee list is returned under both Employees and Users.
            return _iGeneralResponseMessageService.SuccessMessage(new { Employees, Priorities, Statuses, Users = Employees }, "");
        }

        public async Task<GeneralResponse> GetTotalChartData(TaskParam paginationParam)
        {
            var model = new List<TaskDtoChart>();
            // Distinct removes repeated department id/name pairs, so each department appears once
            // even when many employees belong to it.
            var deptlst = await _commonUOW.EmployeeMasterRepo.GetByCondition(a => !a.IsDeleted && a.PID == paginationParam.Pid)
                .Select(a => new { id = a.DepartmentId, name = a.Department.DepartmentName }).Distinct().ToListAsync();
            foreach (var item in deptlst)
            {
                // The query is composed but not run here; each Count below sends its own query, so
                // there are two per department.
                var tasklst = _commonUOW.TaskDetailRepo.GetByCondition(a => a.Task.DepartmentCode == item.id && a.IsDeleted == false);
                var total = tasklst.Count();
                var completed = tasklst.Where(a => a.Status == Status.Complete).Count();
                // Pending covers every status other than Complete; for example, 10 non-deleted
                // details with 4 complete give 6 pending, and a department with no details yields
                // zeros.
                var pending = total - completed;
                model.Add(new TaskDtoChart()
                {
                    Code = item.id,
                    Department = item.name,
                    Total = total,
                    Completed = completed,
                    Pending = pending
                });
            }
            return _iGeneralResponseMessageService.SuccessMessage(model);

        }
    }
}
