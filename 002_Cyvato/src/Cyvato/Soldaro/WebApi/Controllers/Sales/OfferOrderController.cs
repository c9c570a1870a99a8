/*
 * Exposes offer order operations under api/OfferOrder. Each action passes its route or body input
 * straight to the injected IOfferOrderBL and wraps whatever comes back in a 200 OK. No action
 * inspects the returned GeneralResponse, so any success or failure the business layer reports
 * reaches the client in the body, not in the status code. ValidationFilterAttribute runs only
 * before Register and Edit, and authorization policies guard only the count and listing endpoints.
 * The two print actions differ from the rest by returning the service's byte array as a PDF file
 * instead of a JSON response.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.CoreWebApi.ActionFilters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Sales
{


    [Route("api/[controller]")]
    [ApiController]
    public class OfferOrderController : ControllerBase
    {

        /// <summary>
        /// Set once by dependency injection and used by every action; the controller holds no other
        /// state.
        /// </summary>
        private readonly IOfferOrderBL _offerOrderService;


        public OfferOrderController(IOfferOrderBL offerOrderService)
        {
            this._offerOrderService = offerOrderService;
        }
        /// <summary>
        /// ServiceFilter resolves ValidationFilterAttribute from the DI container, so that filter
        /// must be registered there or the request fails before this action runs.
        /// </summary>
        [HttpPost("Register")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Register([FromBody] EditOfferOrderDto dto)
        {
            GeneralResponse offerOrderRegistered = await _offerOrderService.Register(dto);

            return Ok(offerOrderRegistered);
        }

        /// <summary>
        /// Edit is a POST: the id comes from the route and the fields from the body, and both reach
        /// the service unchanged.
        /// </summary>
        [HttpPost("Edit/{id}")]
        [ServiceFilter(typeof(ValidationFilterAttribute))]
        public async Task<IActionResult> Edit(int id, [FromBody] EditOfferOrderDto dto)
        {
            GeneralResponse offerOrder = await _offerOrderService.Edit(id, dto);

            return Ok(offerOrder);
        }

        /// <summary>
        /// Unlike Register and Edit, cancelling runs no validation filter and requires no policy,
        /// so the service receives the body as bound.
        /// </summary>
        [HttpPost("CancelOfferOrder")]
        public async Task<IActionResult> CancelOrderAsync([FromBody] CancelOfferOrderDto dto)
        {
            GeneralResponse canceloffer = await _offerOrderService.CancelOrderAsync(dto);
            return Ok(canceloffer);
        }

        [HttpPut("ChangeStatus")]
        public async Task<IActionResult> ChangeStatusAsync([FromBody] ChangeStatusDto dto)
        {
            GeneralResponse res = await _offerOrderService.ChangeStatus(dto);
            return Ok(res);
        }

        [HttpDelete("SoftDelete/{id}")]

        public async Task<IActionResult> SoftDelete(int id)
        {
            GeneralResponse offerOrderdeleted = await _offerOrderService.DeleteById(id);

            return Ok(offerOrderdeleted);
        }

        [HttpGet("{id}")]

        public async Task<IActionResult> GetById(int id)
        {
            GeneralResponse offerOrder = await _offerOrderService.GetByIdAsync(id);

            return Ok(offerOrder);

        }
        /// <summary>
        /// The service call here is synchronous, so the request thread waits for the history to be
        /// built.
        /// </summary>
        [HttpGet("GetHistoryById/{id}")]
        public IActionResult GetHistoryByOfferOrderId(int id)
        {
            GeneralResponse offerOrder = _offerOrderService.GetHistoryByOfferOrderId(id);

            return Ok(offerOrder);

        }


        /// <summary>
        /// Uses the same policy as GetAll, while the store count below uses the store policy, which
        /// mirrors the pairing of GetAll and GetStore.
        /// </summary>
        [HttpGet("OfferOrderCount")]
        [Authorize(Policy = "salesOrder.view")]
        public async Task<IActionResult> OfferOrderCount()
        {
            GeneralResponse offerOrder = await _offerOrderService.OfferOrderCount();

            return Ok(offerOrder);

        }

        [HttpGet("GetOfferOrderStoreCount")]
        [Authorize(Policy = "salesOrderStore.view")]
        public async Task<IActionResult> GetOfferOrderStoreCount()
        {
            GeneralResponse offerOrder = await _offerOrderService.GetOfferOrderStoreCount();

            return Ok(offerOrder);

        }

        /// <summary>
        /// With no route template, this action answers POST on the controller's base route; the
        /// filter arrives in the body as OfferOrderParam, and paging data returns in
        /// GeneralResponsePagination.
        /// </summary>
        [HttpPost]
        [Authorize(Policy = "salesOrder.view")]
        public async Task<IActionResult> GetAll([FromBody] OfferOrderParam param)
        {
            GeneralResponsePagination offerOrder = await _offerOrderService.Get(param);

            return Ok(offerOrder);
        }
        /// <summary>
        /// Calls the same service Get with the same parameter type as GetAll, so the two listings
        /// differ only in which policy admits the caller.
        /// </summary>
        [HttpPost("GetOrderStore")]
        [Authorize(Policy = "salesOrderStore.view")]
        public async Task<IActionResult> GetStore([FromBody] OfferOrderParam param)
        {
            GeneralResponsePagination offerOrder = await _offerOrderService.Get(param);

            return Ok(offerOrder);
        }

        [HttpGet("Lookups")]

        public IActionResult GetLookups()
        {
            GeneralResponse result = _offerOrderService.OfferOrderLookups();

            return Ok(result);
        }

        /// <summary>
        /// The group ids arrive as a JSON array in the body; the two lookups below take their ids
        /// the same way.
        /// </summary>
        [HttpPost("ClientsByGroup")]

        public IActionResult GetClientsBasedOnGroups([FromBody] List<int> groupIds)
        {
            GeneralResponse offerOrder = _offerOrderService.GetClientsBasedGroup(groupIds);

            return Ok(offerOrder);
        }

        [HttpPost("ClientLocationsByClients")]

        public IActionResult GetClientLocations([FromBody] List<int> clientIds)
        {
            GeneralResponse offerOrder = _offerOrderService.GetClientLocationBasedOnClient(clientIds);

            return Ok(offerOrder);
        }

        [HttpPost("ItemsByItemGroups")]

        public IActionResult GetItemsByItemGroups([FromBody] List<int> itemGroupIds)
        {
            GeneralResponse offerOrder = _offerOrderService.GetItemBasedOnItemGroup(itemGroupIds);

            return Ok(offerOrder);
        }

        /// <summary>
        /// Without [FromBody], [ApiController] still binds this complex parameter from the request
        /// body, as it does for UpdateTruck, GetTrucks and RequestChangeQuantity.
        /// </summary>
        [HttpPut("UpdateQuantity")]

        public async Task<IActionResult> UpdateQuantity(UpdateQuantityDto dto)
        {
            GeneralResponse res = await _offerOrderService.SaveQuantity(dto);

            return Ok(res);
        }

        [HttpPut("UpdateTruck")]
        public async Task<IActionResult> UpdateTruck(UpdateTruckDto dto)
        {
            GeneralResponse res = await _offerOrderService.UpdateTruck(dto);
            return Ok(res);
        }

        [HttpPost("GetTrucks")]
        public async Task<IActionResult> GetTrucks(TruckGetParam param)
        {
            GeneralResponse res = await _offerOrderService.GetTrucks(param);

            return Ok(res);
        }

        [HttpGet("GetAssignSalesOrder")]
        public async Task<IActionResult> GetAssignSalesOrder()
        {
            GeneralResponse res = await _offerOrderService.GetAssignSalesOrder();

            return Ok(res);
        }
        [HttpGet("GetOrderDetail/{id}")]
        public async Task<IActionResult> GetOrderDetail(int id)
        {
            GeneralResponse res = await _offerOrderService.GetOrderDetail(id);

            return Ok(res);
        }
        [HttpPost("RequestChangeQuantity")]
        public async Task<IActionResult> RequestChangeQuantity(RequestChangeQuantityDto dto)
        {
            GeneralResponse res = await _offerOrderService.RequestChangeQuantity(dto);

            return Ok(res);
        }
        /// <summary>
        /// The bytes become the response body with content type "application/Pdf" and no download
        /// file name; PrintStoreReport below does the same.
        /// </summary>
        [HttpGet("PrintSalesOrder/{id}")]
        public async Task<IActionResult> PrintSalesOrder(int id)
        {
            var byteArray = await _offerOrderService.PrintSalesOrder(id);
            return File(byteArray, "application/Pdf");
        }

        [HttpGet("PrintStoreReport/{id}")]
        public async Task<IActionResult> PrintStoreReport(int id)
        {
            var byteArray = await _offerOrderService.PrintStoreReport(id);
            return File(byteArray, "application/Pdf");
        }

    }
}
