/*
 * Declares a narrower set of typed repositories than ICommonUOW, covering orders, teams, work
 * times, shifts, tasks, users, employees, agents, campaigns and settings, with only an
 * asynchronous save. It also declares the ITransaction type that ICommonUOW.BeginTransactionAsync
 * returns. Several entity types appear in both interfaces, here under Tb-prefixed property names.
 */
using Cyvato.Soldaro.Application.Business.Hr;
using Cyvato.Soldaro.Application.Business.Lookup;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.BasicData;

namespace Cyvato.Soldaro.Application.IUOW
{
    public interface IJobUOW
    {
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.TbOrderTeam> TbOrderTeamRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Order.TbOrder> TbOrderRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbTeam> TbTeamRepo { get; }

        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Soldaro.TbTeamWorkTime> TbTeamWorkTimeRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbWorkTime> TbWorkTimeRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbCity> TbCityRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.Shift> ShiftRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.TaskModule.TaskMaster> TaskMasterRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Soldaro.TbUser> TbUserRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Lookup.TbEmployee> TbEmployeeRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.EmployeeHoliday> EmployeeHolidayRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.EmployeeChangeShift> EmployeeChangeShiftRepo { get; }
        /// <summary>
        /// VwOrder, TbSetting, TbAgentCare, VwCampaignAgent and TbCampaign are not exposed by
        /// ICommonUOW.
        /// </summary>
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Soldaro.VwOrder> VwOrderRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Soldaro.TbSetting> SettingRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Soldaro.TbAgentCare> AgentCareRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Hr.TbAgent> AgentRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Soldaro.VwCampaignAgent> VwCampaignAgentRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.Soldaro.TbCampaign> CampaignRepo { get; }
        IRepositoryApp<Cyvato.Soldaro.Core.Entities.BasicData.GeneralSetting> GeneralSettingRepo { get; }

        /// <summary>
        /// Unlike ICommonUOW, this interface has no BeginTransactionAsync and no synchronous
        /// SaveAll.
        /// </summary>
        Task<int> SaveAllAsync();
    }

    /// <summary>
    /// Transaction handle returned by ICommonUOW.BeginTransactionAsync; it extends both IDisposable
    /// and IAsyncDisposable, so it can be released with using or await using.
    /// </summary>
    public interface ITransaction : IDisposable, IAsyncDisposable
    {
        Task CommitAsync();

        Task RollbackAsync();
    }
}
