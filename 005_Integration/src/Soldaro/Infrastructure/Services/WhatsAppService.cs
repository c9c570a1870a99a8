/*
 * Sends WhatsApp text and file messages through an HTTP gateway configured per sending number.
 * Each send first calls GetWhatsAppConfig, which picks the Sales or Other number from AppSettings
 * by type and loads the stored record for it. The record's link, mobile, password and instance id
 * become query parameters of a GET request, together with the message and recipients. Both methods
 * return a bool and turn every exception, including a missing config, into false.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Entities.Integration;
using Integration.Dto.WhatsApp;
using Cyvato.Soldaro.Integration.Interfaces;
using Microsoft.Extensions.Options;
namespace Soldaro.Infrastructure.Services
{
    public class WhatsAppService : IWhatsAppService
    {
        private readonly IRepositoryApp<WhatsApp> _whatsApprepo;
        private readonly AppSettings _appSettings;

        public WhatsAppService(IRepositoryApp<WhatsApp> whatsApprepo,
            IOptions<AppSettings> appSettings)
        {
            _whatsApprepo = whatsApprepo;
            _appSettings = appSettings.Value;
        }

        /// <summary>
        /// Sends by GET through WebClient; true means the request finished without an exception,
        /// and the gateway's reply body is ignored.
        /// </summary>
        public bool SendTextMessage(string recipient, string message,WhatsappType type)
        {
            try
            {
                var config = GetWhatsAppConfig(type);
                var route = config.Link;
                var instanceid = config.InstanceId;
                var mobile = config.Mobile;
                var password = config.Password;
                var apiUrl = $"{route}?mobile={mobile}&password={password}&instanceid={instanceid}";
                // Only the message is URL-encoded; recipient, and fileUrl in file sends, are
                // inserted as given.
                var encodedMessage = HttpUtility.UrlEncode(message);
                // Construct the full URL
                string url = $"{apiUrl}&message={encodedMessage}&numbers={recipient}&json=1&type=1";
                using (var client = new System.Net.WebClient())
                {
                    // WebClient throws on a non-success HTTP status, so reaching the return means
                    // a 2xx reply.
                    client.DownloadString(url);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the same query as SendTextMessage plus fileurl and type=2, sent with RestSharp;
        /// the gateway's body is written to the console.
        /// </summary>
        public bool SendFileMessage(string recipient, string message,string fileUrl, WhatsappType type)
        {
            try
            {
                var config = GetWhatsAppConfig(type);
                
                var route = config.Link;
                var instanceid = config.InstanceId;
                var mobile = config.Mobile;
                var password = config.Password;
                var apiUrl = $"{route}?mobile={mobile}&password={password}&instanceid={instanceid}";
                var encodedMessage = HttpUtility.UrlEncode(message);
                // Construct the full URL
                string url = $"{apiUrl}&message={encodedMessage}&numbers={recipient}&json=1&fileurl={fileUrl}&type=2";
                try
                {
                    var client = new RestSharp.RestClient(url);
                    var request = new RestSharp.RestRequest(RestSharp.Method.GET);
                    // Execute reports HTTP failures through the response object, so the
                    // response status decides the result.
                    var response = client.Execute(request);
                    Console.WriteLine(response.Content);
                    return response.ResponseStatus == RestSharp.ResponseStatus.Completed
                        && (int)response.StatusCode >= 200 && (int)response.StatusCode < 300;
                }
                catch (System.Net.WebException webEx) // Catch API-specific errors
                {
                    // Logs the error body when the failure carried an HTTP response, then reports
                    // false.
                    if (webEx.Response != null)
                    {
                        using (var reader = new System.IO.StreamReader(webEx.Response.GetResponseStream()))
                        {
                            string errorContent = reader.ReadToEnd();
                            Console.WriteLine("Error Response: " + errorContent);
                        }
                    }
                    Console.WriteLine("Exception: " + webEx.Message);
                    return false;
                }
            }
            catch
            {
                // Also catches the not-found exception thrown by GetWhatsAppConfig.
                return false;
            }
        }

        /// <summary>
        /// Any type other than Other uses the Sales number. The match is a substring test on
        /// Mobile, so a stored number with a prefix or spaces still matches. Trim removes those
        /// spaces before Mobile goes into the URL.
        /// </summary>
        private WhatsAppGetDto GetWhatsAppConfig(WhatsappType type)
        {
            var mobileToSearch = type == WhatsappType.Other ?  _appSettings.WhatsAppNumbers.Other :  _appSettings.WhatsAppNumbers.Sales;
            var whatsapp = _whatsApprepo.GetById(x => x.Mobile.Contains(mobileToSearch)) ;
            if (whatsapp == null)
                throw new Exception("WhatsApp config not found for mobile " + mobileToSearch);
            
            return new WhatsAppGetDto()
            {                
                Link = whatsapp.Link,
                InstanceId = whatsapp.InstanceId,
                Mobile = whatsapp.Mobile.Trim(),
                Password = whatsapp.Password
            };
        }

    }
}
