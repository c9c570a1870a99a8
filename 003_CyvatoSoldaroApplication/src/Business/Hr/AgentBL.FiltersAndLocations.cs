/*
 * Builds the search filters and sort order for agent and per-agent order queries, and adds, edits
 * and deletes agent locations. The public Filter turns each filled field of AgentParam into a
 * LinqKit condition and applies them all in one Where. The private Filter and Sort overloads do
 * the same for OrderDetailVM rows, with sorting driven by a property name taken from the request.
 * The location methods change data through the shared unit of work, save once, and can then queue
 * a WhatsApp invitation through Hangfire, so the message goes out after the response is returned.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Integration.Interfaces;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using System;
using System.Collections.Generic;
using Hangfire;
using System.Linq;
using System.Linq.Expressions;
using Integration.Dto.WhatsApp;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Entities.Finance;
using LinqKit;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public partial class AgentBL : LookUpBusinessCommon<TbAgent, AgentDto, AgentEditDto, AgentParam>, IAgentBL
    {
        public override void Filter(ref IQueryable<TbAgent> entities, AgentParam paginationParam)
        {

            // The starter begins as an always-true predicate, so with no filled fields every agent
            // is returned. ExpressionStarter.And also updates the starter itself, which is why the
            // returned value can be ignored.
            var predicate = PredicateBuilder.New<TbAgent>(true);
            if (!string.IsNullOrEmpty(paginationParam.FilterValue))
            {
                predicate.And(agent => agent.AgentName.Contains(paginationParam.FilterValue));
            }
            if (!string.IsNullOrEmpty(paginationParam.CityName))
            {
                predicate.And(agent => agent.CityCodeNavigation.CityName.Contains(paginationParam.CityName));
            }
            if (!string.IsNullOrEmpty(paginationParam.ChannelName))
            {
                predicate.And(agent => agent.ChannelCodeNavigation.ChannelName.Contains(paginationParam.ChannelName));
            }
            // A null or zero code means no filter on that field, and the same holds for CityCode,
            // BranchId, Status and ChannelCode below.
            if (paginationParam.AgentCode != null && paginationParam.AgentCode != 0)
            {
                predicate.And(agent => agent.AgentCode == paginationParam.AgentCode);
            }

            if (paginationParam.CityCode != null && paginationParam.CityCode != 0)
            {
                predicate.And(agent => agent.CityCode == paginationParam.CityCode);
            }

            // Text fields below are checked only for null and are trimmed before the Contains
            // match.
            if (paginationParam.AgentName != null)
            {
                predicate.And(agent => agent.AgentName.Contains(paginationParam.AgentName.Trim()));
            }
            if (paginationParam.BranchId != null && paginationParam.BranchId != 0)
            {
                predicate.And(agent => agent.BranchId == paginationParam.BranchId);
            }
            if (paginationParam.BranchName != null)
            {
                predicate.And(agent => agent.Branch.Name.Contains(paginationParam.BranchName.Trim()));
            }
            if (paginationParam.VATNumber != null)
            {
                predicate.And(agent => agent.VATNumber.Contains(paginationParam.VATNumber.Trim()));
            }
            if (paginationParam.CommercialRegistrationNumber != null)
            {
                predicate.And(agent => agent.CommercialRegistrationNumber.Contains(paginationParam.CommercialRegistrationNumber.Trim()));
            }
            if (paginationParam.Status != null && paginationParam.Status != 0)
            {
                predicate.And(agent => agent.AgentAddStatusCode == paginationParam.Status);
            }

            if (paginationParam.Mobile != null)
            {
                predicate.And(agent => agent.Mobile.Contains(paginationParam.Mobile.Trim()));
            }
            if (paginationParam.ClientType != null)
            {
                // Both sides are cast to int? so that the agent's ClientType and the request's
                // ClientType compare as numbers.
                predicate.And(agent => (int?)agent.ClientType == (int?)paginationParam.ClientType);
            }
            if (paginationParam.CreditLimit != null)
            {
                predicate.And(agent => agent.CreditLimit == paginationParam.CreditLimit);
            }
            if (paginationParam.SalesPersonId != null)
            {
                predicate.And(agent => agent.SalesPersonId == paginationParam.SalesPersonId);
            }
            if (paginationParam.ClientGroupId != null)
            {
                predicate.And(agent => agent.ClientGroupId == paginationParam.ClientGroupId);
            }
            if (paginationParam.PriceListId != null)
            {
                predicate.And(agent => agent.PriceListId == paginationParam.PriceListId);
            }
            if (paginationParam.RegionId != null)
            {
                predicate.And(agent => agent.CityCodeNavigation.RegionId == paginationParam.RegionId);
            }
            if (paginationParam.IsActive != null)
            {
                predicate.And(agent => agent.IsActive == paginationParam.IsActive);
            }
            // The boundaries come from the local clock when the filter is built. For example, on
            // 15 March threeMonthsAgo is 15 December at the current time of day, firstDay is 1
            // March and lastDay is 31 March.
            if (paginationParam.ClientCategory != null)
            {
                var threeMonthsAgo = DateTime.Now.AddMonths(-3);
                var date = DateTime.Now.Date;
                var firstDay = new DateTime(date.Year, date.Month, 1);
                var lastDay = firstDay.AddMonths(1).AddDays(-1);
                switch (paginationParam.ClientCategory)
                {
                    case ClientCategory.Active:
                        // Active means at least one invoice created at or after threeMonthsAgo.
                        predicate.And(agent => agent.InvoiceMasters.Any(inv => inv.CreationTime >= threeMonthsAgo));
                        break;
                    case ClientCategory.InActive:
                        // InActive means no invoice whose creation date falls between
                        // threeMonthsAgo and the last day of the current month.
                        predicate.And(agent => !agent.InvoiceMasters.Any(a => a.CreationTime.Value.Date >= threeMonthsAgo && a.CreationTime.Value.Date <= lastDay));
                        break;

                    case ClientCategory.New:
                        // New means the agent was created within the current calendar month,
                        // comparing dates only.
                        predicate.And(a => a.CreatedDate.Date >= firstDay && a.CreatedDate.Date <= lastDay);
                        break;

                    default: break;
                }

            }

            if (paginationParam.ChannelCode != null && paginationParam.ChannelCode != 0)
            {
                predicate.And(agent => agent.ChannelCode == paginationParam.ChannelCode);
            }
            // When the caller asks for a role check, a user holding any one of the three
            // viewByAssign permissions sees only the agents whose SalesPersonId is their own
            // EmployeeId. Users holding none of them are not narrowed.
            if (paginationParam.CheckRole == true)
            {
                if (_iRolePermission.CheckRoleFound("CrmClient.viewByAssign") ||
                    _iRolePermission.CheckRoleFound("clientAccount.viewByAssign") ||
                    _iRolePermission.CheckRoleFound("CrmCompanyClient.viewByAssign")
                    )
                {
                    predicate.And(o => o.SalesPersonId == _iCurrentUser.EmployeeId);

                }
            }
            entities = entities.Where(predicate);
        }
         /// <summary>
         /// Narrows per-agent order rows by city name, district name and order code, in the same
         /// way as the agent filter. An order code of null or zero is ignored.
         /// </summary>
         private void Filter(ref IQueryable<OrderDetailVM> entities, OrderByAgentParam paginationParam)
        {
            var predicate = PredicateBuilder.New<OrderDetailVM>(true);
            if (!string.IsNullOrEmpty(paginationParam.CityName ))
            {
                predicate.And(o => o.CityName.Contains(paginationParam.CityName));
            }
            if (!string.IsNullOrEmpty(paginationParam.DistrictName )  )
            {
                predicate.And(o => o.DistrictName.Contains(paginationParam.DistrictName));
            }
            if (paginationParam.OrderCode  !=  null && paginationParam.OrderCode != 0)
            {
                predicate.And(o => o.OrderCode == paginationParam.OrderCode);
            }
            if (!string.IsNullOrEmpty(paginationParam.DistrictName))
            {
                predicate.And(a=>a.DistrictName.Contains(paginationParam.DistrictName));
            }
            entities = entities.Where(predicate);
        }
        private void Sort(ref IQueryable<OrderDetailVM> entities, OrderByAgentParam paginationParam)
        {
            // FilterType names the property to sort by, and SortType picks the direction. The
            // dynamic sort is used only when both are given.
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(OrderDetailVM), "x");
                // Expression.PropertyOrField throws ArgumentException when FilterType does not
                // name a member of OrderDetailVM.
                var propertyAccess = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var orderByExpression = Expression.Lambda(propertyAccess, parameter);

                // Only the exact value "asc" gives ascending order, and any other SortType sorts
                // descending.
                var methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                // Builds the call Queryable.OrderBy<OrderDetailVM, T>(source, x => x.Prop), with T
                // taken from the member's type. For example, FilterType "CityName" with "asc"
                // becomes OrderBy(x => x.CityName) on the existing query.
                var resultExpression = Expression.Call(typeof(Queryable), methodOrder,
                                                       new Type[] { typeof(OrderDetailVM), propertyAccess.Type },
                                                       entities.Expression, Expression.Quote(orderByExpression));

                entities = entities.Provider.CreateQuery<OrderDetailVM>(resultExpression);
            }
            else
            {
                // With no sort request, the newest visits come first.
                entities = entities.OrderByDescending(a => a.VisitDate);
            }
        }

        public GeneralResponse AddLocation(LocationEditDto locationEditDto)
        {
            TbAgentLocation agentLocation = _mapper.Map<TbAgentLocation>(locationEditDto);
            // An AgentCode of 0 means the location belongs to a new agent, which is created here
            // from the name, city and mobile in the same request. CityCode must then have a value.
            if (locationEditDto.AgentCode == 0)
            {
                // The new code is one more than the highest code stored. For example, a highest
                // code of 41 gives 42, and an empty table gives null, then 0, then 1.
                int agentCode = (_iCommonUOW.AgentRepo.Max(a => (int?)a.AgentCode) ?? 0)+1;

                TbAgent agent = new TbAgent
                {
                    AgentName = locationEditDto.AgentName,
                    CityCode = locationEditDto.CityCode.Value,
                    Mobile=locationEditDto.Mobile,
                    Notes = "",
                    AgentCode = agentCode
                };

                _iCommonUOW.AgentRepo.Add(agent);

                // The location takes the new code so that it links to the agent being added in the
                // same save.
                agentLocation.AgentCode = agentCode;
                agentLocation.IsMain = locationEditDto.IsMain;
                agent.CreatedDate = _iClockService.Now;
                agent.CreatedBy = _iCurrentUser.Id.Value;
            }
            agentLocation.CreatedDate = _iClockService.Now;
            _iCommonUOW.AgentLocationRepo.Add(agentLocation);
            // A single SaveAll stores both the new agent, if any, and its location.
            _iCommonUOW.SaveAll();

            if (locationEditDto.IsSend)
            {
                // The value encrypted into the message is the mobile number when OrderCode is 0,
                // and the order code as text otherwise.
                var mobile = locationEditDto.OrderCode == 0 ? locationEditDto.Mobile : locationEditDto.OrderCode.ToString();
                // A WhatsApp template of type InvitationRepresentativePlaceOrder must exist,
                // because its Body is read directly.
                string body = _iCommonUOW.WhatsAppTemplateRepo.GetById(t => t.Type == MessageType.InvitationRepresentativePlaceOrder).Body;

                body = body + _iWhatsAppManager.EncryptMessage(mobile);
                // The recipient number is the DTO mobile with its first character removed and a
                // fixed prefix added, so Mobile must be non-empty. Hangfire runs the send later,
                // so the outcome of the send does not change this response.
                BackgroundJob.Enqueue(() => _whatsApp.SendTextMessage("966" + locationEditDto.Mobile.Remove(0, 1), body, WhatsappType.LeadAssign));
            }

            return _iGeneralResponseMessageService.SuccessMessage(null, string.Empty);
        }


        /// <summary>
        /// Finds the location by Id and returns a localized not-found error with code 400 when it
        /// is missing. Otherwise it copies the DTO onto the loaded entity, saves, and can send the
        /// same invitation as AddLocation.
        /// </summary>
        public GeneralResponse EditLocation(LocationEditDto locationEditDto)
        {
            var location = _iCommonUOW.AgentLocationRepo.GetById(c => c.Id == locationEditDto.Id);
            if (location == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }

            // This Map overload writes the DTO values into the existing tracked entity rather than
            // creating a new one.
            TbAgentLocation agentLocation = _mapper.Map<LocationEditDto, Core.Entities.Soldaro.TbAgentLocation>(locationEditDto, location);

            _iCommonUOW.AgentLocationRepo.Update(agentLocation);
            _iCommonUOW.SaveAll();

            if (locationEditDto.IsSend)
            {
                // The message is built and queued the same way as in AddLocation: the mobile
                // number or order code is encrypted and appended to the template, then a fixed
                // prefix replaces the mobile's first character.
                var mobile = locationEditDto.OrderCode == 0 ? locationEditDto.Mobile : locationEditDto.OrderCode.ToString();
                string body = _iCommonUOW.WhatsAppTemplateRepo.GetById(t => t.Type == MessageType.InvitationRepresentativePlaceOrder).Body;

                body = body + _iWhatsAppManager.EncryptMessage(mobile);
                BackgroundJob.Enqueue(() => _whatsApp.SendTextMessage("966" + locationEditDto.Mobile.Remove(0, 1), body, WhatsappType.LeadAssign));
            }


            return _iGeneralResponseMessageService.SuccessMessage(null, string.Empty);
        }

        /// <summary>
        /// Removes a location by Id and returns the same not-found error as EditLocation when there
        /// is no such location. The agent linked to the location is not touched.
        /// </summary>
        public GeneralResponse DeleteLocation(int id)
        {
            var location = _iCommonUOW.AgentLocationRepo.GetById(c => c.Id == id);
            if (location == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }

            _iCommonUOW.AgentLocationRepo.Delete(location);
            _iCommonUOW.SaveAll();

            return _iGeneralResponseMessageService.SuccessMessage(null, string.Empty);
        }



    }
}
