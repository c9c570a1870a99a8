/*
 * Builds a printable store report for one offer order. It reads that order's detail lines,
 * flattens each line together with its master, client, location, salesperson, store, item and unit
 * into one row, and passes the rows to the shared Report helper as a PDF request.
 */
using Cyvato.Soldaro.Application.Dtos.Sales;
using Cyvato.Soldaro.Core.Dtos;
using Cyvato.Soldaro.Application.IBusiness.Sales;
using Cyvato.Soldaro.Core.Entities.Lookup;
using Cyvato.Soldaro.Core.Entities;
using Cyvato.Soldaro.Infrastructure.Services.Common;
using AutoMapper;
using Hangfire;
using Microsoft.EntityFrameworkCore;
using Microsoft.Reporting.NETCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mime;
using System.Threading.Tasks;
using Cyvato.Soldaro.Core.Entities.Sales;
using Cyvato.Soldaro.Core.IBusiness.Common;
namespace Cyvato.Soldaro.Application.Business.Sales
{
    public partial class OfferOrderBL : EntitiesBusinessCommon<OfferOrderMaster, OfferOrderDto, EditOfferOrderDto, OfferOrderParam>, IOfferOrderBL
    {
        public async Task<byte[]> PrintStoreReport(int id)
        {
            // Rows are filtered on the master id, so an unknown id yields an empty list rather
            // than an error. The list task is awaited only when Report is called below. For a
            // detail with Id 15, Id becomes "SC15" and Text becomes the uppercased region name
            // followed by "/OUT/15".
            var query =  _commonUOW.OfferOrderDetailRepo.GetAll(a => a.OfferOrderMaster.Id == id, a => a.OfferOrderMaster, d => d.OfferOrderMaster.ClientLocation, d => d.OfferOrderMaster.Client, d => d.OfferOrderMaster.Client.ClientGroup, d => d.OfferOrderMaster.Client.CityCodeNavigation, d => d.OfferOrderMaster.SalsePerson, d => d.OfferOrderMaster.Store)
                .Select(a => new
                {
                    DeliveryDate = a.OfferOrderMaster.CreationTime,
                    ClientName =a.OfferOrderMaster.Client.AgentName,
                    OdooId=a.OfferOrderMaster.Client.OdooId,
                    ClientLocation=a.OfferOrderMaster.ClientLocation.Name,
                    SalsePerson=a.OfferOrderMaster.SalsePerson.EmployeeName,
                    Region= a.OfferOrderMaster.Client.CityCodeNavigation.Region.NameAr,
                    Text= a.OfferOrderMaster.Client.CityCodeNavigation.Region.NameAr.ToUpper()+"/OUT/"+a.Id,
                    ClientGroup=a.OfferOrderMaster.Client.ClientGroup.NameAr,
                    a.OfferOrderMaster.TotalQuantity,                    
                    a.ApprovedQuantity,
                    a.ClientQuantity,
                    StoreName=a.OfferOrderMaster.Store.NameAr,
                    ItemName=a.Item.ServiceName,
                    UnitName=a.Unit.NameAr,
                    Id="SC"+a.Id,
                    SKU="VZ"+a.Item.SKU



                }).ToListAsync();


            // The name of the RDL layout file that receives the rows.
            string reportName = "PrintStoreReport.rdl";
            // The report gets no parameters; every value comes from the projected rows.
            List<ReportParameter> reportParameters = new List<ReportParameter>();
            // The row list is awaited here, and the bytes from Report are returned unchanged.
            var result = Report(reportName, await query, reportParameters, "PDF");
            return result;
        }

    }
}
