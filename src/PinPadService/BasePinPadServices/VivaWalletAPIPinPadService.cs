/*
 * Runs a card payment through an HTTP payment API. It gets a bearer token with Basic credentials,
 * posts a sale request built by the command generator, then polls the sale's session until it
 * leaves the processing state. If the poll budget runs out, it asks the API to delete the session.
 * The constructor fixes the command generator to one built from the selected settings' terminal ID
 * and country, and precomputes the Basic credential. Each request is a communicator Write followed
 * by a Read, so every Read returns the reply to the Write just before it.
 */
using Common.Enums;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.BaseCommandsGenerators;
using PinPadService.Enums;
using PinPadService.Enums.VivaWallet;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;
using PinPadService.Models.VivaWallet;
using static PinPadService.Models.VivaWallet.VWRequestModel;
using static PinPadService.Models.VivaWallet.VWResponseModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace PinPadService.BasePinPadServices
{
    class VivaWalletAPIPinPadService : BasePinPadService
    {
        /// <summary>
        /// Base64 of the UTF-8 bytes of ClientID + ":" + ClientSecret; for example, ID "a" and
        /// secret "b" encode the text "a:b". It is set once and used only for the token request.
        /// </summary>
        private string BasicAutorizatiom;
        public VivaWalletAPIPinPadService(BasePinPadSettings pinPadSettings, ICommunicator pinPadCommunicator, Action<string, string[]> warningVisualizer) : base(pinPadSettings, new VivaWalletAPIPinPadCommandsGenerator(pinPadSettings.selectedSettings.TerminalID, pinPadSettings.selectedSettings.SupportedCountriesEnum), pinPadCommunicator, warningVisualizer)
        {
            this.BasicAutorizatiom = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(pinPadSettings.selectedSettings.ClientID + ":" + pinPadSettings.selectedSettings.ClientSecret));
        }

        /// <summary>
        /// The token call gets a form-encoded content type and Basic auth, while the three session
        /// calls get JSON and Bearer auth with payLoad as the access token. Any other command gets
        /// null.
        /// </summary>
        private Dictionary<HttpRequestHeader, string> Headers(VWalletAPIPinPadCommandEnum commandEnum, string payLoad = "")
        {
            switch (commandEnum)
            {
                case VWalletAPIPinPadCommandEnum.BearerToken:
                    return new Dictionary<HttpRequestHeader, string>()
                    {
                        { HttpRequestHeader.ContentType, "application/x-www-form-urlencoded" },
                        { HttpRequestHeader.Authorization, "Basic " + BasicAutorizatiom }
                    };
                case VWalletAPIPinPadCommandEnum.InitiateSalesRequest:
                case VWalletAPIPinPadCommandEnum.RetrieveSessionById:
                case VWalletAPIPinPadCommandEnum.AbortSession:
                    return new Dictionary<HttpRequestHeader, string>()
                    {
                        { HttpRequestHeader.ContentType, "application/json" },
                        { HttpRequestHeader.Authorization, "Bearer "+ payLoad }
                    };
                default: return null;
            }
        }

        public override IBaseTransaction MakePayment(decimal amount)
        {
            
            // Only the first command in the array returned by the generator is sent.
            byte[] command = commandGenerator.GenericPinPadCommand(VWalletAPIPinPadCommandEnum.BearerToken, string.Empty)[0];
            
            pinPadCommunicator.Write(Headers(VWalletAPIPinPadCommandEnum.BearerToken),Common.Enums.RequestMethodEnum.POST, EnumExtension.GetEnumDescription(VWalletAPIPinPadCommandEnum.BearerToken), command);

            byte[] data = pinPadCommunicator.Read();

            Token token = JsonSerializer.Deserialize<Token>(data);

            command = commandGenerator.GenericPinPadCommand(VWalletAPIPinPadCommandEnum.InitiateSalesRequest, amount)[0];
            // The outgoing sale body is parsed back into a Sale so that its sessionId can address
            // the later polls and the delete.
            Sale sale = JsonSerializer.Deserialize<Sale>(command);

            pinPadCommunicator.Write(Headers(VWalletAPIPinPadCommandEnum.InitiateSalesRequest, token.access_token), Common.Enums.RequestMethodEnum.POST, EnumExtension.GetEnumDescription(VWalletAPIPinPadCommandEnum.InitiateSalesRequest), command);
            data = pinPadCommunicator.Read();
            

            // Polling happens only when the sale POST returns an empty body; any non-empty reply
            // skips to the generic "Error" exception at the end.
            if (data.Length == 0)
            {
                // The loop makes up to 30 polls, with a 900 ms pause after each one that is still
                // processing, so the pauses alone add up to 27 seconds before the abort.
                int timeOut = 30;
                while (timeOut > 0)
                {
                    timeOut--;
                    Debug.Write($"Timeout: {timeOut}\r\n");
                    pinPadCommunicator.Write(Headers(VWalletAPIPinPadCommandEnum.RetrieveSessionById, token.access_token), Common.Enums.RequestMethodEnum.GET, EnumExtension.GetEnumDescription(VWalletAPIPinPadCommandEnum.RetrieveSessionById) + sale.sessionId);
                    data = pinPadCommunicator.Read();
                    RetriveSessionDeteail sessionDeteail = JsonSerializer.Deserialize<RetriveSessionDeteail>(data);
                    // Any detail other than this exact text counts as a finished session, and the
                    // same bytes are parsed again as a RetriveSession.
                    if (sessionDeteail.detail == "The session is being processed")
                    {
                        // A new event that is never signalled serves only as a 900 ms blocking
                        // pause.
                        using (EventWaitHandle wait = new ManualResetEvent(false))
                        {
                            wait.WaitOne(TimeSpan.FromMilliseconds(900));
                        }
                    } else
                    {
                        RetriveSession session = JsonSerializer.Deserialize<RetriveSession>(data);
                        
                        if (!session.success)
                            throw new PinPadTransactionError(CommunicationResult.Error, new string[] { session.message});

                        return VivaWalletApiResponce.CreateInstance<VivaWalletApiTransactionResponce>(session);
                    }
                }
                

                // All polls ran out, so the session is deleted on the API, the reply is read and
                // discarded, and a timeout error is thrown.
                pinPadCommunicator.Write(Headers(VWalletAPIPinPadCommandEnum.AbortSession, token.access_token), Common.Enums.RequestMethodEnum.DELETE, EnumExtension.GetEnumDescription(VWalletAPIPinPadCommandEnum.AbortSession) + sale.sessionId + "?cashRegisterId=PrinterService");

                data = pinPadCommunicator.Read();
                throw new PinPadTransactionError(CommunicationResult.Error, new string[] { "Time Out Transaction" });
            }

            throw new PinPadTransactionError(CommunicationResult.Error, new string[] { "Error" });
        }

        public override bool HasPrinter => true;
    }
}
