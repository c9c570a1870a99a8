/*
 * Reads and writes invoices for service orders, and pushes a finished invoice to an external
 * system through the out-system manager. Read methods build an EF Core query from a repository and
 * narrow it with a Filter overload. A Sort overload then orders it through an OrderBy call built
 * by reflection, and the result is projected and paged. SaveInvoiceAsync finishes an order: it
 * updates the order and its service lines, rebuilds the invoice with its service lines and
 * attachments, and commits everything with one SaveAllAsync on the shared unit of work. Only after
 * that, and only when the general setting allows it, is the invoice sent out. New record codes are
 * the stored maximum plus one, counted on in memory within a call.
 */
using Application.IBusiness.Common;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Cyvato.Soldaro.Application.Dtos.Invoice;
using Cyvato.Soldaro.Application.IBusiness;
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Entities.Invoice;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Integration.Dto.OutSystem;
using Cyvato.Soldaro.Integration.Interfaces;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Cyvato.Soldaro.Application.Business.Invoice
{
    public class InvoiceBL : IInvoiceBL
    {
        /// <summary>
        /// Every repository comes from this one unit of work, so changes staged by the private
        /// helpers stay pending until a caller runs SaveAllAsync.
        /// </summary>
        private readonly ICommonUOW _unitOfWork;
        private readonly IMapper _mapper;
        private readonly IImageManager _image;
        private readonly IGeneralResponseMessageService _responseMessageService;
        private readonly IStringLocalizerCustom _localizer;
        private readonly ICurrentUser _currentUser;
        private readonly IClockService _clockService;
        private readonly ILogCustom _logger;
        private readonly IWhatsAppService _whatsApp;
        private readonly IOutSystemManager _iOutSystemManager;

        public InvoiceBL(ICommonUOW unitOfWork,
            IMapper mapper,
            IImageManager image,
            IGeneralResponseMessageService responseMessageService,
            IStringLocalizerCustom localizer,
            ICurrentUser currentUser,
            IClockService clockService,
            IWhatsAppService whatsApp,
            ILogCustom logger,
            IOutSystemManager iOutSystemManager) 
        {
            _unitOfWork = unitOfWork;
            _mapper = mapper;
            _image = image;
            _responseMessageService = responseMessageService;
            _localizer = localizer;
            _currentUser = currentUser;
            _clockService = clockService;
            _logger = logger;
            _whatsApp = whatsApp;
            _iOutSystemManager = iOutSystemManager;
        }

        #region Get
        /// <summary>
        /// Returns non-cancelled invoices with their payment type name. Filter and Sort run before
        /// the projection, so they work on TbInvoice members rather than InvoiceAllDto members. The
        /// projection is paged by PageNumber and PageSize.
        /// </summary>
        public async Task<GeneralResponsePagination> Get(InvoiceMainParam paginationParam)
        {
            var entities = _unitOfWork.InvoiceRepo.GetAll(e => e.IsCancel == false,
                p => p.PaymentTypeCodeNavigation);
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);

            var pagedList = await PagedList<InvoiceAllDto>.CreateAsync(entities.Select(a => new InvoiceAllDto
            {
                InvoiceCode = a.InvoiceCode,
                OrderCode = a.OrderCode,
                Total = a.Total,
                Tax = a.Tax,
                Net = a.Net,
                CreatedDate = a.CreatedDate,               
                Discount = a.Discount,
                DiscountAdd = a.DiscountAdd,                 
                Notes = a.Notes,     
                PaymentTypeCode = a.PaymentTypeCode,
                PaymentTypeName = a.PaymentTypeCodeNavigation.PaymentTypeName
            }), paginationParam.PageNumber, paginationParam.PageSize);
            return _responseMessageService.SuccessMessagePagination(pagedList, pagedList.TotalItems, "DataFound");
        }

        /// <summary>
        /// Lists order service lines flagged IsTeamAdded, the flag UpdateOrderServices sets when
        /// the current employee has a team row. A missing quantity is shown as 1, and a missing
        /// employee or team as an empty name with code 0.
        /// </summary>
        public async Task<GeneralResponsePagination> GetTeamServices(TeamServicesParam param)
        {
            var query = _unitOfWork.OrderServiceRepo
                .GetAll(
                    i => i.IsTeamAdded == true,
                    s => s.ServiceCodeNavigation,
                    t => t.AddedByTeam,
                    e => e.AddedByEmployee
                );

            // Filter runs before Sort so the reflection-built ordering wraps the narrowed query;
            // FilterType names the TbOrderService member to sort by.
            Filter(ref query, param);
            Sort(ref query, param);

            var pagedList = await PagedList<TeamServiceDto>.CreateAsync(
                query.Select(s => new TeamServiceDto
                {
                    OrderServiceCode = s.OrderServiceCode,
                    OrderCode = s.OrderCode,
                    ServiceName = s.ServiceCodeNavigation.ServiceName,
                    Price = s.Price,
                    Quantity = s.Quantity ?? 1,
                    AddedDate = s.AddedDate,
                    AddedByEmployee = s.AddedByEmployee != null ? s.AddedByEmployee.EmployeeName : "",
                    AddedByEmployeeCode = s.AddedByEmployeeId ?? 0,
                    TeamName = s.AddedByTeam != null ? s.AddedByTeam.TeamName : "",
                    TeamCode = s.AddedByTeamId ?? 0
                }),
                param.PageNumber,
                param.PageSize
            );

            return _responseMessageService.SuccessMessagePagination(pagedList, pagedList.TotalItems, "DataFound");
        }

        /// <summary>
        /// Finds finished orders whose count of invoice service rows differs from their count of
        /// order service rows. For example, an order with three service lines but two invoice
        /// service lines is listed with counts 2 and 3. The CreatedDate bounds of the parameter are
        /// applied to VisitDate and are inclusive, and rows come in ascending VisitDate order.
        /// </summary>
        public virtual async Task<GeneralResponsePagination> GetCheckInvoice(InvoiceCheckParam paginationParam)
        {
            var entities = _unitOfWork.OrderRepo.GetAll(a => a.IsFinish,
                i => i.TbInvoices,
                s=>s.TbInvoiceServices,
                o=>o.TbOrderServices);

            if (paginationParam.CreatedDateFrom.HasValue)
            {
                entities = entities
                    .Where(order=>order.VisitDate >= paginationParam.CreatedDateFrom.Value);
            }

            if (paginationParam.CreatedDateTo.HasValue)
            {
                entities = entities
                    .Where(order => order.VisitDate <= paginationParam.CreatedDateTo.Value);
            }


            // The rows are anonymous types, so the page is typed as object.
            var pagedList = await PagedList<object>.CreateAsync(entities.Where(a => a.TbInvoiceServices.Count() != a.TbOrderServices.Count)
                .OrderBy(a=>a.VisitDate)
                .Select(a => new
                {
                    CreationTime = a.VisitDate,
                    a.OrderCode,
                    InvoiceServiceCount = a.TbInvoiceServices.Count(),
                    OrderServiceCount= a.TbOrderServices.Count()
                }), paginationParam.PageNumber, paginationParam.PageSize);
            return _responseMessageService.SuccessMessagePagination(pagedList, pagedList.TotalItems, "DataFound");
        }

        /// <summary>
        /// Lists payments whose order is not cancelled, with payment type and agent details. After
        /// Filter and Sort, the projection is ordered by CreatedDate descending, and that last
        /// OrderByDescending is the primary ordering of the page.
        /// </summary>
        public async Task<GeneralResponsePagination> GetOrderPayments(OrderPaymentParam paginationParam)
        {
            var entities = _unitOfWork.OrderPaymentRepo.GetAll(e => !e.OrderCodeNavigation.IsCancel,
                p => p.OrderCodeNavigation,
                p => p.OrderCodeNavigation.AgentCodeNavigation,
                p => p.PaymentTypeCodeNavigation
                );
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);

            var pagedList = await PagedList<OrderPaymentDto>.CreateAsync(entities.Select(a => new OrderPaymentDto
            {
                OrderPaymentCode = a.OrderPaymentCode,
                OrderCode = a.OrderCode,
                PaymentTypeCode = a.PaymentTypeCode,
                PaymentTypeName = a.PaymentTypeCodeNavigation.PaymentTypeName,
                Value = a.Value,
                AttachReceiptPath = a.AttachRecietPath,
                FileName = a.FileName,
                CreatedDate = a.CreatedDate,
                CreatedBy = a.CreatedBy,
                AgentCode = a.OrderCodeNavigation.AgentCode,
                AgentMobile = a.OrderCodeNavigation.AgentCodeNavigation.Mobile,
                AgentName = a.OrderCodeNavigation.AgentCodeNavigation.AgentName
            }).OrderByDescending(c=>c.CreatedDate), paginationParam.PageNumber, paginationParam.PageSize);
            return _responseMessageService.SuccessMessagePagination(pagedList, pagedList.TotalItems, "DataFound");
        }
        #endregion

        /// <summary>
        /// Finishes an order and builds its invoice in one unit of work. UpdateOrder stamps the
        /// order as finished and syncs its service lines. A first-time order then gets a freshly
        /// built invoice, while a reopened order only loses its reviews. Nothing is written until
        /// SaveAllAsync. An unknown OrderCode yields invalidInput, and zero affected rows or any
        /// exception yields invalidOperation.
        /// </summary>
        public async Task<GeneralResponse> SaveInvoiceAsync(InvoiceEditDto invoiceDto)
        {
            try
            {
                // Collects what the external send needs: the synced order services, plus, for an
                // order that is not reopened, the invoice and its service lines from
                // CreateNewInvoice.
                var invoiceTemp = new InvoiceExternalDto();
                // Read before the order is touched; 0 means the user has no active team, and
                // UpdateOrder then keeps the order's current team.
                var teamCode = await GetTeamCodeForUserAsync();

                // Get Order detail with all necessary navigation properties
                var order = await GetOrderWithDetailsAsync(invoiceDto.OrderCode);
                if (order == null)
                {
                    return _responseMessageService.ErrorMessage(_localizer["invalidInput"]);
                }

                // Update order details
                var ordersServices= UpdateOrder(_mapper.Map(invoiceDto.Order, order), teamCode, invoiceDto);
                // invoiceDto.Order was mapped onto the tracked order with Map(source,
                // destination), which fills and returns that same entity, so UpdateOrder changes
                // the row that SaveAllAsync writes.
                invoiceTemp.orderServices = ordersServices;
                // A reopened order keeps its stored invoice as is in this method; only its reviews
                // are removed, and invoiceTemp carries no invoice.
                if (!order.IsReopen)
                {
                    invoiceTemp=await CreateNewInvoice(invoiceDto, order, invoiceTemp);
                }
                else
                {
                    await HandleReopenedOrder(order.OrderCode);
                }

                // Save all changes
                if (await _unitOfWork.SaveAllAsync() == 0)
                {
                    // Zero written rows counts as failure. The external send below therefore only
                    // runs once the order, invoice and service rows are stored, which SendInvoice
                    // relies on when it reloads the invoice by InvoiceCode.
                    return _responseMessageService.ErrorMessage(_localizer["invalidOperation"]);
                }
                // The first general-setting row decides whether the invoice is sent on, and with
                // no row the default false skips it. The send passes isFirst true, so its outcome
                // never turns this save into an error.
                var sendInvoice = await _unitOfWork.GeneralSettingRepo.GetAll().Select(a => a.SendInvoiceOdoo)
                    .FirstOrDefaultAsync();
                if (sendInvoice)
                {
                    await SendInvoice(invoiceTemp, true);
                }

                return _responseMessageService.SuccessMessage(null);
            }
            catch (Exception)
            {
                // Failures in lookups, mapping, image saving or the save end as the same
                // invalidOperation message; rows already committed by SaveAllAsync stay committed.
                return _responseMessageService.ErrorMessage(_localizer["invalidOperation"]);
            }
        }

        /// <summary>
        /// Fills the external IDs the outgoing invoice needs: the ApiId of the order's city, left
        /// at its default when the city has none, and the ApiIds of every team on the order that
        /// has one. It reads invoice.invoice.OrderCode, so invoice.invoice must be set before the
        /// call.
        /// </summary>
        private async Task GetInfo(InvoiceExternalDto invoice)
        {
            var cityAPi = await _unitOfWork.OrderRepo.GetAll(a => a.OrderCode == invoice.invoice.OrderCode,
                    s => s.CityCodeNavigation)
                .Select(a => a.CityCodeNavigation.ApiId)
                .FirstOrDefaultAsync();
            if (cityAPi.HasValue)
            {
                invoice.CityApi = cityAPi.Value;
            }

            invoice.EmployeeApi = await _unitOfWork.OrderTeamRepo.GetAll(a =>
                    a.OrderCode == invoice.invoice.OrderCode && a.TeamCodeNavigation.ApiId != null,
                    s => s.TeamCodeNavigation
                ).Select(a => a.TeamCodeNavigation.ApiId.Value)
                .ToListAsync();
            // An order with no team ApiId gets the one-element list [33] instead of an empty list.
            invoice.EmployeeApi=invoice.EmployeeApi.Count > 0 ? invoice.EmployeeApi : [33];
        }

        /// <summary>
        /// Sends one invoice outward and records the external reference. With isFirst true, as on
        /// the save path, both a failed result and an exception return success, with the result
        /// message or with null. With false, the result's IsSuccess decides the outcome, and an
        /// exception returns the error message "fail".
        /// </summary>
        private async Task<GeneralResponse> SendInvoice(InvoiceExternalDto invoice, bool isFirst = true)
        {
            try
            {
                await GetInfo(invoice);
                // Call External API
                var result = await _iOutSystemManager.CreateServiceInvoice(invoice);

                // Update external IDs if the API reports an update
                if (result.IsUpdate)
                {
                    // When the external side reports an update, the stored invoice is reloaded by
                    // code. It is stamped with its own InvoiceCode as ApiId, the returned Code as
                    // ExternalId and the send time, then saved in a second SaveAllAsync apart from
                    // the order save.
                    var invoiceUpdate = await _unitOfWork.InvoiceRepo.GetAll(a => a.InvoiceCode == invoice.invoice.InvoiceCode)
                        .FirstOrDefaultAsync();
                    invoiceUpdate!.ApiId = invoice.invoice.InvoiceCode;
                    invoiceUpdate.ExternalId = result.Code;
                    invoiceUpdate.SendDate = _clockService.Now;
                    _unitOfWork.InvoiceRepo.Update(invoiceUpdate);
                    await _unitOfWork.SaveAllAsync();
                }

                // The non-short-circuit | evaluates both sides. For example, IsSuccess false with
                // isFirst true still gives a SuccessMessage carrying the result message.
                return (result.IsSuccess | isFirst) ? _responseMessageService.SuccessMessage(result.Message) : _responseMessageService.ErrorMessage(result.Message);
            }
            catch (Exception)
            {
                return isFirst ? _responseMessageService.SuccessMessage(null) : _responseMessageService.ErrorMessage("fail");
            }
        }

        /// <summary>
        /// Loads the order with its agent, service lines and teams so UpdateOrderServices can match
        /// and remove lines on the tracked collection; SaveInvoiceAsync treats a null result as an
        /// unknown order.
        /// </summary>
        private async Task<TbOrder> GetOrderWithDetailsAsync(int orderCode)
        {
            return await _unitOfWork.OrderRepo.GetByIdAsync(c => c.OrderCode == orderCode,
                a => a.AgentCodeNavigation,
                s=>s.TbOrderServices,
                t=>t.TbOrderTeams);
        }

        /// <summary>
        /// Rebuilds the order's invoice: the stored invoice found by OrderCode is deleted, the
        /// invoice service lines are replaced, and amounts come from the DTO's service lines. All
        /// changes are only staged, and the caller's SaveAllAsync writes them. The passed
        /// InvoiceExternalDto receives the services and the new invoice and is returned.
        /// </summary>
        private async Task<InvoiceExternalDto> CreateNewInvoice(
            InvoiceEditDto invoiceDto,
            TbOrder order,InvoiceExternalDto InvoiceExternalDto)
        {
            // Remove existing invoice if any
            var existingInvoice = _unitOfWork.InvoiceRepo.GetById(o => o.OrderCode == order.OrderCode);
            if (existingInvoice != null)
            {
                _unitOfWork.InvoiceRepo.Delete(existingInvoice);
            }

            // Add invoice services
            var services = await AddInvoiceServices(invoiceDto.InvoiceService, invoiceDto.OrderCode);
            InvoiceExternalDto.services = services;

            // Calculate discount
            var discount = invoiceDto.DiscountAdd ?? 0;
            var total = Math.Round(invoiceDto.InvoiceService.Sum(s => s.Price * s.Quantity), 2);
            decimal discountTotal = 0;
            var baseAmount = total;

            if (invoiceDto.DiscountType == Core.Entities.Order.DiscountType.Precentage)
            {
                discountTotal = Math.Round(total * (discount * 0.01m), 2);
            }
            else
            {
                discountTotal = discount;
            }

            var totalAfterDiscount = baseAmount - discountTotal;
            // The rate here is the constant 0.15 applied after the discount, while the Total
            // stored on the invoice stays the pre-discount amount, 200 in the example.
            var tax = Math.Round(totalAfterDiscount * 0.15m, 2);
            var net = Math.Round(totalAfterDiscount + tax, 2);

            // Create invoice
            var invoice = CreateInvoice(invoiceDto, total, discountTotal, tax, net);

            // Add attachments
            AddInvoiceAttachments(invoiceDto.InvoiceAttachImages, invoice);
            // send Invoice 
            InvoiceExternalDto.invoice = invoice;
            // The attachment rows already hang on the invoice's collection and carry the
            // InvoiceCode set in CreateInvoice, so adding the invoice stages them with it.
            _unitOfWork.InvoiceRepo.Add(invoice);
            return InvoiceExternalDto;
        }

        /// <summary>
        /// Maps the DTO to a new invoice, then sets code, amounts, audit fields and notes. The code
        /// is the stored maximum plus one, or 1 for an empty table. Max reads the database, so an
        /// invoice deleted earlier in this unsaved unit of work still counts. _currentUser.Id must
        /// have a value, because .Value is read.
        /// </summary>
        private TbInvoice CreateInvoice(InvoiceEditDto invoiceDto, decimal total, decimal discount, decimal tax, decimal net)
        {
            var invoice = _mapper.Map<TbInvoice>(invoiceDto);
            invoice.InvoiceCode = (_unitOfWork.InvoiceRepo.Max(a => (int?)a.InvoiceCode) ?? 0) + 1;
            invoice.Total = total;
            invoice.Tax = tax;
            invoice.Net = net;
            invoice.AttachImagePath = string.Empty;
            invoice.Notes = invoiceDto.Notes;
            invoice.CreatedBy = _currentUser.Id!.Value;
            invoice.CreatedDate = _clockService.Now;
            return invoice;
        }

        /// <summary>
        /// Stores each image through the image manager and links the returned path to the invoice
        /// by its code. The new list replaces the invoice's attachment collection, so an empty
        /// input leaves it empty; a null input makes the foreach throw.
        /// </summary>
        private void AddInvoiceAttachments(IEnumerable<InvoiceAttachImageDto> attachImages, TbInvoice invoice)
        {
            var attachmentList = new List<TbInvoiceAttachImage>();
            foreach (var attachImage in attachImages)
            {
                var filePath = _image.CreateImage(attachImage.AttachImage, ImageType.Invoice);
                attachmentList.Add(new TbInvoiceAttachImage
                {
                    InvoiceCode = invoice.InvoiceCode,
                    AttachImagePath = filePath
                });
            }
            invoice.TbInvoiceAttachImages = attachmentList;
        }

        /// <summary>
        /// Used for reopened orders instead of rebuilding the invoice: every review row of the
        /// order is staged for deletion and written by the caller's save.
        /// </summary>
        private async Task HandleReopenedOrder(int orderCode)
        {
            var existingReviews = await _unitOfWork.OrderReviewRepo
                .GetAllAsync(r => r.OrderCode == orderCode);
            _unitOfWork.OrderReviewRepo.DeleteRange(existingReviews);
        }

        /// <summary>
        /// Builds one DTO per order service line, each repeating the order-level totals; stored
        /// line prices are unit price times quantity, so sumPrice is the subtotal. Example: lines
        /// stored as 150 (quantity 3) and 50 (quantity 1), a fixed discount of 20, a Tax setting of
        /// 15 and 100 paid. That gives tax 30, Net 210, RemainValue 110, and a Price of 50 shown
        /// for the first line.
        /// </summary>
        public GeneralResponse GetOrderServiceAndPaymentAsync(int orderCode)
        {
            // Casting to decimal? lets Sum yield null rather than fail when the order has no
            // payments, and ?? 0 turns that into zero paid.
            var paid = _unitOfWork.OrderPaymentRepo.GetAll(op => op.OrderCode == orderCode)
                .Sum(op => (decimal?)op.Value) ?? 0;
            var orderDiscount = _unitOfWork.OrderRepo.GetAll(o => o.OrderCode == orderCode)
               .Select(o => new
               {
                   o.DiscountAmount,
                   o.DiscountType,
                   o.Notes
               })
               .FirstOrDefault();
            var orderServices = _unitOfWork.OrderServiceRepo.GetAll(os => os.OrderCode == orderCode,
                s => s.ServiceCodeNavigation);

            var serviceAndPaymentDtos = _mapper.Map<List<ServiceAndPaymentDto>>(orderServices);

            foreach (var item in serviceAndPaymentDtos)
            {
                var sumPrice = serviceAndPaymentDtos.Sum(s => s.Price);
                var discount = orderDiscount?.DiscountAmount ?? 0;
                var discountValue = orderDiscount?.DiscountType == DiscountType.Precentage
                    ? Math.Round(sumPrice * (discount * 0.01m), 2)
                    : discount;
                // Tax is the first general setting's Tax taken as a percentage of the subtotal
                // before the discount, whereas CreateNewInvoice taxes the discounted amount at a
                // fixed 15 percent.
                var tax = sumPrice * (_unitOfWork.GeneralSettingRepo.First().Tax / 100);
                var totals = sumPrice - discountValue + tax;
                var remindTotal = totals - paid;
                item.Tax = tax;
                item.Total = sumPrice;
                item.Net = totals;
                item.Quantity = item.Quantity;
                // Reverses the quantity multiplication applied when the line was stored and rounds
                // to a whole number, so 150 with quantity 3 shows 50.
                item.Price = Math.Round(item.Price / item.Quantity);
                item.PaidValue = paid;
                item.RemainValue = remindTotal;
                item.DiscountAdd = discount;
                // True only when a discount type is stored and it is neither 0 nor Cost.
                item.IsPrecentage = orderDiscount != null && orderDiscount.DiscountType != 0 && orderDiscount.DiscountType != DiscountType.Cost;
                item.Notes = orderDiscount.Notes;
                item.FixedTax = 15;
            }

            return _responseMessageService.SuccessMessage(serviceAndPaymentDtos);
        }

        /// <summary>
        /// Reads the invoice view rows of the non-cancelled invoice and folds them into one object.
        /// Header fields come from the first row, the Services list has one entry per row, and the
        /// attach image paths are queried separately. With no matching rows, the response carries
        /// null data.
        /// </summary>
        public async Task<GeneralResponse> GetInvoiceByInvoiceCodeAsync(int invoiceCode)
        {
            var invoices =await _unitOfWork.VwInvoiceRepo.GetAllAsync(c => c.InvoiceCode == invoiceCode && !c.IsCancel);
            
            // Grouping runs in memory on the rows already loaded; the image query runs once,
            // inside the projection of the single group.
            var invoiceInfo = invoices.GroupBy(a => a.InvoiceCode)
                .Select(a => new
                {
                    InvoiceCode = a.FirstOrDefault()!.InvoiceCode,
                    OrderCode=a.FirstOrDefault()!.OrderCode,
                    Total = a.FirstOrDefault()!.Total,
                    Tax = a.FirstOrDefault()!.Tax,
                    Net = a.FirstOrDefault()!.Net,
                    CreatedDate = a.FirstOrDefault()!.CreatedDate,
                    AgentName = a.FirstOrDefault()!.AgentName,
                    Mobile = a.FirstOrDefault()!.Mobile,
                    Email = a.FirstOrDefault()!.Email,
                    PaymentTypeName = a.FirstOrDefault()!.PaymentTypeName,
                    CityName = a.FirstOrDefault()!.CityName,
                    Discount = a.FirstOrDefault()!.Discount,
                    DiscountAdd = a.FirstOrDefault()!.DiscountAdd,
                    Services = a.Select(c => new { Name = c.ServiceName, Price = c.Price }).ToList(),
                    Image = _unitOfWork.TbInvoiceAttachImageRepo
                        .GetAll(ai => ai.InvoiceCode == invoiceCode)
                        .Select(ai => new { ai.AttachImagePath })
                        .ToList(),
                })
                .FirstOrDefault();

            return _responseMessageService.SuccessMessage(invoiceInfo);
        }

        /// <summary>
        /// Folds the rows the same way as GetInvoiceByInvoiceCodeAsync, but keyed by order, without
        /// images, and with DiscountType read from the order row. All non-cancelled view rows of
        /// the order fall into one group, so the header fields come from whichever row comes first.
        /// </summary>
        public async Task<GeneralResponse> GetInvoiceAsync(int orderCode)
        {
            var invoices =await _unitOfWork.VwInvoiceRepo.GetAllAsync(c => c.OrderCode == orderCode && !c.IsCancel);
            var order = await _unitOfWork.OrderRepo.GetByIdAsync(c => c.OrderCode == orderCode);
            var invoiceInfo = invoices.GroupBy(a => a.OrderCode)
                .Select(a => new
                {
                    InvoiceCode = a.FirstOrDefault()!.InvoiceCode,
                    Total = a.FirstOrDefault()!.Total,
                    Tax = a.FirstOrDefault()!.Tax,
                    Net = a.FirstOrDefault()!.Net,
                    CreatedDate = a.FirstOrDefault()!.CreatedDate,
                    AgentName = a.FirstOrDefault()!.AgentName,
                    Mobile = a.FirstOrDefault()!.Mobile,
                    Email = a.FirstOrDefault()!.Email,
                    PaymentTypeName = a.FirstOrDefault()!.PaymentTypeName,
                    CityName = a.FirstOrDefault()!.CityName,
                    Discount = a.FirstOrDefault()!.Discount,
                    DiscountType = order.DiscountType,
                    DiscountAdd = a.FirstOrDefault()!.DiscountAdd,
                    Services = a.Select(c => new { Name = c.ServiceName, Price = c.Price }).ToList(),
                })
                .FirstOrDefault();

            return _responseMessageService.SuccessMessage(invoiceInfo);
        }

        /// <summary>
        /// Resolves the current user's employee and returns the team code of that employee's active
        /// team membership. It returns 0 when the user, the employee link or an active membership
        /// is missing.
        /// </summary>
        private async Task<int> GetTeamCodeForUserAsync()
        {
            var user = await _unitOfWork.UserRepo.GetByIdAsync(u => u.Id == _currentUser.Id,
                u => u.EmployeeCodeNavigation);

            if (user?.EmployeeCodeNavigation != null)
            {
                var employeeTeam = await _unitOfWork.TeamEmployeeRepo.GetByIdAsync(t =>
                    t.EmployeeCode == user.EmployeeCodeNavigation.EmployeeCode && t.IsActive);

                return employeeTeam?.TeamCode ?? 0;
            }
            return 0;
        }

        /// <summary>
        /// Marks the order finished and not cancelled, records who finished it and when, sets
        /// TeamStatus to requestFinished, and copies the invoice discount onto the order before
        /// syncing its service lines. A teamCode of 0 keeps the order's current TeamCode.
        /// </summary>
        private List<TbOrderService> UpdateOrder(TbOrder order, int teamCode, InvoiceEditDto invoiceEditDto)
        {
            order.IsFinish = true;
            order.IsCancel = false;
            order.TeamCode = teamCode != 0 ? teamCode : order.TeamCode;
            order.FinishBy = _currentUser.Id;
            order.TeamStatus = TeamStatus.requestFinished;
            order.FinishDate = _clockService.Now;
            order.UpdatedBy = _currentUser.Id;
            order.UpdatedDate = _clockService.Now;
            order.DiscountAmount = invoiceEditDto.DiscountAdd;
            order.DiscountType = invoiceEditDto.DiscountType;
            order.UpdatedDate = _clockService.Now;

            // Update order services
            return UpdateOrderServices(order, invoiceEditDto.InvoiceService);
        }

        /// <summary>
        /// Makes the order's service lines match the incoming list, keyed by ServiceCode. Matching
        /// lines get the new quantity and price, unknown codes become new lines, and lines whose
        /// code is absent are deleted. It returns the kept and new lines. A null list returns an
        /// empty list and changes nothing, and any exception returns what was collected so far
        /// without rethrowing.
        /// </summary>
        private List<TbOrderService> UpdateOrderServices(TbOrder existingOrder, List<InvoiceServiceDto> services)
        {
            List<TbOrderService> orderServices= new List<TbOrderService>();
            try
            {
                var (addedByTeam, addedByEmployee) = GetCurrentEmployeeTeamInfo();

                if (services == null)
                {
                    return orderServices;
                }

                // Remove services that are not in the new set
                var servicesToRemove = existingOrder.TbOrderServices
                    .Where(a => !services.Select(c => c.ServiceCode).Contains(a.ServiceCode));

                // The removal set above is a deferred query evaluated only after the loop, and
                // lines added in the loop carry input codes, so they never match it. New codes
                // start at the stored maximum plus one and count up in memory, because lines added
                // in this call are not yet in the database.
                var orderServiceCode = (_unitOfWork.OrderServiceRepo
                    .Max(a => (int?)a.OrderServiceCode) ?? 0) + 1;

                // Update or add new services
                foreach (var serviceDto in services)
                {
                    // Lines added earlier in this loop are in the collection too. A ServiceCode
                    // repeated in the input therefore updates the line made by its first
                    // occurrence, and that line appears twice in the returned list.
                    var existingService = existingOrder.TbOrderServices
                        .FirstOrDefault(s => s.ServiceCode == serviceDto.ServiceCode);
                    // Null or empty notes become an empty string on the DTO itself; only new lines
                    // take these notes.
                    if (string.IsNullOrEmpty(serviceDto.Notes))
                    {
                        serviceDto.Notes = string.Empty;
                    }

                    if (existingService == null)
                    {
                        // Add new service
                        var newService = new TbOrderService
                        {
                            OrderServiceCode = orderServiceCode,
                            ServiceCode = serviceDto.ServiceCode,
                            OrderCode = existingOrder.OrderCode,
                            Quantity = serviceDto.Quantity,
                            Price = serviceDto.Price * serviceDto.Quantity,
                            Notes = serviceDto.Notes,
                            IsTeamAdded = addedByTeam != null
                        };

                        // Team fields are filled only when the current employee has a team row;
                        // the employee code is then present as well, since both come from that
                        // row.
                        if (addedByTeam != null)
                        {
                            newService.AddedByTeamId = addedByTeam;
                            newService.AddedByEmployeeId = addedByEmployee!.Value;
                            newService.AddedDate = _clockService.Now;
                        }
                        orderServices.Add(newService);
                        existingOrder.TbOrderServices.Add(newService);
                        orderServiceCode++;
                    }
                    else
                    {
                        // Update existing service
                        existingService.Quantity = serviceDto.Quantity;
                        // Price is stored per line as unit price times quantity, so 40 × 3 is
                        // stored as 120; GetOrderServiceAndPaymentAsync divides it back.
                        existingService.Price = serviceDto.Price* serviceDto.Quantity;
                        orderServices.Add(existingService);
                    }
                }

                // Remove old services
                if (servicesToRemove.Any())
                {
                    // Deletion is staged on the repository, apart from the additions made through
                    // the order's collection, and the caller's save writes both.
                    _unitOfWork.OrderServiceRepo.DeleteRange(servicesToRemove);
                }

                return orderServices;
            }
            catch (Exception)
            {
                return orderServices;
            }

            
        }

        /// <summary>
        /// Looks up the current employee's team membership row and returns its team and employee
        /// codes, or two nulls when there is no such row; the nulls mark a new line as not
        /// team-added.
        /// </summary>
        private (int? addedByTeam, int? addedByEmployee) GetCurrentEmployeeTeamInfo()
        {
            var currentEmployeeCode = _currentUser.EmployeeId;
            var teamEmployee = _unitOfWork.TeamEmployeeRepo
                .GetById(te => te.EmployeeCode == currentEmployeeCode);

            return teamEmployee == null
                ? (null, null)
                : ((int?, int?))(teamEmployee.TeamCode, teamEmployee.EmployeeCode);
        }

        /// <summary>
        /// Replaces the order's invoice service lines. Stored rows for the order are staged for
        /// deletion, then each DTO is mapped and added with a new code, the order code, a line
        /// price of unit price times quantity and empty notes. The returned list is what the
        /// external send receives as services.
        /// </summary>
        private async Task<List<TbInvoiceService>> AddInvoiceServices(List<InvoiceServiceDto> services, int orderCode)
        {
            var invoiceServices = _unitOfWork.InvoiceServiceRepo
                .GetAll(o => o.OrderCode == orderCode);
            if (invoiceServices != null)
            {
                _unitOfWork.InvoiceServiceRepo.DeleteRange(invoiceServices);
            }

            // Codes start at the stored maximum plus one and count up locally, because rows added
            // in this loop are not yet stored and Max would not see them.
            var invoiceServiceCode = (await _unitOfWork.InvoiceServiceRepo
                .MaxAsync(c => (int?)c.InvoiceServiceCode) ?? 0) + 1;

            List<TbInvoiceService> invoices= new List<TbInvoiceService>();

            foreach (var service in services)
            {
                var invoiceService = _mapper.Map<TbInvoiceService>(service);
                invoiceService.InvoiceServiceCode = invoiceServiceCode;
                invoiceService.OrderCode = orderCode;
                invoiceService.Price = service.Price * service.Quantity;
                invoiceService.Notes = "";
                //add to deleverd Api
                invoices.Add(invoiceService);
                _unitOfWork.InvoiceServiceRepo.Add(invoiceService);
                invoiceServiceCode++;
            }

            return invoices;
        }

        #region Helpers
        /// <summary>
        /// Joins the set criteria with AND into one predicate that starts as true, so an empty
        /// parameter keeps every row. Codes of 0 count as unset, the payment type name matches by
        /// substring, amounts match exactly, and the date bounds are inclusive.
        /// </summary>
        public void Filter(ref IQueryable<TbInvoice> entities, InvoiceMainParam paginationParam)
        {
            var filter = PredicateBuilder.New<TbInvoice>(true);
            if (paginationParam.PaymentTypeName is not null)
                filter.And(invoice => invoice.PaymentTypeCodeNavigation.PaymentTypeName.Contains(paginationParam.PaymentTypeName));

            if (paginationParam.InvoiceCode is not null && paginationParam.InvoiceCode != 0)
                filter.And(invoice => invoice.InvoiceCode == paginationParam.InvoiceCode);

            if (paginationParam.OrderCode is not null && paginationParam.OrderCode != 0)
                filter.And(invoice => invoice.OrderCode == paginationParam.OrderCode);

            if (paginationParam.PaymentTypeCode is not null && paginationParam.PaymentTypeCode != 0)
                filter.And(invoice => invoice.PaymentTypeCode == paginationParam.PaymentTypeCode);

            if (paginationParam.Total is not null)
                filter.And(invoice => invoice.Total == paginationParam.Total);

            if (paginationParam.Tax is not null)
                filter.And(invoice => invoice.Tax == paginationParam.Tax);

            if (paginationParam.Net is not null)
                filter.And(invoice => invoice.Net == paginationParam.Net);

            if (paginationParam.CreatedDateFrom is not null)
                filter.And(invoice => invoice.CreatedDate >= paginationParam.CreatedDateFrom);

            if (paginationParam.CreatedDateTo is not null)
                filter.And(invoice => invoice.CreatedDate <= paginationParam.CreatedDateTo);
            entities = entities.Where(filter);

        }

        /// <summary>
        /// Builds a predicate the same way for payments. Codes of 0 are unset, and agent mobile,
        /// agent name and payment type name match by substring. The CreatedDate range is inclusive,
        /// and IsCancel is compared with the order's flag.
        /// </summary>
        public void Filter(ref IQueryable<TbOrderPayment> entities, OrderPaymentParam paginationParam)
        {
            var filter = PredicateBuilder.New<TbOrderPayment>(true);

            if (paginationParam.OrderCode is not null && paginationParam.OrderCode != 0)
                filter.And(orderPayment => orderPayment.OrderCode == paginationParam.OrderCode);

            if (paginationParam.AgentCode is not null && paginationParam.AgentCode != 0)
                filter.And(orderPayment => orderPayment.OrderCodeNavigation.AgentCode == paginationParam.AgentCode);

            if (paginationParam.PaymentTypeCode is not null && paginationParam.PaymentTypeCode != 0)
                filter.And(orderPayment => orderPayment.PaymentTypeCode == paginationParam.PaymentTypeCode);

            if (paginationParam.AgentMobile is not null)
                filter.And(orderPayment => orderPayment.OrderCodeNavigation.AgentCodeNavigation.Mobile.Contains(paginationParam.AgentMobile));

            if (paginationParam.AgentName is not null)
                filter.And(orderPayment => orderPayment.OrderCodeNavigation.AgentCodeNavigation.AgentName.Contains(paginationParam.AgentName));

            if (!string.IsNullOrEmpty(paginationParam.PaymentTypeName))
                filter.And(orderPayment => orderPayment.PaymentTypeCodeNavigation.PaymentTypeName.Contains(paginationParam.PaymentTypeName));

            if (paginationParam.StartDate.HasValue)
                filter.And(orderPayment => orderPayment.CreatedDate >= paginationParam.StartDate);

            if (paginationParam.EndDate.HasValue)
                filter.And(orderPayment => orderPayment.CreatedDate <= paginationParam.EndDate);

            if (paginationParam.IsCancel.HasValue)
                filter.And(orderPayment => orderPayment.OrderCodeNavigation.IsCancel == paginationParam.IsCancel);

            entities = entities.Where(filter);
        }

        /// <summary>
        /// Orders the query by the entity member named in FilterType, building the key lambda at
        /// run time. Both FilterType and SortType must be non-empty, or the query stays as is.
        /// SortType "asc" sorts ascending and any other value descending. FilterType must name a
        /// TbInvoice member, or Expression.PropertyOrField throws.
        /// </summary>
        public void Sort(ref IQueryable<TbInvoice> entities, InvoiceMainParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(TbInvoice), "x");
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                LambdaExpression lambda = Expression.Lambda(property, parameter);

                string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                // Picks the two-parameter OrderBy or OrderByDescending overload, taking source and
                // key selector, by name. It is closed over the entity and the member's type,
                // because the key type is only known at run time.
                var method = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder)
                    .Where(m => m.GetParameters().Length == 2)
                    .Single()
                    .MakeGenericMethod(typeof(TbInvoice), property.Type);

                entities = (IQueryable<TbInvoice>)method.Invoke(null, new object[] { entities, lambda });

            }
        }

        /// <summary>
        /// Applies the same reflection-built ordering as the invoice overload, over TbOrderService
        /// members.
        /// </summary>
        public void Sort(ref IQueryable<TbOrderService> entities, TeamServicesParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(TbOrderService), "x");
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                LambdaExpression lambda = Expression.Lambda(property, parameter);

                string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                var method = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder)
                    .Where(m => m.GetParameters().Length == 2)
                    .Single()
                    .MakeGenericMethod(typeof(TbOrderService), property.Type);

                entities = (IQueryable<TbOrderService>)method.Invoke(null, new object[] { entities, lambda });
            }
        }

        /// <summary>
        /// Applies the same reflection-built ordering, over TbOrderPayment members.
        /// </summary>
        public void Sort(ref IQueryable<TbOrderPayment> entities, OrderPaymentParam paginationParam)
        {
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(TbOrderPayment), "x");
                var property = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                LambdaExpression lambda = Expression.Lambda(property, parameter);

                string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                var method = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder)
                    .Where(m => m.GetParameters().Length == 2)
                    .Single()
                    .MakeGenericMethod(typeof(TbOrderPayment), property.Type);

                entities = (IQueryable<TbOrderPayment>)method.Invoke(null, new object[] { entities, lambda });
            }
        }

        /// <summary>
        /// Narrows team-added lines by team, service, employee and an inclusive AddedDate range;
        /// each criterion applies only when it has a value.
        /// </summary>
        private void Filter(ref IQueryable<TbOrderService> query, TeamServicesParam param)
        {
            if (param.TeamCode.HasValue)
                query = query.Where(s => s.AddedByTeamId == param.TeamCode.Value);

            if (param.ServiceCode.HasValue)
                query = query.Where(s => s.ServiceCode == param.ServiceCode.Value);

            if (param.EmployeeCode.HasValue)
                query = query.Where(s => s.AddedByEmployeeId == param.EmployeeCode.Value);

            if (param.StartDate.HasValue)
                query = query.Where(s => s.AddedDate >= param.StartDate.Value);

            if (param.EndDate.HasValue)
                query = query.Where(s => s.AddedDate <= param.EndDate.Value);

        }

        /// <summary>
        /// Resends an order's invoice from stored data: the order's service lines, taken only while
        /// the order is finished, and its first non-cancelled invoice. Invoice services are not
        /// filled here. With first true, failures still return success, as on the save path; pass
        /// false to get the external result or the error "fail".
        /// </summary>
        public async Task<GeneralResponse> SendInvoice(int code,bool first=true)
        {
            var invoiceTemp = new InvoiceExternalDto();
            invoiceTemp.orderServices = await _unitOfWork.OrderServiceRepo
                .GetAll(a => a.OrderCodeNavigation.IsFinish && a.OrderCode == code)
                .ToListAsync();
            invoiceTemp.invoice = await _unitOfWork.InvoiceRepo
                .GetAll(a => a.OrderCode == code && !a.IsCancel)
                .FirstOrDefaultAsync();
            return await SendInvoice(invoiceTemp, first);
        }

        #endregion
    }
}
