/*
 * Manages expense orders: it fetches one by id, pages through a filtered and sorted list, and
 * creates, edits and soft-deletes orders, with every result wrapped by the general response
 * service. Reads join the user table twice to attach the creator's and updater's names. Writes go
 * through the expenses order repository and stamp audit fields through LogRowRegister or
 * LogRowEdit, using the clock service and the current user. Attached files are saved through the
 * image manager and removed when they are replaced or their order is deleted. Get narrows its
 * query with Filter, then orders it with Sort, before the joins and paging.
 */
using Application.Common.Pagination;
using Application.IBusiness.Common;
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Expenses;
using Cyvato.Soldaro.Application.IBusiness.Expenses;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Reflection;


namespace Cyvato.Soldaro.Application.Business.Expenses;

public class ExpensesOrderBL(ICommonUOW commonUOW, IMapper mapper, IStringLocalizerCustom localizer,
    ICurrentUser currentUser, IGeneralResponseMessageService responseMessageService,
    IClockService clockService, IImageManager image,
    IRolePermission iRolePermission) : IExpensesOrderBL
{

    private readonly ICommonUOW _commonUOW = commonUOW;
    private readonly IMapper _mapper = mapper;
    private readonly IStringLocalizerCustom _localizer = localizer;
    private readonly ICurrentUser _currentUser = currentUser;
    private readonly IGeneralResponseMessageService _iGeneralResponseMessageService = responseMessageService;
    private readonly IClockService _clockService = clockService;
    private readonly IImageManager _image = image;
    private readonly IRolePermission _iRolePermission = iRolePermission;
    public virtual async Task<GeneralResponse> GetByIdAsync(int id)
    {
        // The creator is an inner join, so an order whose CreatedBy matches no user yields no row.
        // The updater is a group join, and its name falls back to null when UpdatedBy has no
        // match. This lookup does not check IsDeleted, so soft-deleted orders are still returned.
        var data = await (from expense in _commonUOW.ExpensesOrderRepo.GetAll(x => x.ExpensesItemCodeNavigation)
                          join createdUser in _commonUOW.UserRepo.GetAll()
                              on expense.CreatedBy equals createdUser.UserCode
                          join updatedUsers in _commonUOW.UserRepo.GetAll() on expense.UpdatedBy equals updatedUsers.UserCode into tbUsers
                          select new { expense, CreatedUserName = createdUser.UserName, UpdatedUserName = tbUsers.Any() ? tbUsers.First().UserName : null })
                           .FirstOrDefaultAsync(c => c.expense.ExpensesOrderCode == id);

        if (data == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }

        // Mapping
        var expenseOrderDto = _mapper.Map<ExpensesOrderDto>(data.expense);

        // The user names come from the joins rather than from the entity, so they are set after
        // mapping.
        expenseOrderDto.CreatedUserName = data.CreatedUserName;
        expenseOrderDto.UpdatedUserName = data.UpdatedUserName;

        return _iGeneralResponseMessageService.SuccessMessage(expenseOrderDto, "", 200);
    }

    public virtual async Task<GeneralResponsePagination> Get(ExpensesOrderParam paginationParam)
    {
        // Soft-deleted rows are excluded at the source, before the filters and sorting are layered
        // on.
        var entities = _commonUOW.ExpensesOrderRepo.GetAll(x => !x.IsDeleted);

        // Both helpers replace the query through ref. Filtering runs first, so sorting works on
        // the narrowed set.
        Filter(ref entities, paginationParam);
        Sort(ref entities, paginationParam);

        // These are the same two joins as in GetByIdAsync, so orders with an unmatched CreatedBy
        // are left out of both the page and the total count.
        var query = from expense in entities

                    join createdUser in _commonUOW.UserRepo.GetAll()
                        on expense.CreatedBy equals createdUser.UserCode

                    select new
                    {
                        expense,
                        CreatedUserName = createdUser.UserName
                    }
                    into temp

                    join updatedUsers in _commonUOW.UserRepo.GetAll()
                        on temp.expense.UpdatedBy equals updatedUsers.UserCode into tbUsers

                    select new
                    {
                        temp.expense,
                        temp.CreatedUserName,
                        UpdatedUserName = tbUsers.Any() ? tbUsers.First().UserName : null
                    };

        // The projection runs inside the query, so only these columns are read, and
        // ExpensesItemName is reached through the navigation without an explicit Include.
        var result = query.Select(x => new ExpensesOrderDto
        {
            ExpensesOrderCode = x.expense.ExpensesOrderCode,
            ExpensesItemCode = x.expense.ExpensesItemCode,
            ExpensesValue = x.expense.ExpensesValue,
            ExpensesDate = x.expense.ExpensesDate,
            AttachFilePath = x.expense.AttachFilePath,
            Notes = x.expense.Notes,
            CreatedDate = x.expense.CreatedDate,
            CreatedUserName = x.CreatedUserName,
            UpdatedUserName = x.UpdatedUserName,
            ExpensesItemName = x.expense.ExpensesItemCodeNavigation.ExpensesItemName,
        });

        // Paging uses PageNumber and PageSize from the parameter, and the total it reports is
        // passed on with the page.
        var pagination = await PagedList<ExpensesOrderDto>.CreateAsync(result, paginationParam.PageNumber, paginationParam.PageSize);

        return _iGeneralResponseMessageService.SuccessMessagePagination(pagination, pagination.TotalItems, "DataFound", 200);

    }

    public GeneralResponse RegisterLookupNoAsync(ExpensesOrderEditDto TRegister)
    {
        var entity = _mapper.Map<TbExpensesOrder>(TRegister);

        // The new code is the current maximum plus one. The cast to int? makes Max return null on
        // an empty table, which gives 0 + 1 = 1. With a maximum of 41, the new order gets 42.
        entity.ExpensesOrderCode = (_commonUOW.ExpensesOrderRepo.Max(c => (int?)c.ExpensesOrderCode) ?? 0) + 1;

        // The file is stored before the row is saved, and the path it returns is kept on the
        // entity.
        entity.AttachFilePath = _image.CreateImage(TRegister.Image, ImageType.ExpensesOrder);

        LogRowRegister(ref entity);
        _commonUOW.ExpensesOrderRepo.Add(entity);
        // This save is synchronous, unlike the saves in the other write methods.
        _commonUOW.ExpensesOrderRepo.SaveAll(false);
        return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"]);
    }

    public async Task<GeneralResponse> Edit(int id, ExpensesOrderEditDto entityEdit)
    {
        var entity = await _commonUOW.ExpensesOrderRepo.GetByIdAsync(id);

        if (entity is null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }

        // A null Image keeps the existing file and path. Otherwise the old file is removed before
        // the new one is created.
        if (entityEdit.Image != null)
        {
            _image.RemoveFile(entity.AttachFilePath);
            entity.AttachFilePath = _image.CreateImage(entityEdit.Image, ImageType.ExpensesOrder);
        }

        // Mapping writes the DTO's fields onto the loaded entity. LogRowEdit runs afterwards, so
        // the audit values it sets are the ones saved.
        _ = _mapper.Map(entityEdit, entity);

        LogRowEdit(ref entity);

        _commonUOW.ExpensesOrderRepo.Update(entity);
        await _commonUOW.ExpensesOrderRepo.SaveAllAsync(false);
        return _iGeneralResponseMessageService.SuccessMessage(_localizer["successedit"]);
    }

    public async Task<GeneralResponse> DeleteSoftById(int id)
    {
        var entity = await _commonUOW.ExpensesOrderRepo.GetByIdAsync(id);

        if (entity is null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }

        // An order that is already deleted skips the update and save, so repeating the call leaves
        // UpdatedDate and UpdatedBy unchanged. The file removal below still runs in both cases,
        // and the result is success either way.
        if (!entity.IsDeleted)
        {
            entity.IsDeleted = true;
            LogRowEdit(ref entity);

            _commonUOW.ExpensesOrderRepo.Update(entity);
            await _commonUOW.ExpensesOrderRepo.SaveAllAsync(false);
        }

        _image.RemoveFile(entity.AttachFilePath);

        return _iGeneralResponseMessageService.SuccessMessage(_localizer["successdelete"]);
    }

    protected void LogRowRegister(ref TbExpensesOrder entity)
    {
        // Creation audit stamps. RegisterLookupNoAsync calls this once, before Add.
        entity.CreatedDate = _clockService.Now;
        entity.CreatedBy = (int)_currentUser?.Id;

    }

    protected void LogRowEdit(ref TbExpensesOrder entity)
    {
        // Edit audit stamps, shared by Edit and both soft-delete paths.
        entity.UpdatedDate = _clockService.Now;
        entity.UpdatedBy = _currentUser.Id;
    }

    public virtual async Task<GeneralResponse> DeleteRangeSoft(int[] arrayObjects)
    {
        List<TbExpensesOrder> entities = [];

        // Each id is fetched one at a time. Ids with no row are skipped without error, and the
        // result is success even when none of them match.
        foreach (int id in arrayObjects)
        {
            var dataSelect = await _commonUOW.ExpensesOrderRepo.GetByIdAsync(c => c.ExpensesOrderCode == id);
            if (dataSelect != null)
            {
                dataSelect.IsDeleted = true;
                // Files are removed as each match is found, before the batch save below.
                _image.RemoveFile(dataSelect.AttachFilePath);
                LogRowEdit(ref dataSelect);
                entities.Add(dataSelect);
            }
        }

        // The update and save run only when at least one id matched.
        if (entities.Any())
        {
            _commonUOW.ExpensesOrderRepo.UpdateRange(entities);
            await _commonUOW.ExpensesOrderRepo.SaveAllAsync(false);
        }

        return _iGeneralResponseMessageService.SuccessMessage();
    }

    private void Filter(ref IQueryable<TbExpensesOrder> entities, ExpensesOrderParam paginationParam)
    {
        // The predicate starts as always-true, so with no criteria every row passes. Each block
        // below ANDs one more condition onto it.
        var predicate = PredicateBuilder.New<TbExpensesOrder>(true);

        // A date range applies only when both bounds are given. Comparing the Date parts makes
        // both ends cover whole days, so a From and To on the same day match every order created
        // that day, at any time.
        if (paginationParam.CreatedDateFrom.HasValue && paginationParam.CreatedDateTo.HasValue)
        {
            predicate = predicate.And(order =>
                order.CreatedDate.Date >= paginationParam.CreatedDateFrom.Value.Date &&
                order.CreatedDate.Date <= paginationParam.CreatedDateTo.Value.Date);
        }

        if (paginationParam.ExpensesDateFrom.HasValue && paginationParam.ExpensesDateTo.HasValue)
        {
            predicate = predicate.And(order =>
                order.ExpensesDate.Date >= paginationParam.ExpensesDateFrom.Value.Date &&
                order.ExpensesDate.Date <= paginationParam.ExpensesDateTo.Value.Date);
        }

        // This is a case-insensitive substring match, done by lowering both sides.
        if (!string.IsNullOrEmpty(paginationParam.ExpensesItemName))
        {
            predicate = predicate.And(order =>
                order.ExpensesItemCodeNavigation.ExpensesItemName.ToLower().Contains(paginationParam.ExpensesItemName.ToLower()));
        }


        // Users who hold this permission see only the orders they created themselves.
        if (_iRolePermission.CheckRoleFound("expensesOrders.viewByCreate"))
        {
            predicate = predicate.And(o => o.CreatedBy == _currentUser.Id);
        }

        entities = entities.Where(predicate);
    }

    private void Sort(ref IQueryable<TbExpensesOrder> entities, PaginationParam paginationParam)
    {
        // Dynamic sorting runs only when both FilterType and SortType are set. FilterType must
        // name a member of TbExpensesOrder, or Expression.PropertyOrField throws an
        // ArgumentException.
        if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
        {
            var parameter = Expression.Parameter(typeof(TbExpensesOrder), "x");

            var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
            var lambda = Expression.Lambda(property, parameter);

            // Only the exact value "asc" sorts ascending. Any other non-empty value, such as "ASC"
            // or "desc", sorts descending.
            var methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
            // This picks the two-parameter Queryable overload (source and key selector), which
            // leaves out the overload that takes a comparer. It is then closed over the entity
            // type and the property's type.
            var orderMethod = typeof(Queryable).GetMethods()
                .Where(m => m.Name == methodOrder)
                .Single(m => m.GetParameters().Length == 2)
                .MakeGenericMethod(typeof(TbExpensesOrder), property.Type);

            entities = (IQueryable<TbExpensesOrder>)orderMethod.Invoke(null, new object[] { entities, lambda });
        }
        else
        {
            // Without both sort values, orders are listed newest first by creation date.
            entities = entities.OrderByDescending(a => a.CreatedDate);
        }
    }
}
