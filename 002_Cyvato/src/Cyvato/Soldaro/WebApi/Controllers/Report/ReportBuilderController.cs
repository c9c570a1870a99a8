/*
 * Exposes report endpoints over HTTP GET, each taking the same parameter object bound from the
 * query string. Each action passes that object to the report service method of the same name and
 * returns what it yields as a file response with a PDF content type. The only state is the
 * injected service, shared read-only by every action, so the endpoints need no call order. Any
 * exception from the service passes out of the action unhandled.
 */
using Cyvato.Soldaro.Application.IBusiness.Report;
using Microsoft.AspNetCore.Mvc;

namespace Cyvato.Soldaro.WebApi.Controllers.Report
{

    [Route("api/[controller]")]
    [ApiController]
    public class ReportBuilderController(IReportBuilderBl iReportBuilderBl) : ControllerBase
    {
        /// <summary>
        /// Copies the primary-constructor parameter into a readonly field, so every action uses the
        /// same injected service instance.
        /// </summary>
        private readonly IReportBuilderBl _iReportBuilderBl = iReportBuilderBl;
        /// <summary>
        /// The full route is api/ReportBuilder/GetTargetSalseAndCollectionReport, and the fields of
        /// param are filled from matching query-string keys.
        /// </summary>
        [HttpGet("GetTargetSalseAndCollectionReport")]
        public async Task<IActionResult> GetTargetSalseAndCollectionReport([FromQuery] Application.Dtos.Report.TargetSalseAndCollectionReportParam param)
        {
            var response = await _iReportBuilderBl.GetTargetSalseAndCollectionReport(param);
            // The service result becomes the body of a file response, and the content type header
            // is set to the given string, so clients receive bytes rather than JSON.
            return File(response, "application/Pdf");

        }

        /// <summary>
        /// Reuses the same parameter type as the other reports. Which of its fields this report
        /// reads is up to ComprehensiveSalesReport in the service.
        /// </summary>
        [HttpGet("ComprehensiveSalesReport")]
        public async Task<IActionResult> ComprehensiveSalesReport([FromQuery] Application.Dtos.Report.TargetSalseAndCollectionReportParam param)
        {
            var response = await _iReportBuilderBl.ComprehensiveSalesReport(param);
            return File(response, "application/Pdf");

        }
        /// <summary>
        /// The route segment DebtReport matches the action name exactly. This holds for every
        /// action here, so renaming one changes its URL.
        /// </summary>
        [HttpGet("DebtReport")]
        public async Task<IActionResult> DebtReport([FromQuery] Application.Dtos.Report.TargetSalseAndCollectionReportParam param)
        {
            var response = await _iReportBuilderBl.DebtReport(param);
            return File(response, "application/Pdf");

        }

        /// <summary>
        /// No validation happens here. Whatever the query string holds is passed straight through.
        /// </summary>
        [HttpGet("ActiveAndInactiveCustomersReport")]
        public async Task<IActionResult> ActiveAndInactiveCustomersReport([FromQuery] Application.Dtos.Report.TargetSalseAndCollectionReportParam param)
        {
            var response = await _iReportBuilderBl.ActiveAndInactiveCustomersReport(param);
            return File(response, "application/Pdf");

        }

        [HttpGet("NewCustomersReport")]
        public async Task<IActionResult> NewCustomersReport([FromQuery] Application.Dtos.Report.TargetSalseAndCollectionReportParam param)
        {
            var response = await _iReportBuilderBl.NewCustomersReport(param);
            return File(response, "application/Pdf");

        }

        [HttpGet("CustomersAndItemsCountReport")]
        public async Task<IActionResult> CustomersAndItemsCountReport([FromQuery] Application.Dtos.Report.TargetSalseAndCollectionReportParam param)
        {
            var response = await _iReportBuilderBl.CustomersAndItemsCountReport(param);
            return File(response, "application/Pdf");

        }

        /// <summary>
        /// The action adds nothing to the service output. Formatting and content of the PDF come
        /// from PerformanceReport.
        /// </summary>
        [HttpGet("PerformanceReport")]
        public async Task<IActionResult> PerformanceReport([FromQuery] Application.Dtos.Report.TargetSalseAndCollectionReportParam param)
        {
            var response = await _iReportBuilderBl.PerformanceReport(param);
            return File(response, "application/Pdf");

        }

        [HttpGet("SoldItemsByWarehouseInCartonsReport")]
        public async Task<IActionResult> SoldItemsByWarehouseInCartonsReport([FromQuery] Application.Dtos.Report.TargetSalseAndCollectionReportParam param)
        {
            var response = await _iReportBuilderBl.SoldItemsByWarehouseInCartonsReport(param);
            return File(response, "application/Pdf");

        }

        [HttpGet("MonthlyDeliveriesReport")]
        public async Task<IActionResult> MonthlyDeliveriesReport([FromQuery] Application.Dtos.Report.TargetSalseAndCollectionReportParam param)
        {
            var response = await _iReportBuilderBl.MonthlyDeliveriesReport(param);
            return File(response, "application/Pdf");

        }
        /// <summary>
        /// Same pattern as the other reports: one awaited service call, then the result is wrapped
        /// as a PDF file response.
        /// </summary>
        [HttpGet("DeliveryComplianceReport")]
        public async Task<IActionResult> DeliveryComplianceReport([FromQuery] Application.Dtos.Report.TargetSalseAndCollectionReportParam param)
        {
            var response = await _iReportBuilderBl.DeliveryComplianceReport(param);
            return File(response, "application/Pdf");

        }
    }
}
