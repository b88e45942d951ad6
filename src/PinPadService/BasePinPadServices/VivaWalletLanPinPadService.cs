/*
 * Drives a payment terminal over a communicator by exchanging tagged messages. Each operation
 * opens the communicator and first reads a txReady message; where a request follows, that
 * message's seqTxnNum field addresses it. A payment sends one transaction command and returns the
 * parsed sale response. The last-transaction lookup sends a last-receipt request, checks its
 * status code, then reads and returns a further sale response.
 */
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Enums.VivaWallet;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;
using PinPadService.Models.VivaWalletResponce;
using System;
using System.Linq;

namespace PinPadService.BasePinPadServices
{
    class VivaWalletLanPinPadService : BasePinPadService
    {

        public VivaWalletLanPinPadService(BasePinPadSettings pinPadSettings, IPinPadCommandsGenerator commandGenerator, ICommunicator pinPadCommunicator, Action<string, string[]> warningVisualizer) : base(pinPadSettings, commandGenerator, pinPadCommunicator, warningVisualizer)
        { }

        public override IBaseTransaction GetLastTransaction()
        {
            VivaWalletResponce responce;
            pinPadCommunicator.Open();

            responce = VivaWalletResponce.CreateInstance<VivaWalletResponce>(Read(), VWalletPinPadCommandEnum.txReady);

            // First() throws when the ready message carries no seqTxnNum field, which ends the
            // lookup with an exception.
            string seqTxnNum = responce.messageListResponce.Where(w => w.TagField == VWalletFieldResEnum.seqTxnNum).First().Value;
            var command = commandGenerator.GenericPinPadCommand(VWalletPinPadCommandEnum.getLastReceiptRequest, seqTxnNum);

            Write(command[0]);

            VivaWalletTransactionResponce transactionResponce = VivaWalletResponce.CreateInstance<VivaWalletTransactionResponce>(Read(), VWalletPinPadCommandEnum.getLastReceiptResponse);
            // Any status other than _00 ends the call, using that status's description as the
            // error text.
            if (transactionResponce.statusCode != VWalletrespCodeRespEnum._00)
                throw new PinPadTransactionError(PinPadService.Enums.CommunicationResult.Error, new string[] { EnumExtension.GetEnumDescription(transactionResponce.statusCode) });
            
            // A successful receipt reply is followed by a separate sale-response message, and that
            // message is what gets returned.
            return (VivaWalletResponce.CreateInstance<VivaWalletTransactionResponce>(Read(), VWalletPinPadCommandEnum.txSaleResponse));
        }

        public override bool IsPinPadConnection()
        {
            VivaWalletResponce responce;
            pinPadCommunicator.Open();

            // The parsed message is never inspected; reaching the return only means the open, read
            // and parse finished without throwing.
            responce = VivaWalletResponce.CreateInstance<VivaWalletResponce>(Read(), VWalletPinPadCommandEnum.txReady);

            return true;
        }

        public override IBaseTransaction MakePayment(decimal amount)
        {
            VivaWalletResponce responce;
            pinPadCommunicator.Open();

            responce = VivaWalletResponce.CreateInstance<VivaWalletResponce>(Read(), VWalletPinPadCommandEnum.txReady);

            // As in GetLastTransaction, this throws if the ready message has no seqTxnNum field.
            string seqTxnNum = responce.messageListResponce.Where(w => w.TagField == VWalletFieldResEnum.seqTxnNum).First().Value;

            // Only the first of the generated commands is written.
            Write(commandGenerator.DoTransaction(amount, seqTxnNum)[0]);

            return VivaWalletResponce.CreateInstance<VivaWalletTransactionResponce>(Read(), VWalletPinPadCommandEnum.txSaleResponse);
        }

        public override bool HasPrinter => false;
    }
}
