/*
 * Computes the unbooked work-time slots of every team, per active city and visit date, within a
 * fixed date range. For each city it loads the booked slot codes per date and team from open
 * orders, then the team's configured slots limited to the same code list. Each configured slot
 * with no booking on a date becomes one TaskDto. All results are returned together in one
 * pagination response.
 */
using AutoMapper;
using Cyvato.Soldaro.Application;
using Cyvato.Soldaro.Application.Dtos.Job;
using Cyvato.Soldaro.Application.IBusiness.BasicData;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Microsoft.EntityFrameworkCore;
using System.Transactions;


namespace Cyvato.Soldaro.Application.Business.Job
{
    public class JobBL : IJobBL
    {
        private readonly IJobUOW _iJobUOW;
        private readonly IMapper _mapper;
        private readonly global::Application.IBusiness.Common.IGeneralResponseMessageService _iRepositoryMessage;
        /// <summary>
        /// All three dependencies are injected and kept for the object's lifetime.
        /// </summary>
        public JobBL(IJobUOW IJobUOW, IMapper mapper, global::Application.IBusiness.Common.IGeneralResponseMessageService iRepositoryMessage)
        {
            _iJobUOW = IJobUOW;
            _mapper = mapper;
            _iRepositoryMessage = iRepositoryMessage;
        }

        public async Task<GeneralResponsePagination> GetSlotTasks()
        {
            var queryDateTime = ("2024-11-9 00:00:00.000");
            var queryDateTime2 = ("2024-11-10 00:00:00.000");

            // This code list filters both the booked order-team rows and each team's configured
            // slots, so only these codes are ever compared.
            var WorkTimeCodeM = new List<int>() { 16, 17 };

            // Both bounds are compared by their Date part only and inclusively, so orders on
            // either boundary day are included.
            var dateFrom = DateTime.Parse(queryDateTime);
            var dateTo = DateTime.Parse(queryDateTime2);
            var workTimeCodes = await _iJobUOW.TbWorkTimeRepo.GetAll(a => a.IsActive == true && a.IsDeleted == false).ToListAsync();

            var slotTasks = new List<TaskDto>();
            var cities = await _iJobUOW.TbCityRepo.GetAll(a => a.IsActive == true && a.IsDeleted == false).AsNoTracking().ToListAsync();
            foreach (var city in cities)
            {
                // Keeps orders that are neither cancelled nor finished, joins them to their team
                // rows for the listed codes, and groups them by visit date and then by team. Each
                // team's Times can repeat a code when several orders book the same slot, which
                // does not change the Contains checks below.
                var orderCodes = await _iJobUOW.TbOrderRepo.GetAll(a => a.VisitDate.Date >= dateFrom.Date &&
                a.VisitDate.Date <= dateTo.Date &&
                a.CityCode == city.CityCode &&
                a.IsCancel == false && a.IsFinish == false
                ).Join(_iJobUOW.TbOrderTeamRepo.GetAll(a => WorkTimeCodeM.Contains(a.WorkTimeCode)),
                x => x.OrderCode, s => s.OrderCode, (d, s) => new
                {
                    VisitDate = d.VisitDate.Date,
                    s.TeamCode,
                    s.WorkTimeCode,
                    d.OrderCode
                }).GroupBy(x => x.VisitDate)
                .Select(dateGroup => new
                {
                    VisitDate = dateGroup.Key,
                    Teams = dateGroup.GroupBy(teamGroup => teamGroup.TeamCode)
                        .Select(a => new
                        {
                            TeamCode = a.Key,
                            Times = a.Select(a => a.WorkTimeCode)
                            .ToList()
                        }).ToList()
                }).OrderBy(date => date.VisitDate).ToListAsync();

                // A team with no configured slot among the listed codes gets an empty times list
                // and so never yields a task.
                var teams = await _iJobUOW.TbTeamRepo.GetAll(a => a.CityCode == city.CityCode && a.IsActive == true && a.IsDeleted == false).Select(a => new
                {
                    TeamName = a.TeamName,
                    TeamCode = a.TeamCode,
                    times = a.TbTeamWorkTimes.Where(a => WorkTimeCodeM.Contains(a.WorkTimeCode)).Select(d => new
                    {
                        WorkTime = d.WorkTimeCodeNavigation.WorkTime,
                        WorkTimeCode = d.WorkTimeCode,
                    }).ToList()
                }).ToListAsync();


                
                // Only dates with at least one matching booking in the city are visited, so a day
                // with no orders yields no free slots at all.
                foreach (var date in orderCodes)
                {
                    foreach (var team in teams)
                    {
                        // A team with no booking on this date gets an empty list, so all of its
                        // configured slots count as free.
                        var times = date.Teams.Where(d => d.TeamCode == team.TeamCode).SelectMany(a => a.Times).ToList();
                        // Checks each configured slot code against the booked codes; when every
                        // configured slot is booked, the team is skipped.
                        if (team.times.Any(a => !times.Contains(a.WorkTimeCode)))
                        {
                            // For example, a team configured for codes 16 and 17 with only 16
                            // booked on a date yields one TaskDto for code 17.
                            foreach (var slot in team.times.Where(a => !times.Contains(a.WorkTimeCode)).ToList())
                            {
                                slotTasks.Add(new TaskDto()
                                {
                                    Name = $"{slot.WorkTime} - {team.TeamName} - {city.CityName}",
                                    ShortName = $"{slot.WorkTime} - {city.CityName}",
                                    DateVisit = date.VisitDate,
                                    TimeWorkName = slot.WorkTime,
                                    TeamCodeName = team.TeamName,
                                    Date = date.VisitDate,
                                    TeamCodeId = team.TeamCode,
                                    TimeWorkId = slot.WorkTimeCode,
                                    CityId = city.CityCode
                                });
                            }

                        }
                    }
                }
            }
            // The whole list is returned, and its length is passed as the total count.
            return _iRepositoryMessage.SuccessMessagePagination(slotTasks, slotTasks.Count, "DataFound", 200);
        }
    }
}
