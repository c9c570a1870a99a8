/*
 * Records, edits, soft-deletes, filters, sorts and prints client collections, which are payments
 * received from a client, and keeps the matching agent's Credit and TotalBalance in step with each
 * change. Register, edit and delete each adjust the agent found by matching the collection's
 * ClientId to AgentCode, then recompute TotalBalance as OpenBalance minus Dept plus Credit.
 * Registering also stores an optional image, assigns a year-prefixed serial and saves. It then
 * starts payment distribution and sends the client a notification. Filter and Sort shape the query
 * that the base class runs, and Print renders one collection into an RDL report.
 */
using AutoMapper;
using LinqKit;
using Cyvato.Soldaro.Application.Dtos.Finance;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.IBusiness.Common;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Infrastructure.Helper.ExtentionMethod;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Microsoft.EntityFrameworkCore;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Reporting.NETCore;
using System.Collections.Generic;
using System.Linq.Expressions;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IBusiness.Finance;

namespace Cyvato.Soldaro.Application.Business.Hr;

public class ClientCollectionBL : EntitiesBusinessCommon<ClientCollection, ClientCollectionGetDto, ClientCollectionEditDto, ClientCollectionParam>, IClientCollectionBL
{
    private readonly ICommonUOW _commonUOW;
    private readonly IImageManager _imageManager;
    private readonly IRolePermission _iRolePermission;
    private readonly IWebHostEnvironment _iWebHostEnvironment;
    private readonly IWhatsAppManager _whatsAppManager;
    private readonly IOrderNotificationManager _orderNotificationManager;
    private readonly IClientCollectionPaymentDistributor _paymentDistributor;

    /// <summary>
    /// The base class receives the unit of work's ClientCollectionRepo as its repository, so _repo
    /// and _commonUOW.ClientCollectionRepo both reach collection rows.
    /// </summary>
    public ClientCollectionBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor, ILogCustom logger,
        IStringLocalizerCustom localizer, IGeneralResponseMessageService iRepositoryMessage, IClockService iClockService,
        IImageManager imageManager, IClientCollectionPaymentDistributor paymentDistributor, IRolePermission iRolePermission,
        IWebHostEnvironment iWebHostEnvironment, IWhatsAppManager whatsAppManager, IOrderNotificationManager orderNotificationManager)


        : base(commonUOW.ClientCollectionRepo, mapper, accessor, logger, localizer, iRepositoryMessage, iClockService)
    {
        _commonUOW = commonUOW;
        _imageManager = imageManager;
        _paymentDistributor = paymentDistributor;
        _iRolePermission = iRolePermission;
        _iWebHostEnvironment = iWebHostEnvironment;
        _whatsAppManager = whatsAppManager;
        _orderNotificationManager = orderNotificationManager;
    }

    public override GeneralResponse RegisterNoAsync(ClientCollectionEditDto TRegister)
    {
        try
        {
            // Zero and negative amounts are rejected before anything is mapped, stored or written
            // to disk.
            if (TRegister.Cost <= 0)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["CostLargeZero"]);
            }

            var entity = _mapper.Map<ClientCollection>(TRegister);
            var agent = _commonUOW.AgentRepo.GetById(a => a.AgentCode == TRegister.ClientId);

            LogRowRegister(ref entity);
            if (TRegister != null && TRegister.Image is not null)
            {
                var tempPath = _imageManager.CreateImage(TRegister.Image, ImageType.ClientCollection);
                entity.Path = tempPath;
            }

            // The serial must be set before the save because the notification below reads
            // entity.Serial.Value.
            GetSerial(entity);
            _repo.Add(entity);

            // Update client balance
            agent.Credit = agent.Credit + entity.Cost;
            // With OpenBalance 100, Dept 40 and Credit 10, a collection of 50 raises Credit to 60
            // and TotalBalance to 100 - 40 + 60 = 120.
            agent.TotalBalance = agent.OpenBalance - agent.Dept + agent.Credit;
            _commonUOW.AgentRepo.Update(agent);

            // One save commits both the new collection and the agent balance change; distribution
            // and notification run only after it.
            _commonUOW.SaveAll();

            // Fire-and-forget payment distribution
            _paymentDistributor.DistributeAmountAsync(entity);

            // Client notification runs inline since the unit of work is scoped to the request
            try
            {
                // Wait blocks the request until the message send finishes. Any exception from it
                // is caught here and logged, so a failed send still returns success.
                Task.Run(() => _orderNotificationManager.SendClientCollectionMessage(entity.Serial!.Value)).Wait();
            }
            catch (Exception ex)
            {
                _logger.GlobalError($"WhatsApp sending failed for client collection (OrderId: {entity.Serial}): {ex.Message}", 500);
            }

            return _iGeneralResponseMessageService.SuccessMessage();
        }
        catch (Exception e)
        {
            // Any other exception, including from mapping, the image write or the save, comes back
            // as an error response instead of propagating.
            return _iGeneralResponseMessageService.ErrorMessage(e.Message);
        }
    }

    public override async Task<GeneralResponse> Edit(int id, ClientCollectionEditDto entityEdit)
    {
        if (entityEdit.Cost <= 0)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["CostLargeZero"]);
        }

        var entity = await _repo.GetByIdAsync(id);
        // The stored path is read before the map step so that the file removed below is the one
        // the entity had when loaded.
        var imagePath = entity?.Path;
        if (entity == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
        }

        // The old cost and client are captured before mapping, because Map writes the edit into
        // this same tracked entity and overwrites them.
        var oldCost = entity.Cost;
        var oldClientId = entity.ClientId;
        var tempEntity = _mapper.Map(entityEdit, entity);

        if (entityEdit != null && entityEdit.Image is not null)
        {
            _imageManager.RemoveFile(imagePath);
            var tempPath = _imageManager.CreateImage(entityEdit.Image, ImageType.ClientCollection);
            entity.Path = tempPath;
        }


        LogRowEdit(ref tempEntity);
        _repo.Update(tempEntity);

        // Editing moves the old amount out of the old client's balance and the new amount into the
        // new client's.
        var newClientId = tempEntity.ClientId;
        var oldAgent = _commonUOW.AgentRepo.GetById(a => a.AgentCode == oldClientId);
        // When the client is unchanged, both variables hold one object. For example, an edit from
        // 50 to 80 with Credit 60 gives 60 - 50 + 80 = 90.
        var newAgent = oldClientId == newClientId ? oldAgent : _commonUOW.AgentRepo.GetById(a => a.AgentCode == newClientId);
        oldAgent.Credit = oldAgent.Credit - oldCost;
        oldAgent.TotalBalance = oldAgent.OpenBalance - oldAgent.Dept + oldAgent.Credit;
        newAgent.Credit = newAgent.Credit + tempEntity.Cost;
        newAgent.TotalBalance = newAgent.OpenBalance - newAgent.Dept + newAgent.Credit;
        _commonUOW.AgentRepo.Update(oldAgent);
        // The same agent is updated only once when the client did not change.
        if (!ReferenceEquals(oldAgent, newAgent))
        {
            _commonUOW.AgentRepo.Update(newAgent);
        }

        await _repo.SaveAllAsync(false);
        return _iGeneralResponseMessageService.SuccessMessage();
    }

    public override async Task<GeneralResponse> DeleteSoftById(int id)
    {
        var entity = await _repo.GetByIdAsync(id);
        if (entity == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
        }

        // Credit is reversed only on the first delete, so deleting an already deleted row again
        // does not subtract its cost twice.
        if (!entity.IsDeleted)
        {
            var clientId = entity.ClientId;
            var agent = _commonUOW.AgentRepo.GetById(a => a.AgentCode == clientId);
            agent.Credit = agent.Credit - entity.Cost;
            agent.TotalBalance = agent.OpenBalance - agent.Dept + agent.Credit;
            _commonUOW.AgentRepo.Update(agent);
        }

        entity.IsDeleted = true;

        LogRowEdit(ref entity);
        _repo.Update(entity);

        await _repo.SaveAllAsync(false);
        return _iGeneralResponseMessageService.SuccessMessage();
    }

    public override void Filter(ref IQueryable<ClientCollection> entities, ClientCollectionParam param)
    {
        // The predicate starts as true and is narrowed by an AND for each parameter that is
        // supplied, so empty parameters add no condition.
        var x = PredicateBuilder.New<ClientCollection>(true);
        x.And(task => !task.IsDeleted);
        if (param.ClientId.HasValue)
        {
            x = x.And(request => request.ClientId == param.ClientId.Value);
        }

        if (param.RegionId.HasValue)
        {
            x = x.And(request => request.Client.CityCodeNavigation.RegionId == param.RegionId.Value);
        }

        if (param.CityId.HasValue)
        {
            x = x.And(request => request.Client.CityCode == param.CityId.Value);
        }

        if (param.SalesPersonId.HasValue)
        {
            x = x.And(request => request.Creator.EmployeeCode == param.SalesPersonId.Value);
        }

        if (param.PaymentTypeId.HasValue)
        {
            x = x.And(request => request.PaymentTypeId == param.PaymentTypeId.Value);
        }
        if (!string.IsNullOrEmpty(param.Name))
        {
            // The name search is trimmed and matched as a substring of the client's agent name.
            x = x.And(request => request.Client.AgentName.Contains(param.Name.Trim()));
        }

        if (!string.IsNullOrEmpty(param.DepositNumber))
        {
            x = x.And(request => request.DepositNumber.Contains(param.DepositNumber));
        }

        if (!string.IsNullOrEmpty(param.ChequeNumber))
        {
            x = x.And(request => request.ChequeNumber.Contains(param.ChequeNumber));
        }

        if (!string.IsNullOrEmpty(param.BankName))
        {
            x = x.And(request => request.BankName.Contains(param.BankName));
        }

        // A date range is applied only when both ends are given, and it is inclusive on both
        // sides; a lone DateFrom or DateTo adds no condition.
        if (param.DateFrom.HasValue)
        {
            if (param.DateTo.HasValue)
            {
                x = x.And(request =>
                    request.CreationTime >= param.DateFrom.Value && request.CreationTime <= param.DateTo.Value);
            }
        }

        // Users holding the viewByCreate role see only the collections they created themselves.
        if (_iRolePermission.CheckRoleFound("clientCollection.viewByCreate"))
            x = x.And(request =>
                request.CreatorId == _iCurrentUser.Id);


        entities = entities.Where(x);
    }

    public async Task<byte[]> Print(int id)
    {
        // Returns at most one non-deleted row. Its fields are projected under the names the
        // report's DsReport dataset reads, with the cost also spelled out in words.
        var dataset = await _repo.GetAll(a => !a.IsDeleted && a.Id == id, a => a.Client, c => c.Creator)
            .Select(a => new
            {
                a.Id, ClientName = a.Client.AgentName, a.Cost, CostWord = a.Cost.ArabicNumberWord(),
                a.PaymentType.PaymentTypeName, Date = a.CreationTime, Serial = a.Serial, Notes = a.Notes,
                PrintDate = _iClockService.UtcNow.Date, CreatorName = a.Creator.Name
            }).ToListAsync();

        var reportName = "CollectionReport.rdl";

        var reportParams = new List<ReportParameter>();
        // No report parameters are passed, so Report skips SetParameters.
        return Report(reportName, dataset, reportParams);
    }

    private byte[] Report(string reportName, object dataset, List<ReportParameter> reportParams = null,
        string type = "PDF")
    {
        var localreport = new LocalReport();


        // The report definition is read from the reports folder under the web root, so the named
        // RDL file must exist there or opening the stream throws.
        using (var fileStream = new FileStream(Path.Combine(_iWebHostEnvironment.WebRootPath, "reports", reportName),
                   FileMode.Open))
        {
            localreport.LoadReportDefinition(fileStream);

            // The data source name DsReport must match the dataset name used inside the RDL file.
            localreport.DataSources.Add(new ReportDataSource("DsReport", dataset));
            if (reportParams is not null && reportParams.Any())
            {
                localreport.SetParameters(reportParams);
            }
        }

        // Renders to the format given by type, which is PDF unless a caller passes another one.
        return localreport.Render(type);
    }

    private void GetSerial(ClientCollection entity)
    {
        // The serial prefix is the two-digit year taken from the local clock.
        var year = DateTime.Now.Year % 100;
        var yearString = year.ToString();
        // The last serial is taken from the row with the highest Id, including soft-deleted rows,
        // not from the highest serial value.
        var lastSerial = _commonUOW.ClientCollectionRepo.GetAll().OrderByDescending(a => a.Id)
            .Select(a => a.Serial).FirstOrDefault();

        // With no earlier serial, numbering starts at the year prefix followed by 1.
        if (lastSerial == null || lastSerial == 0)
        {
            entity.Serial = int.Parse(yearString + "1");
            return;
        }

        var lastSerialString = lastSerial.ToString();
        // The year prefix is always two characters while the year is 10 or later. The newest
        // serial is taken from the newest row, so a long serial from an older year does not
        // outrank a new year's short one.
        if (lastSerialString.Substring(0, 2) == yearString)
        {
            // With prefix 30 and last serial 3041, the suffix 41 becomes 42, giving 3042.
            var serial = int.Parse(lastSerialString.Substring(2));
            serial += 1;
            entity.Serial = int.Parse(yearString + serial.ToString());
        }
        else
        {
            // A last serial from another year restarts numbering, so prefix 30 gives 301.
            entity.Serial = int.Parse(yearString + "1");
        }
    }

    public override void Sort(ref IQueryable<ClientCollection> entities, ClientCollectionParam paginationParam)
    {
        // Dynamic ordering needs both a member name and a sort direction; otherwise rows are
        // ordered by Serial, newest first.
        if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
        { 
            var parameter = Expression.Parameter(typeof(ClientCollection), "x");
    
            // FilterType must name a property or field of ClientCollection; any other name throws
            // ArgumentException here.
            var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
            
            var lambda = Expression.Lambda(property, parameter);


            // Only the exact value asc sorts ascending; every other SortType sorts descending.
            string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
            
            // Choosing the two-parameter overload excludes the OrderBy overloads that take a
            // comparer. The key type comes from the chosen property.
            var method = typeof(Queryable).GetMethods()
                .Where(m => m.Name == methodOrder)
                .Single(m => m.GetParameters().Length == 2)
                .MakeGenericMethod(typeof(ClientCollection), property.Type);

            entities = (IQueryable<ClientCollection>)method.Invoke(null, new object[] { entities, lambda })!;
        } 
        else
        {
            entities = (entities.OrderByDescending(a => a.Serial));
        }
        
    }
}
