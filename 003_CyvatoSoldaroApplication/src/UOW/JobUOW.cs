/*
 * Gives callers one entry point to repositories for orders, teams, work times, shifts, tasks,
 * employees, users, agents, campaigns and settings. All of them are built over the single
 * AppDbContext passed to the constructor. Each repository is created on first access and then
 * reused, so entities added or changed through different repositories are tracked by the same
 * context. SaveAllAsync commits everything pending in one SaveChangesAsync call and reports the
 * outcome as 1 or 0 instead of throwing.
 */
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Repository;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.UOW
{
    public class JobUOW : IJobUOW
    {
        /// <summary>
        /// The one context behind every repository and SaveAllAsync; it is assigned only in the
        /// constructor.
        /// </summary>
        private AppDbContext _Context;

        /// <summary>
        /// Handed to each repository, and used by SaveAllAsync to record save failures.
        /// </summary>
        private readonly ILogCustom _iLogCustom;
        /// <summary>
        /// The backing fields are public, so outside code can assign a repository. A non-null value
        /// set this way is what the property returns, because ??= only fills a null.
        /// </summary>
        public IRepositoryApp<TbOrderTeam> _TbOrderTeamRepo;
        /// <summary>
        /// On the first read, ??= constructs the repository and stores it, and later reads return
        /// that same instance. For example, reading TbOrderTeamRepo twice gives one object.
        /// </summary>
        public IRepositoryApp<TbOrderTeam> TbOrderTeamRepo => _TbOrderTeamRepo ??= new RepositoryApp<TbOrderTeam>(_Context, _iLogCustom);
        
        public IRepositoryApp<TbOrder> _TbOrderRepo;
        public IRepositoryApp<TbOrder> TbOrderRepo => _TbOrderRepo ??= new RepositoryApp<TbOrder>(_Context, _iLogCustom);
        
        public IRepositoryApp<TbTeam> _TbTeamRepo;
        public IRepositoryApp<TbTeam> TbTeamRepo => _TbTeamRepo ??= new RepositoryApp<TbTeam>(_Context, _iLogCustom);
        
        public IRepositoryApp<TbTeamWorkTime> _TbTeamWorkTimeRepo;
        public IRepositoryApp<TbTeamWorkTime> TbTeamWorkTimeRepo => _TbTeamWorkTimeRepo ??= new RepositoryApp<TbTeamWorkTime>(_Context, _iLogCustom);
        
        public IRepositoryApp<TbWorkTime> _TbWorkTimeRepo;
        public IRepositoryApp<TbWorkTime> TbWorkTimeRepo => _TbWorkTimeRepo ??= new RepositoryApp<TbWorkTime>(_Context, _iLogCustom);
        
        public IRepositoryApp<TbCity> _TbCityRepo;
        public IRepositoryApp<TbCity> TbCityRepo => _TbCityRepo ??= new RepositoryApp<TbCity>(_Context, _iLogCustom);
        
        public IRepositoryApp<Shift> _ShiftRepo;
        public IRepositoryApp<Shift> ShiftRepo => _ShiftRepo ??= new RepositoryApp<Shift>(_Context, _iLogCustom);

        public IRepositoryApp<TaskMaster> _TaskMasterRepo;
        public IRepositoryApp<TaskMaster> TaskMasterRepo => _TaskMasterRepo ??= new RepositoryApp<TaskMaster>(_Context, _iLogCustom);

        public IRepositoryApp<EmployeeHoliday> _EmployeeHolidayRepo;
        public IRepositoryApp<EmployeeHoliday> EmployeeHolidayRepo => _EmployeeHolidayRepo ??= new RepositoryApp<EmployeeHoliday>(_Context, _iLogCustom);
        
        public IRepositoryApp<EmployeeChangeShift> _EmployeeChangeShiftRepo;
        public IRepositoryApp<EmployeeChangeShift> EmployeeChangeShiftRepo => _EmployeeChangeShiftRepo ??= new RepositoryApp<EmployeeChangeShift>(_Context, _iLogCustom);
        
        public IRepositoryApp<TbEmployee> _TbEmployeeRepo;
        public IRepositoryApp<TbEmployee> TbEmployeeRepo => _TbEmployeeRepo ??= new RepositoryApp<TbEmployee>(_Context, _iLogCustom);

        public IRepositoryApp<TbUser> _TbUserRepo;
        public IRepositoryApp<TbUser> TbUserRepo => _TbUserRepo ??= new RepositoryApp<TbUser>(_Context, _iLogCustom);

        public IRepositoryApp<VwOrder> _VwOrderRepo;
        public IRepositoryApp<VwOrder> VwOrderRepo => _VwOrderRepo ??= new RepositoryApp<VwOrder>(_Context, _iLogCustom);

        public IRepositoryApp<TbSetting> _SettingRepo;
        public IRepositoryApp<TbSetting> SettingRepo => _SettingRepo ??= new RepositoryApp<TbSetting>(_Context, _iLogCustom);

        public IRepositoryApp<TbAgentCare> _AgentCareRepo;
        public IRepositoryApp<TbAgentCare> AgentCareRepo => _AgentCareRepo ??= new RepositoryApp<TbAgentCare>(_Context, _iLogCustom);
        /// <summary>
        /// AgentCareRepo and AgentRepo are separate repositories over different entity types that
        /// share the same context.
        /// </summary>
        public IRepositoryApp<TbAgent> _AgentRepo;
        public IRepositoryApp<TbAgent> AgentRepo => _AgentRepo ??= new RepositoryApp<TbAgent>(_Context, _iLogCustom);

        public IRepositoryApp<VwCampaignAgent> _VwCampaignAgentRepo;
        public IRepositoryApp<VwCampaignAgent> VwCampaignAgentRepo => _VwCampaignAgentRepo ??= new RepositoryApp<VwCampaignAgent>(_Context, _iLogCustom);
        public IRepositoryApp<GeneralSetting> _GeneralSettingRepo;
        public IRepositoryApp<GeneralSetting> GeneralSettingRepo => _GeneralSettingRepo ??= new RepositoryApp<GeneralSetting>(_Context, _iLogCustom);

        public IRepositoryApp<TbCampaign> _CampaignRepo;
        public IRepositoryApp<TbCampaign> CampaignRepo => _CampaignRepo ??= new RepositoryApp<TbCampaign>(_Context, _iLogCustom);

        /// <summary>
        /// No repository is created here, so only the repositories a caller actually touches get
        /// built.
        /// </summary>
        public JobUOW(AppDbContext Context, ILogCustom iLogCustom)
        {
            _Context = Context;
            _iLogCustom = iLogCustom;
        }

        /// <summary>
        /// Returns 1 when the save succeeds and 0 when SaveChangesAsync throws; the exception is
        /// logged, and callers must check the result to notice a failed commit.
        /// </summary>
        public async Task<int> SaveAllAsync()
        {
            try
            {
                // The number of rows written is discarded, so a save that writes zero rows still
                // returns 1.
                await _Context.SaveChangesAsync();
                return 1;
            }
            catch (System.Exception ex)
            {
                // The full exception text, including the stack trace, goes to the log with status
                // 500. The failed changes remain tracked by the context.
                _iLogCustom.GlobalError(ex.ToString(), 500);
                return 0;
            }
        }
    }
}
