/*
 * Moves a pending contact one step through its call cycle each time it is edited, then saves it.
 * Counter 0 becomes 1: the first caller and time are stored and a WhatsApp message is queued.
 * Counters 1 and 2 become 2 and 3, storing the second and third caller and time. At 3 or any
 * higher value, a lead is created from the contact's details and the record is flagged as an
 * inquiry, with the counter left as it is. An unknown code returns a localized not-found error
 * with status 400.
 */
using Application.IBusiness.Common;
using Cyvato.Soldaro.Application.Dtos.Order;
using Cyvato.Soldaro.Application.IBusiness.Order;
using Cyvato.Soldaro.Application.IUOW;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Entities.BasicData;
using Cyvato.Soldaro.Core.Entities.Order;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Cyvato.Soldaro.Integration.Interfaces;
using Hangfire;
using Integration.Dto.WhatsApp;
using LinqKit;
using Microsoft.EntityFrameworkCore;

namespace Cyvato.Soldaro.Application.Business.Order
{
    public partial class OrderBL : IOrderBL
    {

     

        public async Task<GeneralResponse> EditPendingOrder(int pendingCode)
        {
            // The agent navigation is loaded with the record, but nothing in this method reads it.
            var pending = await _commonUOW.PendingRepo
                .GetByIdAsync(p => p.PendingCode == pendingCode, a => a.AgentCodeNavigation);
            if (pending == null)
            {
                return _responseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }
            // The current counter picks which call slot is filled next. For example, a record at 1
            // gets CallBy2/CallDate2 set and moves to 2.
            switch (pending.CallCounter)
            {
                case 0:
                    {
                        pending.CallCounter = 1;
                        pending.CallBy1 = _currentUser.Id;
                        pending.CallDate1 = _clockService.Now;
                        pending.UpdatedDate = _clockService.Now;
                        // The template body is read synchronously here and captured by value in
                        // the job expression below.
                        var body = _commonUOW.WhatsAppTemplateRepo.GetById(t => t.Type == MessageType.NOVAC).Body;
                        // Hangfire serializes this call and runs it later, outside the request, so
                        // a send failure does not affect the save. The number drops its first
                        // character and gets "966" in front.
                        BackgroundJob.Enqueue(
   () => _whatsApp.SendTextMessage("966" + pending.Mobile.Remove(0, 1), body, WhatsappType.NOVAC)
);
                    }
                    break;
                case 1:
                    {
                        pending.CallCounter = 2;
                        pending.CallBy2 = _currentUser.Id;
                        pending.CallDate2 = _clockService.Now;
                        pending.UpdatedDate = _clockService.Now;
                    }
                    break;
                case 2:
                    {
                        pending.CallCounter = 3;
                        pending.CallBy3 = _currentUser.Id;
                        pending.CallDate3 = _clockService.Now;
                        pending.UpdatedDate = _clockService.Now;
                    }
      
                    break;
                // From the fourth edit onward, the counter is not incremented. Setting IsInquiry
                // removes the record from both pending lists and from both counts.
                default:
                {
                     await  CreateLeadAsync(pending.Name, pending.ChannelSymbol, pending.Mobile, pending.CityCode);
                      pending.IsInquiry = true;


                    }
                    break;
            }
          // One save after the switch persists whichever branch's changes were made.
          await  _commonUOW.PendingRepo.UpdateSave(pending);
            return _responseMessageService.SuccessMessage(_localizer["successedit"]);
        }
    }
}
