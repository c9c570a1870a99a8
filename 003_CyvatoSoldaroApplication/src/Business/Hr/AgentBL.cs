/*
 * Provides the agent (client) business operations on top of the generic lookup base, which
 * supplies the agent repository as _repo, mapping, audit stamping and the response wrapper. List
 * methods share one path: a repository query with a predicate, the base Filter and Sort helpers
 * applied by ref, AutoMapper ProjectTo to a DTO, PagedList.CreateAsync for paging, and a
 * pagination response. Detail lookups query the DbContext directly with eager loading and return a
 * localized "notfound" error with HTTP 400 when no agent matches. Register and Edit reject a
 * municipal license number that is already taken before they touch files, audit fields or the
 * database.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Hr;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Data;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using Cyvato.Soldaro.Integration.Interfaces;
using MediatR;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Application.Business.Hr
{
    public partial class AgentBL : LookUpBusinessCommon<TbAgent, AgentDto, AgentEditDto, AgentParam>, IAgentBL
    {
        /// <summary>
        /// Unit of work that exposes the agent, agent-location, order-detail and invoice
        /// repositories used below.
        /// </summary>
        private readonly ICommonUOW _iCommonUOW;
        /// <summary>
        /// Used for the detail lookups that need Include and ThenInclude chains.
        /// </summary>
        private readonly AppDbContext _dbContext;
        private readonly IWhatsAppManager _iWhatsAppManager;
        private readonly IWhatsAppService _whatsApp;
        private readonly IImageManager _imageManager;
        private readonly IRolePermission _iRolePermission;
        private readonly IMediator _mediator;

        /// <summary>
        /// The base receives ICommonUOW.AgentRepo, so _repo and _iCommonUOW.AgentRepo refer to the
        /// same repository.
        /// </summary>
        public AgentBL(ICommonUOW ICommonUOW, ICommonUOW whatsUp, IMapper mapper,
        AppDbContext dbContext, global::Application.IBusiness.Common.IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer, ICurrentUser currentUser, IClockService clockService,
        IWhatsAppService whatsApp, IWhatsAppManager iWhatsAppManager, IImageManager imageManager, IRolePermission iRolePermission, IMediator mediator)
        : base(ICommonUOW.AgentRepo, mapper, responseMessageService, localizer, currentUser, clockService)
        {
            _iCommonUOW = ICommonUOW;
            _dbContext = dbContext;
            _whatsApp = whatsApp;
            _iWhatsAppManager = iWhatsAppManager;
            _imageManager = imageManager;
            _iRolePermission = iRolePermission;
            _mediator = mediator;
        }

        /// <summary>
        /// Lists agents that are not soft-deleted. Filter and Sort replace the query through ref,
        /// and paging runs after them, so TotalItems counts only the rows that pass the filter.
        /// </summary>
        public override async Task<GeneralResponsePagination> Get(AgentParam paginationParam)
        {
            var CityResult = _repo.GetAll(e => e.IsDeleted == false,
             c => c.CityCodeNavigation,
            b => b.Branch,
            ch => ch.ChannelCodeNavigation,
            g => g.ClientGroup,
            d => d.SalesPerson,
            d => d.PriceList);


            Filter(ref CityResult, paginationParam);
            Sort(ref CityResult, paginationParam);
            var model = await PagedList<AgentDto>.CreateAsync(_mapper.ProjectTo<AgentDto>(CityResult), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(model, model.TotalItems, "DataFound", (int)System.Net.HttpStatusCode.OK);
        }

        /// <summary>
        /// This overload is chosen when the argument is a ClientStatementParam. It narrows the list
        /// to agents whose ClientType is Individual and projects each one to a statement summary
        /// row.
        /// </summary>
        public async Task<GeneralResponsePagination> Get(ClientStatementParam paginationParam)
        {
            var CityResult = _repo.GetAll(a => a.IsDeleted == false && a.ClientType == ClientType.Individual,
                c => c.CityCodeNavigation);

            Filter(ref CityResult, paginationParam);
            Sort(ref CityResult, paginationParam);
            var model = await PagedList<ClientStatementSummaryDto>.CreateAsync(_mapper.ProjectTo<ClientStatementSummaryDto>(CityResult), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(model, model.TotalItems, "DataFound", (int)System.Net.HttpStatusCode.OK);
        }

        /// <summary>
        /// Matches on AgentCode and not on a repository key. Each ThenInclude needs its own
        /// Include(TbOrders), so every order carries its invoices, reviews and payments for the
        /// AgentByIdDto mapping.
        /// </summary>
        public override async Task<GeneralResponse> GetByIdAsync(int id)
        {
            var entity = await _dbContext.TbAgents.Include(i => i.CityCodeNavigation).Include(c => c.ChannelCodeNavigation).Include(c => c.AgentAddStatusCodeNavigation).Include(c => c.ClientGroup).Include(c => c.Branch).Include(c => c.TbOrders)
             .ThenInclude(o => o.TbInvoices)
             .Include(c => c.TbOrders)
             .ThenInclude(o => o.TbOrderReviews) // تضمين OrderReviews لكل طلب
             .Include(c => c.TbOrders)
             .ThenInclude(o => o.TbOrderPayments)
             .FirstOrDefaultAsync(i => i.AgentCode == id);
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], (int)System.Net.HttpStatusCode.BadRequest);
            }
            var entityMapped = _mapper.Map<AgentByIdDto>(entity);
            return _iGeneralResponseMessageService.SuccessMessage(entityMapped, "", (int)System.Net.HttpStatusCode.OK);
        }



        /// <summary>
        /// Loads the same agent header as GetByIdAsync but includes ClientContacts in place of
        /// orders, because the edit DTO needs contacts and no order history.
        /// </summary>
        public async Task<GeneralResponse> GetForEditByIdAsync(int id)
        {
            var entity = await _dbContext.TbAgents.Include(i => i.CityCodeNavigation).Include(c => c.ChannelCodeNavigation).Include(c => c.AgentAddStatusCodeNavigation).Include(c => c.ClientGroup).Include(c => c.Branch).Include(c => c.ClientContacts).FirstOrDefaultAsync(i => i.AgentCode == id);
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], (int)System.Net.HttpStatusCode.BadRequest);
            }
            var entityMapped = _mapper.Map<AgentGetIdDto>(entity);
            return _iGeneralResponseMessageService.SuccessMessage(entityMapped, "", (int)System.Net.HttpStatusCode.OK);
        }

        /// <summary>
        /// Looks the agent up by an exact Mobile match and maps it to AgentDto. Its locations are
        /// then read in a second query.
        /// </summary>
        public virtual async Task<GeneralResponse> GetByMobileAsync(string mobile)
        {

            var result = await _iCommonUOW.AgentRepo.GetByIdAsync(m => m.Mobile == mobile, c => c.CityCodeNavigation, b => b.Branch, ch => ch.ChannelCodeNavigation, c => c.AgentAddStatusCodeNavigation);
            if (result == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], (int)System.Net.HttpStatusCode.BadRequest);
            }
            AgentDto entityMapped = _mapper.Map<AgentDto>(result);


            // The location query takes AgentCode from the mapped DTO, so the agent-to-AgentDto
            // mapping must carry AgentCode or the list will not match the agent.
            var _AgentLocation = _iCommonUOW.AgentLocationRepo.GetAll(a => a.AgentCode == entityMapped.AgentCode);
            var _AgentLocationDto = _mapper.ProjectTo<AgentLocationDto>(_AgentLocation);
            entityMapped.Locations = await _AgentLocationDto.ToListAsync();

            return _iGeneralResponseMessageService.SuccessMessage(entityMapped, "", (int)System.Net.HttpStatusCode.OK);

        }


        /// <summary>
        /// Pages the order-detail rows whose AgentCode equals the requested agent. The base Filter
        /// and Sort apply to these rows in the same way as in the agent list.
        /// </summary>
        public virtual async Task<GeneralResponsePagination> GetOrdersByAgent(OrderByAgentParam paginationParam)
        {

            // 1. الاستعلام الأساسي
            var orders =
                _iCommonUOW.OrderDetailRepo
                    .GetAll(order => order.AgentCode == paginationParam.AgentCode);

            // 2. فلترة
            Filter(ref orders, paginationParam);
            Sort(ref orders, paginationParam);

            // 3. Pagination
            var paginatedResult = await PagedList<Dtos.Order.OrderDetailDto>.CreateAsync(_mapper.ProjectTo<Dtos.Order.OrderDetailDto>(orders), paginationParam.PageNumber, paginationParam.PageSize);


            return _iGeneralResponseMessageService.SuccessMessagePagination(
                paginatedResult,
                paginatedResult.TotalItems,
                "DataFound",
                (int)System.Net.HttpStatusCode.OK
            );

        }
        /// <summary>
        /// An invoice has no agent column, so it is matched through its order navigation
        /// (OrderCodeNavigation.AgentCode). The query provider turns this into a join with the
        /// order table.
        /// </summary>
        public virtual async Task<GeneralResponsePagination> GetInvoicesByAgent(InvoiceParam paginationParam)
        {

            // 1. الاستعلام الأساسي

            var invoice =
                                            _iCommonUOW.InvoiceRepo.GetAll(invoice => invoice.OrderCodeNavigation.AgentCode == paginationParam.AgentCode);

            // 2. فلترة
            Filter(ref invoice, paginationParam);
            Sort(ref invoice, paginationParam);

            // 3. Pagination
            var paginatedResult = await PagedList<InvoiceDto>.CreateAsync(_mapper.ProjectTo<InvoiceDto>(invoice), paginationParam.PageNumber, paginationParam.PageSize);


            return _iGeneralResponseMessageService.SuccessMessagePagination(
                paginatedResult,
                paginatedResult.TotalItems,
                "DataFound",
                (int)System.Net.HttpStatusCode.OK
            );

        }


        /// <summary>
        /// Checks that the license number is unique before mapping, so a duplicate saves nothing.
        /// The predicate has no IsDeleted condition, so soft-deleted agents also count as a
        /// conflict.
        /// </summary>
        public override GeneralResponse RegisterLookupNoAsync(AgentEditDto TRegister)
        {

            if (_repo.GetAll(a =>
              a.NumberMunicipalLicense == TRegister.NumberMunicipalLicense).Any())
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["NumberMunicipalLicenseFound"], (int)System.Net.HttpStatusCode.BadRequest);
            }
            var entity = _mapper.Map<TbAgent>(TRegister);
            // Files are handled on the new entity before the code and audit fields are set and
            // before the single Add and SaveAll.
            HandleAgentFiles(TRegister, entity);
            // Gives the entity its next code before it is added.
            SetNextCode(ref entity);
            LogRowRegister(ref entity);
            _repo.Add(entity);
            _repo.SaveAll();
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"], "", (int)System.Net.HttpStatusCode.OK);
        }

        /// <summary>
        /// The uniqueness check excludes the agent being edited (AgentCode != id). An agent that
        /// keeps its own license number passes, while one that takes another agent's number is
        /// rejected.
        /// </summary>
        public override async Task<GeneralResponse> Edit(int id, AgentEditDto TEdit)
        {
            if (_repo.GetAll(a => a.AgentCode != id &&
                  a.NumberMunicipalLicense == TEdit.NumberMunicipalLicense).Any())
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["NumberMunicipalLicenseFound"], (int)System.Net.HttpStatusCode.BadRequest);
            }
            // Loaded only after the license check, so a conflicting request returns before any
            // lookup.
            var entity = await GetEntityByCodeAsync(id);

            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], (int)System.Net.HttpStatusCode.BadRequest);
            }

            // ✅ حفظ مسارات الملفات القديمة قبل التحديث للحذف لاحقاً
            var oldFilePaths = GetOldFilePaths(entity);

            // Maps the DTO onto the tracked entity instead of creating a new one, so the key and
            // any properties the map leaves alone keep their stored values.
            _mapper.Map(TEdit, entity);

            // Replaces a null Mobile left by the mapping with an empty string before the entity is
            // saved.
            entity.Mobile = entity.Mobile ?? "";
            // ✅ حفظ الملفات الجديدة وحذف القديمة
            HandleAgentFiles(TEdit, entity, oldFilePaths);

            // ✅ معالجة Locations - حذف القديمة وإضافة الجديدة
            await HandleAgentLocations(TEdit, entity);

            // Stamps the edit audit fields before Update and save, so they are written together
            // with the other changes.
            LogRowEdit(ref entity);
            _repo.Update(entity);

            await _repo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successedit"], "", (int)System.Net.HttpStatusCode.OK);
        }


        #region client balance

        /// <summary>
        /// حساب وحفظ الرصيد لعميل واحد
        /// </summary>
        /// <param name="id">كود العميل</param>
        /// <returns>نتيجة العملية</returns>
        public async Task<GeneralResponse> CalculateAndSaveClientBalanceAsync(int id)
        {
            // جلب بيانات العميل
            var entity = await _repo.GetByIdAsync(id);

            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], (int)System.Net.HttpStatusCode.BadRequest);
            }

            // حساب الرصيد
            await CalculateAgentBalanceAsync(entity);

            // تحديث العميل في قاعدة البيانات
            _repo.Update(entity);
            // LogRowEdit runs after Update but before SaveAllAsync, so its audit values are still
            // included in the save.
            LogRowEdit(ref entity);
            await _repo.SaveAllAsync();

            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successedit"], "", (int)System.Net.HttpStatusCode.OK);
        }

        #endregion

    }
}
