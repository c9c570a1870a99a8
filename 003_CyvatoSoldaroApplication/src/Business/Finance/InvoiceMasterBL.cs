/*
 * Serves sales invoices. It lists them with filtering, sorting and paging, reads one invoice with
 * its payments, and records, edits and soft-deletes payments while keeping their sum within the
 * invoice total. Invoices are created when a received sales order is finished. That step copies
 * the order's totals and sets a due date from the client's due days. Depending on the overload it
 * then updates the client balance, or stores attachments, marks the offer order finished and
 * publishes a delivery notification. Uploaded files go through the image manager, and invoice
 * prints are rendered to PDF bytes from an RDL report in the web root.
 */
using AutoMapper;
using Cyvato.Soldaro.Application.Dtos.Finance;
using Cyvato.Soldaro.Application.Dtos.Hr;
using Cyvato.Soldaro.Application.IBusiness.Finance;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro;
using Cyvato.Soldaro.Application.Mediator.Commands;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.Finance;
using Cyvato.Soldaro.Core.Entities.Hr;
using Cyvato.Soldaro.Core.Entities.Identity.Enumsl;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using Cyvato.Soldaro.Infrastructure.Services.Permission;
using LinqKit;
using MediatR;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Reporting.NETCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Threading.Tasks;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Stores;
using Cyvato.Soldaro.Core.Entities.Lookup;

namespace Cyvato.Soldaro.Application.Business.Finance;
/// <summary>
/// Builds on the shared entity base class for InvoiceMaster and overrides Get, Sort, Filter and
/// DeleteSoftById. Get calls Filter and then Sort, so both shape one query before paging.
/// </summary>
public class InvoiceMasterBL : EntitiesBusinessCommon<InvoiceMaster, InvoiceMasterGetDto, EditInvoiceMasterDto, InvoiceMasterParam>, IInvoiceMasterBL
{
    /// <summary>
    /// Unit of work for the other repositories this class touches (payments, attachments, agents,
    /// orders, sales requests) and for saving changes across them in one call.
    /// </summary>
    private readonly ICommonUOW _commonUOW;
    /// <summary>
    /// Writes uploaded files and returns the path stored on payment and attachment rows; also
    /// deletes files by that path.
    /// </summary>
    private readonly IImageManager _image;
    private readonly IInvoiceManager _invoiceManager;
    /// <summary>
    /// Consulted in Filter to restrict the list to the current employee's orders.
    /// </summary>
    private readonly IRolePermission _iRolePermission;
    /// <summary>
    /// Supplies WebRootPath, under whose reports folder the RDL definitions are read.
    /// </summary>
    private readonly IWebHostEnvironment _iWebHostEnvironment;
    /// <summary>
    /// Publishes the delivery confirmation after an order is finished with attachments.
    /// </summary>
    private readonly IMediator _mediator;

    /// <summary>
    /// The invoice repository goes to the base class, and the clock, localizer, response service,
    /// current user and logger used below are inherited fields, since none is declared here.
    /// </summary>
    public InvoiceMasterBL(ICommonUOW commonUOW, IMapper mapper, ICurrentUser accessor,
        ILogCustom logger, IStringLocalizerCustom localizer, IGeneralResponseMessageService responseMessageService,
        IClockService clockService, IImageManager image, IInvoiceManager invoiceManager, IRolePermission iRolePermission
        , IWebHostEnvironment iWebHostEnvironment, IMediator mediator)
        : base(
            commonUOW.InvoiceMasterRepo
            , mapper
            , accessor
            , logger
            , localizer
            , responseMessageService
            , clockService
            )
    {
        _commonUOW = commonUOW;
        _image = image;
        _invoiceManager = invoiceManager;
        _iRolePermission = iRolePermission;
        _iWebHostEnvironment = iWebHostEnvironment;
        _mediator = mediator;
    }

    /// <summary>
    /// Starts from non-deleted invoices. Filter narrows the query, Sort orders it, and then the
    /// Select projection and PagedList paging produce one page plus the total count.
    /// </summary>
    public override async Task<GeneralResponsePagination> Get(InvoiceMasterParam queryParam)
    {
        var query = _repo.GetAll(a => !a.IsDeleted
        , c => c.Creator
        , c => c.Client
        , m => m.LastModifier
        , d => d.Client
        , d => d.OfferOrder.SalsePerson
        , d => d.OfferOrder.Store
        ).AsNoTracking();

            Filter(ref query, queryParam);
            Sort(ref query, queryParam);

            // IsDue is true when the due date has passed and the status is 0 or PartiallyPaid. For
            // example, an invoice due yesterday and PartiallyPaid gives true, while any other
            // status gives false even when overdue.
            var modelQuery = query.Select(master => new InvoiceMasterGetDto
            {
                Id = master.Id,
                CreationTime = master.CreationTime.Value,
                ClientName = master.Client.AgentName,
                ClientId = master.Client.AgentCode,
                Total = master.Total,
                Tax = master.Tax,
                Notes = master.Notes,
                SalsePersonName = master.OfferOrder.SalsePerson.EmployeeName,
                Net = master.Net,
                OfferOrderId = master.OfferOrderId , 
                SalesOrderId = master.SalesOrderId,
                IsSync = master.IsSync,
                LastDateSync = master.LastDateSync,
                Status = master.Status,
                DueDate = master.DueDate,
                IsDue = master.DueDate < _iClockService.Now && (master.Status == 0 || master.Status == InvoiceStatus.PartiallyPaid),
                StoreName=master.OfferOrder.Store.NameAr,
                TotalDiscount = master.TotalDiscount

            });
            // PageNumber and PageSize pick the slice; TotalItems carries the full filtered count
            // for the caller's pager.
            var result = await PagedList<InvoiceMasterGetDto>.CreateAsync(modelQuery, queryParam.PageNumber, queryParam.PageSize);

            return _iGeneralResponseMessageService.SuccessMessagePagination(result, result.TotalItems);
    }

    /// <summary>
    /// FilterType names the InvoiceMaster member to sort on and SortType gives the direction;
    /// unless both are set, the newest invoices come first.
    /// </summary>
    public override void Sort(ref IQueryable<InvoiceMaster> entities, InvoiceMasterParam paginationParam)
    {
        if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
        {
            var parameter = Expression.Parameter(typeof(InvoiceMaster), "x");
            // PropertyOrField throws ArgumentException when FilterType names no member of
            // InvoiceMaster, so only real member names can be sent.
            var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
            var sortExpression = Expression.Lambda(property, parameter);

            // Only the exact string "asc" sorts ascending; "ASC", "desc" or anything else sorts
            // descending.
            string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";


            // Queryable.OrderBy and OrderByDescending each also have an overload taking a
            // comparer. The two-parameter filter picks the one taking source and key selector,
            // closed over the member's type, e.g. the nullable DateTime of CreationTime.
            var method = typeof(Queryable).GetMethods().Where(m => m.Name == methodOrder)
                                      .Where(m => m.GetParameters().Length == 2)
                                      .Single().MakeGenericMethod(new[] { typeof(InvoiceMaster), property.Type });

            // Invoking the static generic method through reflection gives an ordered query whose
            // key type is fixed only at run time.
            entities = (IQueryable<InvoiceMaster>)method.Invoke(null, new object[] { entities, sortExpression });
        }
        else
        {
            entities = entities.OrderByDescending(a => a.CreationTime);
        }

    }

    /// <summary>
    /// Loads one invoice by id with creator, modifier, payments with their types and attachments,
    /// and maps it to the detail DTO. Soft-deleted payments are left out of the payment list.
    /// </summary>
    public virtual GeneralResponse GetById(int id)
    {
        var query = _repo.GetAllWithIncludeAsync(a => a.Id == id
    , new string[] { "Creator", "LastModifier", "InvoicePayments.PaymentType", "Attachments" }

        );

        // SingleOrDefault returns null for an unknown id and throws if the id matched more than
        // one row.
        var model = query.Select(a=>new
        {
            InvoiceMaster = a,
            InvoicePayments=a.InvoicePayments.Where(ip=>!ip.IsDeleted).ToList(),
            Attachments= a.Attachments.ToList(),
            PaymentType= a.InvoicePayments.Where(ip => !ip.IsDeleted).Select(ip=>ip.PaymentType).ToList(),
            a.Creator,
            a.LastModifier

        }).SingleOrDefault();

        // An unknown id gives a 400 error rather than an empty success.
        if (model == null)
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["InvoiceNotFound"], 400);

        // A missing creator or modifier becomes an empty name instead of null.
        var result = new InvoiceMasterGetDto
        {
            Id = model.InvoiceMaster.Id,
            CreationTime = model.InvoiceMaster.CreationTime.Value,
            LastModificationTime = model.InvoiceMaster.LastModificationTime,
            Total = model.InvoiceMaster.Total,
            Tax = model.InvoiceMaster.Tax,
            Net = model.InvoiceMaster.Net,
            TotalDiscount = model.InvoiceMaster.TotalDiscount,
            Notes = model.InvoiceMaster.Notes,
            Payments = model.InvoicePayments.Select(ip => new InvoicePaymentDto
            {
                Id = ip.Id,
                Cost = ip.Cost,
                Notes = ip.Notes,
                PaymentTypeName = ip.PaymentType.PaymentTypeName,
                Path=ip.Path,
                PaymentTypeId=ip.PaymentTypeId,
                InvoiceMasterId=ip.InvoiceMasterId
            }).ToList(),
            CreatorName=model.Creator?.Name ?? "",
            LastModificationName=model.LastModifier?.Name ?? ""
        };

        return _iGeneralResponseMessageService.SuccessMessage(result);
    }
    
    /// <summary>
    /// Lists id, name and path of every attachment stored for one invoice.
    /// </summary>
    public async Task<GeneralResponse> GetInvoiceAttachments(int invoiceMasterId)
    {

        var model = await _commonUOW.InvoiceMasterAttachmentRepo.GetAll(a=> a.InvoiceMasterId == invoiceMasterId).Select(a=>new InvoiceAttachmentDto() {
        Id=a.Id,
        Path=a.Path,
        Name=a.Name,
        }).ToListAsync();

        if (model == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["InvoiceNotFound"], 400);
        }

        return _iGeneralResponseMessageService.SuccessMessage(model);
    }

    /// <summary>
    /// Collects attachments of all invoices whose OfferOrderId is the given id, so several invoices
    /// for one offer order are merged into one list.
    /// </summary>
    public async Task<GeneralResponse> GetInvoiceAttachmentsByOrder(int orderId)
    {

        var model = await _commonUOW.InvoiceMasterAttachmentRepo.GetAll(a => a.InvoiceMaster.OfferOrderId == orderId).Select(a => new InvoiceAttachmentDto()
        {
            Id = a.Id,
            Path = a.Path,
            Name = a.Name,
        }).ToListAsync();

        if (model == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["InvoiceNotFound"], 400);
        }

        return _iGeneralResponseMessageService.SuccessMessage(model);
    }

    /// <summary>
    /// Finds the agent by AgentCode and loads city, channel, group, contacts and add status, so the
    /// AutoMapper profile has them to map.
    /// </summary>
    public async Task<GeneralResponse> GetAgentProfileAsync(int id)
    {
        var client = await _commonUOW.AgentRepo.GetByIdAsync(a => a.AgentCode == id,
                        c => c.CityCodeNavigation,
                        c => c.ChannelCodeNavigation,
                        c => c.ClientGroup,
                        c => c.ClientContacts,
                        a => a.AgentAddStatusCodeNavigation);

        if (client == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }
                

        var mapped = _mapper.Map<AgentProfileDto>(client);

        
        return _iGeneralResponseMessageService.SuccessMessage(mapped);
    }

    /// <summary>
    /// Attaches a new payment to an invoice only if the running total stays within the invoice
    /// Total.
    /// </summary>
    public async Task<GeneralResponse> AddPaymentToInvoice(EditInvoicePaymentDto paymentDto)
    {
        var invoice = await _repo.GetByIdAsync(i => i.Id == paymentDto.InvoiceMasterId, include => include.InvoicePayments);
        if (invoice == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["InvoiceNotFound"]);
        }

        // Non-deleted payments plus the new cost must not exceed Total. With Total 1000 and 600
        // already paid, a new 500 gives 1100 and is refused, while 400 gives exactly 1000 and is
        // accepted.
        if (invoice.InvoicePayments.Where(p => !p.IsDeleted).Sum(p => p.Cost) + paymentDto.Cost > invoice.Total)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["TotalPaymentsExceedInvoiceTotal"]);
        }

        var payment = _mapper.Map<InvoicePayment>(paymentDto);

        // A file is optional; when given, its stored path becomes the payment's Path.
        if (paymentDto.File != null)
        {
            payment.Path = _image.CreateImage(paymentDto.File, ImageType.InvoicePayment);
        }

        LogRowRegister(payment);
        // Adding to the tracked invoice's collection lets the save insert the payment under that
        // invoice.
        invoice.InvoicePayments.Add(payment);

        await _repo.SaveAllAsync();
        return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"]);
    }

    /// <summary>
    /// Updates a payment of the given invoice. The payment must be in that invoice's payment
    /// collection, otherwise the request fails with notfound.
    /// </summary>
    public async Task<GeneralResponse> EditPayment(EditInvoicePaymentDto paymentDto)
    {
        var invoice = await _repo.GetByIdAsync(i => i.Id == paymentDto.InvoiceMasterId, include => include.InvoicePayments);
        if (invoice == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["InvoiceNotFound"]);
        }

        var payment = invoice.InvoicePayments.FirstOrDefault(p => p.Id == paymentDto.Id);
        if (payment == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"]);
        }

        // The edited payment's old cost is left out of the sum. With Total 1000, the edited
        // payment at 300 and another at 500, a new cost of 600 gives 500 + 600 = 1100 and is
        // refused.
        if (invoice.InvoicePayments.Where(p => !p.IsDeleted).Sum(p => p.Id == paymentDto.Id ? 0 : p.Cost) + paymentDto.Cost > invoice.Total)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["TotalPaymentsExceedInvoiceTotal"]);
        }

        // AutoMapper copies the DTO onto the tracked entity, so the save writes the changed
        // columns.
        _mapper.Map(paymentDto, payment);

        // A new file replaces Path with the newly stored file's path.
        if (paymentDto.File != null)
        {
            payment.Path = _image.CreateImage(paymentDto.File, ImageType.InvoicePayment);
        }
        LogRowEdit(payment);
        await _repo.SaveAllAsync();
        return _iGeneralResponseMessageService.SuccessMessage(_localizer["successedit"]);
    }

    /// <summary>
    /// Soft-deletes one payment and deletes its stored file. The row stays with IsDeleted set,
    /// which drops it from the payment sums and lists above.
    /// </summary>
    public virtual async Task<GeneralResponse> DeletePaymentSoftById(int id)
    {
        var payment = await _commonUOW.InvoicePaymentRepo.GetByIdAsync(i => i.Id == id);

        if (payment == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["InvoiceNotFound"]);
        }
        payment.IsDeleted = true;
        _image.RemoveFile(payment.Path);
       

        LogRowEdit(payment);
        _commonUOW.InvoicePaymentRepo.Update(payment);
        await _commonUOW.SaveAllAsync();
        return _iGeneralResponseMessageService.SuccessMessage();
    }

    /// <summary>
    /// Soft-deletes the invoice together with every payment loaded with it, stamping each payment
    /// and the invoice as edited before one save.
    /// </summary>
    public override async Task<GeneralResponse> DeleteSoftById(int id)
    {
        var model = await _repo.GetByIdAsync(i => i.Id == id, i=>i.InvoicePayments);

        if (model == null)
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["InvoiceNotFound"]);
        }
        model.IsDeleted = true;
        foreach (var item in model.InvoicePayments)
        {
            item.IsDeleted = true;
            LogRowEdit(item);
        }
        LogRowEdit(ref model);
        _repo.Update(model);
        await _repo.SaveAllAsync();
        return _iGeneralResponseMessageService.SuccessMessage();
    }

    public async Task<GeneralResponse> RemoveAttachmentAsync(string imagePath)
    {
        // Attachment paths arrive URL-encoded, so decoding first lets them match the stored Path
        // exactly, e.g. %20 becomes a space.
        imagePath = WebUtility.UrlDecode(imagePath);
        var model = await _commonUOW.InvoiceMasterAttachmentRepo.GetByIdAsync(a=>a.Path==imagePath);
        if (model != null)
        {        
            // The file is removed first, then the row delete is saved.
            _image.RemoveFile(imagePath);
            _commonUOW.InvoiceMasterAttachmentRepo.Delete(model);
            await _commonUOW.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage();
        }
        else
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
        }


    }

    /// <summary>
    /// Combines the optional criteria into one predicate that starts as true, so with no criteria
    /// set every row passes; a null param leaves the query untouched.
    /// </summary>
    public override void Filter(ref IQueryable<InvoiceMaster> query, InvoiceMasterParam queryParam)
    {

        if (queryParam != null)
        {
            // With LinqKit's ExpressionStarter, And updates the starter itself, which is why its
            // return value is not reassigned below.
            var filter = PredicateBuilder.New<InvoiceMaster>(true);

            if (queryParam.Id != null)
                filter.And(i => i.Id == queryParam.Id.Value);

            if (queryParam.Clientd != null)
                filter.And(i => i.ClientId == queryParam.Clientd.Value);

            if (queryParam.CreationTimeFrom != null)
                filter.And(i => i.CreationTime >= queryParam.CreationTimeFrom.Value);

            if (queryParam.CreationTimeTo != null)
                filter.And(i => i.CreationTime <= queryParam.CreationTimeTo.Value);
            
            if (queryParam.DueDateFrom != null)
                filter.And(i => i.DueDate >= queryParam.DueDateFrom.Value);

            if (queryParam.DueDateTo != null)
                filter.And(i => i.DueDate <= queryParam.DueDateTo.Value);

            if (queryParam.MinTotal != null)
                filter.And(i => i.Total >= queryParam.MinTotal.Value);

            if (queryParam.MaxTotal != null)
                filter.And(i => i.Total <= queryParam.MaxTotal.Value);

            if (queryParam.OfferOrderId != null)
                filter.And(i => i.OfferOrderId == queryParam.OfferOrderId.Value);
            
            if (queryParam.SalesPersonId != null)
                filter.And(i => i.OfferOrder.SalsePersonId == queryParam.SalesPersonId.Value);
            
            if (queryParam.TotalDiscount != null)
                filter.And(i => i.TotalDiscount == queryParam.TotalDiscount.Value);

            // Client name matches any substring of AgentName.
            if (queryParam.ClientName != null)
                filter.And(i => i.Client.AgentName.Contains(queryParam.ClientName));

            // Holders of the salesInvoices.viewByAssign role see only invoices whose offer order
            // names them as sales person. This is applied directly to the query, apart from the
            // predicate.
            if (_iRolePermission.CheckRoleFound("salesInvoices.viewByAssign"))
            {
                query = query.Where(x => x.OfferOrder.SalsePersonId == _iCurrentUser.EmployeeId);
            }

            // Status is compared by its underlying integer value.
            if (queryParam.Status != null)
                filter.And(i => (int)i.Status == (int)queryParam.Status.Value);

            // Clientd and ClientId both compare ClientId; when both are set, both must match.
            if (queryParam.ClientId != null)
                filter.And(i => i.ClientId==queryParam.ClientId.Value);
            // The combined predicate is applied last, on top of any role restriction.
            query = query.Where(filter);
        }
       

    }
    /// <summary>
    /// Stamps a new payment: the creation and last-edit fields get the same IP, time and user.
    /// </summary>
    protected void LogRowRegister(InvoicePayment entity)
    {
        entity.IPDeviceCreaded = entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
        entity.CreationTime = entity.LastModificationTime = _iClockService.Now;
        entity.CreatorId = entity.LastModifierId = _iCurrentUser.Id;
    }


    /// <summary>
    /// Stamps an edited payment's last-edit IP, time and user, leaving the creation fields alone.
    /// </summary>
    protected void LogRowEdit(InvoicePayment entity)
    {
        entity.IPDeviceLastEdit = _iCurrentUser.RemoteIpAddress;
        entity.LastModificationTime = _iClockService.Now;
        entity.LastModifierId = _iCurrentUser.Id;
    }


    /// <summary>
    /// Turns a received sales order into an invoice and books its Total against the client's debt.
    /// The order, client and new invoice are saved together.
    /// </summary>
    public async Task<GeneralResponse> FinishOrder(int orderId)
    {
        var order = await _commonUOW.SalesOrderReceivedMasterRepo.GetAll(a => a.Id == orderId,s=>s.Details, d=>d.OfferOrderMaster
        ,d=>d.OfferOrderMaster.Client).FirstOrDefaultAsync();

        // The null-conditional chain yields null when no order was found, so the day count falls
        // back to 60, as it also does when the client has no InvoiceDayDue.
        int dayDue = order?.OfferOrderMaster.Client.InvoiceDayDue ?? 60;

        // Only one live invoice may exist per sales order; a soft-deleted one does not block
        // creating another.
        if (order == null || await _commonUOW.InvoiceMasterRepo.AnyAsync(a => a.SalesOrderId == order.Id && !a.IsDeleted))
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["invalidInput"]);
        }


        var client =await _commonUOW.AgentRepo.GetByIdAsync(a => a.AgentCode == order.OfferOrderMaster.ClientId);
        
        // Marks the truck status as delivered to the client.
        order.TrunckStatus = TrunckStatus.DeliveryClient;
        order.LastModificationTime = _iClockService.Now;  
        order.LastModifierId = _iCurrentUser.Id;

        // Total is the pre-VAT price, Tax the VAT and Net the net price, all copied from the
        // order; the due date is now plus the due days.
        var invoice = new InvoiceMaster
        {
            SalesOrderId=order.Id,
            OfferOrderId=order.OfferOrderMasterId,
            Tax=order.VAT,
            Total=order.TotalPriceBeforVAT,      
            Net=order.NetPrice,
            TotalDiscount=order.TotalDiscount,
            Notes=order.Notes,
            DueDate= _iClockService.Now.AddDays(dayDue),
            ClientId=order.OfferOrderMaster.ClientId
        };
        // For example, OpenBalance 1000, Dept 200, Credit 100 and an invoice Total of 500 give
        // Dept 700 and TotalBalance 1000 - 700 + 100 = 400.
        client.Dept += invoice.Total;
       
        client.TotalBalance = client.OpenBalance - client.Dept + client.Credit;

        _commonUOW.AgentRepo.Update(client);
        LogRowRegister(ref invoice);
        _commonUOW.InvoiceMasterRepo.Add(invoice);

        await _commonUOW.SaveAllAsync();
        return _iGeneralResponseMessageService.SuccessMessage();
    }


    /// <summary>
    /// Finishes an order like the overload taking an id, but also stores uploaded attachments,
    /// marks the offer order Finished, updates a linked sales request and publishes a delivery
    /// notification. It leaves the client's Dept and TotalBalance unchanged.
    /// </summary>
    public async Task<GeneralResponse> FinishOrder(EditInvoiceAttachmentDto attachment)
    {
        var order = await _commonUOW.SalesOrderReceivedMasterRepo.GetAll(a => a.Id == attachment.OrderId, s => s.Details, d => d.OfferOrderMaster
        , d => d.OfferOrderMaster.Client).FirstOrDefaultAsync();

        if (order == null || await _commonUOW.InvoiceMasterRepo.AnyAsync(a => a.SalesOrderId == order.Id && !a.IsDeleted))
        {
            return _iGeneralResponseMessageService.ErrorMessage(_localizer["invalidInput"]);
        }


        // The same 60-day default applies; by this point the order is known to exist.
        int dayDue = order.OfferOrderMaster.Client.InvoiceDayDue ?? 60;

        var masterOrder = await _commonUOW.OfferOrderMasterRepo.GetByIdAsync(a => a.Id == order.OfferOrderMasterId);

        if (order != null)
        {
            masterOrder.OfferOrderStatus = OfferOrderStatus.Finished;
        }


        order.TrunckStatus = TrunckStatus.DeliveryClient;
        order.LastModificationTime = _iClockService.Now;
        order.LastModifierId = _iCurrentUser.Id;

        // Unlike the other overload, Date cuts the due date to midnight.
        var invoice = new InvoiceMaster
        {
            SalesOrderId = order.Id,
            OfferOrderId = order.OfferOrderMasterId,
            Tax = order.VAT,
            Total = order.TotalPriceBeforVAT,
            Net = order.NetPrice,
            TotalDiscount = order.TotalDiscount,
            Notes = order.Notes,
            DueDate = _iClockService.Now.AddDays(dayDue).Date,
            ClientId = order.OfferOrderMaster.ClientId,
            Attachments=new List<InvoiceMasterAttachment>()
        };

        LogRowRegister(ref invoice);

        if(attachment.Attachmens!=null && attachment.Attachmens.Any())
        {
            foreach (var file in attachment.Attachmens)
            {

                // Null entries in the upload list are skipped.
                if (file == null)
                {
                    continue;
                }
                var url = _image.CreateImage(file, ImageType.Invoice);
                // An attachment row is added only when the file was stored and a path came back.
                if (!string.IsNullOrEmpty(url))
                {
                    // The new invoice has no assigned Id yet; the link comes from adding to
                    // invoice.Attachments, which EF Core resolves on save.
                    invoice.Attachments.Add(
                        new InvoiceMasterAttachment
                        {
                            Path = url,
                            Name = file.FileName,
                            Size = file.Length,
                            InvoiceMasterId = invoice.Id
                        });
                }


            }
        }
        
        _commonUOW.InvoiceMasterRepo.Add(invoice);

        // When the offer order came from a sales request, that request's status is set by casting
        // the offer order status. The cast keeps the numeric value, so both enums must use the
        // same number for Finished.
        if(masterOrder.SalesRequestMasterId!=null)
        {
            var modelSale = await _commonUOW.SalesRequestMasterRepo.GetAll(a => a.Id == masterOrder.SalesRequestMasterId
            ).FirstOrDefaultAsync();
            modelSale.SalesRequestStatus = (SalesRequestStatus)masterOrder.OfferOrderStatus;
            _commonUOW.SalesRequestMasterRepo.Update(modelSale);
        }

        // One save commits the invoice, attachments, order, offer order and sales request changes
        // before the notification is sent.
        await _commonUOW.SaveAllAsync();

        try
        {
            // The notification goes out only after the save. Any failure here, including a current
            // user with no Id, is caught, so the saved invoice stands.
            await _mediator.Publish(new DeliveryConfirmationNotification(attachment.OrderId, _iCurrentUser.Id.Value));
        }
        catch (Exception ex)
        {
            // Just log the error, don't stop the process
            _logger.GlobalError($"WhatsApp sending failed for client collection (OrderId: {attachment.OrderId}): {ex.Message}", 500);
        }


        return _iGeneralResponseMessageService.SuccessMessage();
    }


    /// <summary>
    /// Renders the Invoice.rdl report for one invoice as PDF bytes.
    /// </summary>
    public async Task<byte[]> PrintOrderReceived(int id)
    {
        var invoice = await _commonUOW.InvoiceMasterRepo.GetAll(a => a.Id == id
         , a => a.SalesOrder
         , d => d.SalesOrder.Details
         , d => d.SalesOrder.OfferOrderMaster.Client)
         .FirstOrDefaultAsync();

        // An unknown id prints an empty report, as the other prints do.
        if (invoice == null)
            return Report("Invoice.rdl", new List<object>(), new List<ReportParameter>());

        // Builds one row per received detail line of the invoice's sales order. Invoice header
        // fields repeat on every row, and item, unit, truck and location names come from
        // navigations in the projection.
        var dataset = await _commonUOW.SalesOrderReceivedDetailRepo.GetAll(a => a.SalesOrderReceivedMasterId == invoice.SalesOrderId
        , a => a.SalesOrderReceivedMaster
        , d => d.SalesOrderReceivedMaster.ClientLocation
        , d => d.SalesOrderReceivedMaster.OfferOrderMaster.Client)
        .Select(a => new
        {
            Date = invoice.CreationTime,
            InvoiceId = invoice.Id,
            TotalDiscount = invoice.TotalDiscount,
            Tax = invoice.Tax,
            Net = invoice.Net,
            ClientName = a.SalesOrderReceivedMaster.OfferOrderMaster.Client.AgentName,
            ClientLocation = a.SalesOrderReceivedMaster.ClientLocation.Name,
            OfferOrderMasterId = a.SalesOrderReceivedMaster.OfferOrderMasterId,
            SalesOrderReceivedMasterId = a.SalesOrderReceivedMasterId,
            TotalQuantity = a.SalesOrderReceivedMaster.TotalQuantity,
            ShippingTruckName = a.SalesOrderReceivedMaster.ShippingTruck.Name,
            TruckNumber = a.SalesOrderReceivedMaster.ShippingTruck.TruckNumber,
            ItemName = a.Item.ServiceName,
            UnitName = a.Unit.NameAr,
            a.Price,
            a.Quantity
        }).ToListAsync();

        // No report parameters are passed; everything the report shows comes from the dataset.
        var reportName = "Invoice.rdl";
        var reportParams = new List<ReportParameter>();
        var reportData = Report(reportName, dataset, reportParams);
        return reportData;
    }

    /// <summary>
    /// Loads an RDL definition from the web root's reports folder, binds the data, renders it in
    /// the given format and returns the bytes.
    /// </summary>
    private byte[] Report(string reportName
    , object dataset
    , List<ReportParameter> reportParams = null
    , string type = "PDF")
    {
        LocalReport localReport = new LocalReport();
        // The using declaration keeps the file open until the method returns; FileMode.Open throws
        // if the report file is absent.
        using var fs = new FileStream(Path.Combine(_iWebHostEnvironment.WebRootPath, "reports", reportName), FileMode.Open);
        localReport.LoadReportDefinition(fs);
        // The data source name "DsReport" must match the dataset name declared in the RDL for the
        // report to find its rows.
        localReport.DataSources.Add(new ReportDataSource("DsReport", dataset));
        // With a null parameter list SetParameters is skipped, so the report's own defaults apply.
        if (reportParams != null)
            localReport.SetParameters(reportParams);

        var reportData = localReport.Render(type);
        return reportData;
    }
}
