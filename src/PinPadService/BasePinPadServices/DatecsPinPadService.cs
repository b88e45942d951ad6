/*
 * Drives a card reader over a framed byte protocol and also relays the reader's network traffic to
 * the bank host. Each authorization, payment, void and bank-test method follows the same steps:
 * open the reader, ping it, query its state, and close a hanging transaction if one is reported.
 * It then sends the operation command and hands control to ComputeResponse, which keeps reading
 * reader frames and carries out their socket requests (open, send, close) through
 * boricaCommunicator until a completion event arrives. After that the method fetches and returns
 * the reader's last transaction record. Host replies flow back on a background task started by
 * OpenCommunication. Every write to the reader goes through QueryPinPad, which keeps a copy for
 * Busy resends, and every read goes through ReadResponse, which checks the declared length and an
 * XOR checksum.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Enums;
using Common.Exceptions;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.BaseCommandsGenerators;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;

namespace PinPadService.BasePinPadServices
{
    /// <summary>
    /// Abstract base for the reader-specific services. It hands the Datecs command generator to the
    /// base class and implements every operation in terms of it. Nothing in this class assigns
    /// boricaCommunicator.
    /// </summary>
    internal abstract class DatecsPinPadService : BasePinPadService
    {
        #region Fields

        /// <summary>
        /// Per-byte timeout passed to TimeoutHelper.TimeoutFunc for direct replies. It also applies
        /// to every byte after the first in an extended read.
        /// </summary>
        private const int PinPadResponseTimeout = 2000;

        /// <summary>
        /// Used only for the first byte of an extended read, which is when ComputeResponse waits
        /// for the reader's next event. Once that byte arrives, the remaining bytes of the frame
        /// fall back to PinPadResponseTimeout.
        /// </summary>
        private const int EventTimeout = 40000;

        /// <summary>
        /// Copy of the bytes most recently written by QueryPinPad; ComputeResponse resends it when
        /// the reader replies Busy. The background receive task also writes through QueryPinPad, so
        /// this holds whichever command went out last from either thread.
        /// </summary>
        protected byte[] lastcommand;

        /// <summary>
        /// Host socket that the reader asks to reach through external internet events. It is
        /// opened, written, read and closed by the event handlers below and closed by Disconnect.
        /// </summary>
        protected ISocketCommunicator boricaCommunicator;

        /// <summary>
        /// Lets Dispose run its body only once.
        /// </summary>
        private bool isDisposed;
        /// <summary>
        /// Keeps the ReceiveData loop running. It is set from the return of Open and from the
        /// negated return of Close, so a failed Close leaves it true.
        /// </summary>
        private bool isOpen;

        #endregion

        #region Constructors and destructors

        /// <summary>
        /// Passes a new DatecsPinPadCommandsGenerator to the base, so commandGenerator in every
        /// method below is that generator; the other arguments go straight through.
        /// </summary>
        protected DatecsPinPadService(
            BasePinPadSettings pinPadSettings,
            ICommunicator pinPadCommunicator,
            Action<string, string[]> warningVisualizer)
            : base(
                pinPadSettings, 
                new DatecsPinPadCommandsGenerator(),
                pinPadCommunicator,
                warningVisualizer)
        {
        }

        #endregion

        #region Public members

        /// <summary>
        /// Largest payload length ReadResponse accepts from a frame's two length bytes. A larger
        /// declared length raises a read error before any payload byte is read. Derived types may
        /// override the value.
        /// </summary>
        public virtual int MaxCommandLength => 2048;

        public override bool HasPrinter => false;

        #endregion

        #region Public methods

        /// <summary>
        /// Collects the stored transactions first, then sends the end-of-day command and returns
        /// the list read before it. The result therefore reflects the records as they stood before
        /// that command. The command's immediate reply is not read here: ComputeResponse consumes
        /// it along with any host traffic. It returns once a completion event arrives, or throws
        /// PinPadTransactionError if that event reports failure.
        /// </summary>
        public override IBaseTransaction[] EndOfDay()
        {
            // GetAllTransactions already performs Open and the ping, so EndOfDay does neither
            // itself.
            var allTransactions = GetAllTransactions();
            QueryPinPad(
                this.commandGenerator.EndDay().First(), 
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "END OF DAY"
                });
            ComputeResponse();
            return allTransactions;
        }

        /// <summary>
        /// Opens the reader, pings it and asks for the record count, then pulls records one at a
        /// time. The first request uses First and every later one uses Next, so a count of 3 sends
        /// First, Next, Next. A count of zero or less skips the loop and returns an empty array.
        /// </summary>
        public override IBaseTransaction[] GetAllTransactions()
        {
            this.Open();
            this.QueryPinPad(
                this.commandGenerator.Ping().First(), 
                new []
                {
                    "EXT DEVICE -> CARD READER",
                    "PING"
                });
            // The ping reply is only logged. If it timed out or failed the checksum, ReadResponse
            // has already thrown and the method stops there.
            var pingResult = this.ReadResponse(false);
            DebugHelper.Print(
                pingResult, 
                new []
                {
                    "CARD READER -> EXT DEVICE",
                    "PING RESULT"
                });
            this.QueryPinPad(
                this.commandGenerator.TransactionCount().First(), 
                new []
                {
                    "CARD READER -> EXT DEVICE",
                    "GET COUNT TRANSACTIONS"
                });
            // Read with the short timeout, because the count comes back as a direct reply rather
            // than through ComputeResponse.
            var response = this.ReadResponse(false);
            // The parsed count decides how many record requests the loop makes.
            var responseCount = DatecsPinPadResponse.CreateInstance<DatecsPinPadCountResponse>(response);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE", 
                    $"COUNT : {responseCount.Count}"
                });

            var recordEnum = TransactionRecordEnum.First;
            var transactions = new List<ITransaction>();
            for (var i = 0; i < responseCount.Count; ++i)
            {
                // Only PinPadNoDataError is caught. If it is raised anywhere in an iteration, the
                // loop ends early and the records gathered so far are returned; other exceptions
                // propagate to the caller.
                try
                {
                    this.QueryPinPad(
                        this.commandGenerator.Transaction(recordEnum).First(), 
                        new []
                        {
                            "CARD READER -> EXT DEVICE",
                            "GET TRANSACTION"
                        });
                    response = this.ReadResponse(false);
                    var transactionResult = DatecsPinPadResponse.CreateInstance<DatecsPinPadTransactionResponse>(response);
                    DebugHelper.Print(
                        response,
                        new[]
                        {
                            "CARD READER -> EXT DEVICE",
                             "TRANSACTION"
                        });
                    transactions.Add(transactionResult);
                    // Set only after a record has been added, so every request after the first
                    // successful one asks for the next record.
                    recordEnum = TransactionRecordEnum.Next;
                }
                catch (PinPadNoDataError)
                {
                    break;
                }
            }

            return transactions.ToArray();
        }

        /// <summary>
        /// Runs the same preamble as the payment methods without an operation command: ping, state
        /// query and closing of a hanging transaction. It then reads and parses the Last record.
        /// </summary>
        public override IBaseTransaction GetLastTransaction()
        {
            this.Open();
            this.QueryPinPad(
                this.commandGenerator.Ping().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "PING"
                });
            var pingResult = this.ReadResponse(false);
            DebugHelper.Print(
                pingResult,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "PING RESULT"
                });
            // The state reply decides whether an unfinished transaction must be closed before
            // anything else is sent.
            this.QueryPinPad(
                this.commandGenerator.GetStatus().First(), 
                new []
                {
                    "EXT DEVICE -> CARD READER",
                    "CHECK STATE"
                });
            var response = this.ReadResponse(false);
            DebugHelper.Print(
                response, 
                new []
                {
                    "CARD READER -> EXT DEVICE", 
                    "STATE RESULT"
                });

            var responseState = DatecsPinPadResponse.CreateInstance<DatecsPinPadStateResponse>(response);
            // HangTransaction_C means the reader still holds an open transaction. EndTransaction
            // is sent and its direct reply is read and logged. ComputeResponse then waits for the
            // completion event and serves any host traffic the close needs. A failed close throws
            // PinPadTransactionError and ends the method.
            if (responseState.State == DatecsPinPadStateEnum.HangTransaction_C)
            {
                this.QueryPinPad(
                    this.commandGenerator.EndTransaction().First(),
                    new[]
                    {
                        "EXT DEVICE -> CARD READER",
                        "END TRANSACTION"
                    });
                response = this.ReadResponse(false);
                DebugHelper.Print(
                    response,
                    new[]
                    {
                        "CARD READER -> EXT DEVICE",
                        "END TRANSACTION RESULT"
                    });
                this.ComputeResponse();
            }

            // Reached only when any hang handling above finished without throwing. The record
            // comes back as a direct reply, so it is read with the short timeout.
            this.QueryPinPad(
                this.commandGenerator.Transaction(TransactionRecordEnum.Last).First(),
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "GET LAST TRANSACTION"
                });
            response = this.ReadResponse(false);
            DebugHelper.Print(response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "LAST TRANSACTION"
                });

            return DatecsPinPadResponse.CreateInstance<DatecsPinPadTransactionResponse>(response);
        }

        /// <summary>
        /// Runs the shared sequence with Authorization(amount) as the operation. The return value
        /// is whatever record the reader reports as last after the completion event, parsed as a
        /// transaction response; it is not built from this call's own frames.
        /// </summary>
        public override IBaseTransaction StartAuthorization(decimal amount)
        {
            this.Open();
            // Each call repeats Open and the ping. A reader that does not answer surfaces here as
            // a CommunicationException before any operation is sent.
            this.QueryPinPad(
                this.commandGenerator.Ping().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "PING"
                });
            var pingResult = this.ReadResponse(false);
            DebugHelper.Print(
                pingResult,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "PING RESULT"
                });
            this.QueryPinPad(
                this.commandGenerator.GetStatus().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "CHECK STATE"
                });
            var response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "STATE RESULT"
                });

            var responseState = DatecsPinPadResponse.CreateInstance<DatecsPinPadStateResponse>(response);
            if (responseState.State == DatecsPinPadStateEnum.HangTransaction_C)
            {
                this.QueryPinPad(
                    this.commandGenerator.EndTransaction().First(),
                    new[]
                    {
                        "EXT DEVICE -> CARD READER",
                        "END TRANSACTION"
                    });
                response = this.ReadResponse(false);
                DebugHelper.Print(
                    response,
                    new[]
                    {
                        "CARD READER -> EXT DEVICE",
                        "END TRANSACTION RESULT"
                    });
                this.ComputeResponse();
            }

            this.QueryPinPad(
                this.commandGenerator.Authorization(amount).First(),
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "START AUTHORIZATION",
                });
            // No ReadResponse follows the operation command. Its immediate reply, including a Busy
            // reply that triggers a resend, is read inside ComputeResponse's loop. That loop waits
            // up to EventTimeout for the first byte of each frame until the completion event
            // arrives.
            this.ComputeResponse();

            // Reached only when ComputeResponse returned normally; a rejected operation throws
            // before this request is sent.
            this.QueryPinPad(
                this.commandGenerator.Transaction(TransactionRecordEnum.Last).First(),
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "GET LAST TRANSACTION"
                });
            response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "LAST TRANSACTION"
                });

            return DatecsPinPadResponse.CreateInstance<DatecsPinPadTransactionResponse>(response);
        }

        /// <summary>
        /// Same sequence with VoidAuthorization as the operation. The amount, reference number and
        /// authorization code go unchanged to the command generator.
        /// </summary>
        public override IBaseTransaction VoidAuthorization(
            decimal amount, 
            string referenceNumber,
            string authorizationCode)
        {
            this.Open();
            this.QueryPinPad(
                this.commandGenerator.Ping().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "PING"
                });
            var pingResult = this.ReadResponse(false);
            DebugHelper.Print(
                pingResult,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "PING RESULT"
                });
            this.QueryPinPad(
                this.commandGenerator.GetStatus().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "CHECK STATE"
                });
            var response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "STATE RESULT"
                });

            var responseState = DatecsPinPadResponse.CreateInstance<DatecsPinPadStateResponse>(response);
            if (responseState.State == DatecsPinPadStateEnum.HangTransaction_C)
            {
                this.QueryPinPad(
                    this.commandGenerator.EndTransaction().First(),
                    new[]
                    {
                        "EXT DEVICE -> CARD READER",
                        "END TRANSACTION"
                    });
                response = this.ReadResponse(false);
                DebugHelper.Print(
                    response,
                    new[]
                    {
                        "CARD READER -> EXT DEVICE",
                        "END TRANSACTION RESULT"
                    });
                this.ComputeResponse();
            }

            this.QueryPinPad(
                    this.commandGenerator
                        .VoidAuthorization(amount, referenceNumber, authorizationCode)
                        .First(),
                    new[]
                    {
                        "CARD READER -> EXT DEVICE",
                        "VOID AUTHORIZATION",
                    });
            // If the completion event reports failure, PinPadTransactionError is thrown here and
            // the Last record is never requested.
            this.ComputeResponse();

            this.QueryPinPad(
                this.commandGenerator.Transaction(TransactionRecordEnum.Last).First(),
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "GET LAST TRANSACTION"
                });
            response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "LAST TRANSACTION"
                });

            return DatecsPinPadResponse.CreateInstance<DatecsPinPadTransactionResponse>(response);
        }

        /// <summary>
        /// Same sequence, using PurchaseCode built from the amount, reference number and
        /// authorization code as the operation command.
        /// </summary>
        public override IBaseTransaction FinishAuthorization(
            decimal amount,
            string referenceNumber, 
            string authorizationCode)
        {
            this.Open();
            this.QueryPinPad(
                this.commandGenerator.Ping().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "PING"
                });
            var pingResult = this.ReadResponse(false);
            DebugHelper.Print(
                pingResult,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "PING RESULT"
                });
            this.QueryPinPad(
                this.commandGenerator.GetStatus().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "CHECK STATE"
                });
            var response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "STATE RESULT"
                });

            var responseState = DatecsPinPadResponse.CreateInstance<DatecsPinPadStateResponse>(response);
            if (responseState.State == DatecsPinPadStateEnum.HangTransaction_C)
            {
                this.QueryPinPad(
                    this.commandGenerator.EndTransaction().First(),
                    new[]
                    {
                        "EXT DEVICE -> CARD READER",
                        "END TRANSACTION"
                    });
                response = this.ReadResponse(false);
                DebugHelper.Print(
                    response,
                    new[]
                    {
                        "CARD READER -> EXT DEVICE",
                        "END TRANSACTION RESULT"
                    });
                this.ComputeResponse();
            }

            this.QueryPinPad(
                    this.commandGenerator
                        .PurchaseCode(amount, referenceNumber, authorizationCode)
                        .First(),
                    new[]
                    {
                        "EXT DEVICE -> CARD READER",
                        "FINISH AUTHORIZATION",
                    });
            this.ComputeResponse();

            this.QueryPinPad(
                this.commandGenerator.Transaction(TransactionRecordEnum.Last).First(),
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "GET LAST TRANSACTION"
                });
            response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "LAST TRANSACTION"
                });

            return DatecsPinPadResponse.CreateInstance<DatecsPinPadTransactionResponse>(response);
        }

        /// <summary>
        /// Same sequence with Purchase(amount) as the operation.
        /// </summary>
        public override IBaseTransaction MakePayment(decimal amount)
        {
            this.Open();
            this.QueryPinPad(
                this.commandGenerator.Ping().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "PING"
                });
            var pingResult = this.ReadResponse(false);
            DebugHelper.Print(
                pingResult,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "PING RESULT"
                });
            this.QueryPinPad(
                this.commandGenerator.GetStatus().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "CHECK STATE"
                });
            var response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "STATE RESULT"
                });

            var responseState = DatecsPinPadResponse.CreateInstance<DatecsPinPadStateResponse>(response);
            if (responseState.State == DatecsPinPadStateEnum.HangTransaction_C)
            {
                this.QueryPinPad(
                    this.commandGenerator.EndTransaction().First(),
                    new[]
                    {
                        "EXT DEVICE -> CARD READER",
                        "END TRANSACTION"
                    });
                response = this.ReadResponse(false);
                DebugHelper.Print(
                    response,
                    new[]
                    {
                        "CARD READER -> EXT DEVICE",
                        "END TRANSACTION RESULT"
                    });
                this.ComputeResponse();
            }

            this.QueryPinPad(
                this.commandGenerator.Purchase(amount).First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "MAKE PAYMENT",
                });
            // Blocks here while the reader talks to the host. Each socket event it reports is
            // served inline, and the loop continues until the completion event.
            this.ComputeResponse();

            this.QueryPinPad(
                this.commandGenerator.Transaction(TransactionRecordEnum.Last).First(),
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "GET LAST TRANSACTION"
                });
            response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "LAST TRANSACTION"
                });

            return DatecsPinPadResponse.CreateInstance<DatecsPinPadTransactionResponse>(response);
        }

        /// <summary>
        /// Same sequence with VoidPurchase(amount, referenceNumber, authorizationCode) as the
        /// operation.
        /// </summary>
        public override IBaseTransaction VoidPayment(decimal amount, string referenceNumber, string authorizationCode)
        {
            this.Open();
            this.QueryPinPad(
                this.commandGenerator.Ping().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "PING"
                });
            var pingResult = this.ReadResponse(false);
            DebugHelper.Print(
                pingResult,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "PING RESULT"
                });
            this.QueryPinPad(
                this.commandGenerator.GetStatus().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "CHECK STATE"
                });
            var response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "STATE RESULT"
                });

            var responseState = DatecsPinPadResponse.CreateInstance<DatecsPinPadStateResponse>(response);
            if (responseState.State == DatecsPinPadStateEnum.HangTransaction_C)
            {
                this.QueryPinPad(
                    this.commandGenerator.EndTransaction().First(),
                    new[]
                    {
                        "EXT DEVICE -> CARD READER",
                        "END TRANSACTION"
                    });
                response = this.ReadResponse(false);
                DebugHelper.Print(
                    response,
                    new[]
                    {
                        "CARD READER -> EXT DEVICE",
                        "END TRANSACTION RESULT"
                    });
                this.ComputeResponse();
            }

            this.QueryPinPad(
                this.commandGenerator.VoidPurchase(amount, referenceNumber, authorizationCode).First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "VOID PAYMENT",
                });
            this.ComputeResponse();

            this.QueryPinPad(
                this.commandGenerator.Transaction(TransactionRecordEnum.Last).First(),
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "GET LAST TRANSACTION"
                });
            response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "LAST TRANSACTION"
                });

            return DatecsPinPadResponse.CreateInstance<DatecsPinPadTransactionResponse>(response);
        }

        /// <summary>
        /// Overload that passes both amount and tip to Purchase; otherwise identical to the
        /// single-amount version.
        /// </summary>
        public override IBaseTransaction MakePayment(decimal amount, decimal tip)
        {
            this.Open();
            this.QueryPinPad(
                this.commandGenerator.Ping().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "PING"
                });
            var pingResult = this.ReadResponse(false);
            DebugHelper.Print(
                pingResult,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "PING RESULT"
                });
            this.QueryPinPad(
                this.commandGenerator.GetStatus().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "CHECK STATE"
                });
            var response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "STATE RESULT"
                });

            var responseState = DatecsPinPadResponse.CreateInstance<DatecsPinPadStateResponse>(response);
            if (responseState.State == DatecsPinPadStateEnum.HangTransaction_C)
            {
                this.QueryPinPad(
                    this.commandGenerator.EndTransaction().First(),
                    new[]
                    {
                        "EXT DEVICE -> CARD READER",
                        "END TRANSACTION"
                    });
                response = this.ReadResponse(false);
                DebugHelper.Print(
                    response,
                    new[]
                    {
                        "CARD READER -> EXT DEVICE",
                        "END TRANSACTION RESULT"
                    });
                this.ComputeResponse();
            }

            this.QueryPinPad(
                this.commandGenerator.Purchase(amount, tip).First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "MAKE PAYMENT WITH TIP",
                });
            this.ComputeResponse();

            this.QueryPinPad(
                this.commandGenerator.Transaction(TransactionRecordEnum.Last).First(),
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "GET LAST TRANSACTION"
                });
            response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "LAST TRANSACTION"
                });

            return DatecsPinPadResponse.CreateInstance<DatecsPinPadTransactionResponse>(response);
        }

        /// <summary>
        /// Same sequence with PurchaseWithCashBack(amount, cashBack) as the operation.
        /// </summary>
        public override IBaseTransaction MakePaymentWithCashBack(decimal amount, decimal cashBack)
        {
            this.Open();
            this.QueryPinPad(
                this.commandGenerator.Ping().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "PING"
                });
            var pingResult = this.ReadResponse(false);
            DebugHelper.Print(
                pingResult,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "PING RESULT"
                });
            this.QueryPinPad(
                this.commandGenerator.GetStatus().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "CHECK STATE"
                });
            var response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "STATE RESULT"
                });

            var responseState = DatecsPinPadResponse.CreateInstance<DatecsPinPadStateResponse>(response);
            if (responseState.State == DatecsPinPadStateEnum.HangTransaction_C)
            {
                this.QueryPinPad(
                    this.commandGenerator.EndTransaction().First(),
                    new[]
                    {
                        "EXT DEVICE -> CARD READER",
                        "END TRANSACTION"
                    });
                response = this.ReadResponse(false);
                DebugHelper.Print(
                    response,
                    new[]
                    {
                        "CARD READER -> EXT DEVICE",
                        "END TRANSACTION RESULT"
                    });
                this.ComputeResponse();
            }

            this.QueryPinPad(
                this.commandGenerator.PurchaseWithCashBack(amount, cashBack).First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "MAKE PAYMENT WITH CASH BACK",
                });
            this.ComputeResponse();

            this.QueryPinPad(
                this.commandGenerator.Transaction(TransactionRecordEnum.Last).First(),
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "GET LAST TRANSACTION"
                });
            response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "LAST TRANSACTION"
                });

            return DatecsPinPadResponse.CreateInstance<DatecsPinPadTransactionResponse>(response);
        }

        /// <summary>
        /// Same sequence with VoidPurchaseWithCashBack as the operation; all four arguments go
        /// unchanged to the generator.
        /// </summary>
        public override IBaseTransaction VoidPaymentWithCashBack(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode)
        {
            this.Open();
            this.QueryPinPad(
                this.commandGenerator.Ping().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "PING"
                });
            var pingResult = this.ReadResponse(false);
            DebugHelper.Print(
                pingResult,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "PING RESULT"
                });
            this.QueryPinPad(
                this.commandGenerator.GetStatus().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "CHECK STATE"
                });
            var response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "STATE RESULT"
                });

            var responseState = DatecsPinPadResponse.CreateInstance<DatecsPinPadStateResponse>(response);
            if (responseState.State == DatecsPinPadStateEnum.HangTransaction_C)
            {
                this.QueryPinPad(
                    this.commandGenerator.EndTransaction().First(),
                    new[]
                    {
                        "EXT DEVICE -> CARD READER",
                        "END TRANSACTION"
                    });
                response = this.ReadResponse(false);
                DebugHelper.Print(
                    response,
                    new[]
                    {
                        "CARD READER -> EXT DEVICE",
                        "END TRANSACTION RESULT"
                    });
                this.ComputeResponse();
            }

            this.QueryPinPad(
                this.commandGenerator.VoidPurchaseWithCashBack(amount, cashBack, referenceNumber, authorizationCode).First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "VOID PAYMENT WITH CASH BACK",
                });
            this.ComputeResponse();

            this.QueryPinPad(
                this.commandGenerator.Transaction(TransactionRecordEnum.Last).First(),
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "GET LAST TRANSACTION"
                });
            response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "LAST TRANSACTION"
                });

            return DatecsPinPadResponse.CreateInstance<DatecsPinPadTransactionResponse>(response);
        }

        /// <summary>
        /// Overload that adds a tip to PurchaseWithCashBack; the rest matches the two-argument
        /// version.
        /// </summary>
        public override IBaseTransaction MakePaymentWithCashBack(decimal amount, decimal cashBack, decimal tip)
        {
            this.Open();
            this.QueryPinPad(
                this.commandGenerator.Ping().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "PING"
                });
            var pingResult = this.ReadResponse(false);
            DebugHelper.Print(
                pingResult,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "PING RESULT"
                });
            this.QueryPinPad(
                this.commandGenerator.GetStatus().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "CHECK STATE"
                });
            var response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "STATE RESULT"
                });

            var responseState = DatecsPinPadResponse.CreateInstance<DatecsPinPadStateResponse>(response);
            if (responseState.State == DatecsPinPadStateEnum.HangTransaction_C)
            {
                this.QueryPinPad(
                    this.commandGenerator.EndTransaction().First(),
                    new[]
                    {
                        "EXT DEVICE -> CARD READER",
                        "END TRANSACTION"
                    });
                response = this.ReadResponse(false);
                DebugHelper.Print(
                    response,
                    new[]
                    {
                        "CARD READER -> EXT DEVICE",
                        "END TRANSACTION RESULT"
                    });
                this.ComputeResponse();
            }

            this.QueryPinPad(
                this.commandGenerator.PurchaseWithCashBack(amount, cashBack, tip).First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "MAKE PAYMENT WITH CASH BACK AND TIP",
                });
            this.ComputeResponse();

            this.QueryPinPad(
                this.commandGenerator.Transaction(TransactionRecordEnum.Last).First(),
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "GET LAST TRANSACTION"
                });
            response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "LAST TRANSACTION"
                });

            return DatecsPinPadResponse.CreateInstance<DatecsPinPadTransactionResponse>(response);
        }

        /// <summary>
        /// Follows the same sequence with the bank-connection test as the operation. Like the
        /// payments, it returns the reader's Last record parsed as a transaction response.
        /// </summary>
        public override IBaseTransaction TestBankConnection()
        {
            this.Open();
            this.QueryPinPad(
                this.commandGenerator.Ping().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "PING"
                });
            var pingResult = this.ReadResponse(false);
            DebugHelper.Print(
                pingResult,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "PING RESULT"
                });
            this.QueryPinPad(
                this.commandGenerator.GetStatus().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "CHECK STATE"
                });
            var response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "STATE RESULT"
                });

            var responseState = DatecsPinPadResponse.CreateInstance<DatecsPinPadStateResponse>(response);
            if (responseState.State == DatecsPinPadStateEnum.HangTransaction_C)
            {
                this.QueryPinPad(
                    this.commandGenerator.EndTransaction().First(),
                    new[]
                    {
                        "EXT DEVICE -> CARD READER",
                        "END TRANSACTION"
                    });
                response = this.ReadResponse(false);
                DebugHelper.Print(
                    response,
                    new[]
                    {
                        "CARD READER -> EXT DEVICE",
                        "END TRANSACTION RESULT"
                    });
                this.ComputeResponse();
            }

            this.QueryPinPad(
                this.commandGenerator.TestBankConnection().First(),
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "TEST BANK CONNECTION",
                });
            this.ComputeResponse();

            this.QueryPinPad(
                this.commandGenerator.Transaction(TransactionRecordEnum.Last).First(),
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "GET LAST TRANSACTION"
                });
            response = this.ReadResponse(false);
            DebugHelper.Print(
                response,
                new[]
                {
                    "CARD READER -> EXT DEVICE",
                    "LAST TRANSACTION"
                });

            return DatecsPinPadResponse.CreateInstance<DatecsPinPadTransactionResponse>(response);
        }

        /// <summary>
        /// Closes the host socket, logs the call, then runs the base disconnect. isOpen takes the
        /// negated result of Close, so a successful close ends the ReceiveData loop at its next
        /// check. Any exception is written to debug output and swallowed. If Close throws,
        /// base.Disconnect is skipped.
        /// </summary>
        public override void Disconnect()
        {
            try
            {
                this.isOpen = !this.boricaCommunicator.Close();
                this.WriteToLog(nameof(this.boricaCommunicator.Close), nameof(this.boricaCommunicator), TypeCommunicationEnum.Port);
                base.Disconnect();
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
        }

        #endregion

        #region Protected members

        /// <summary>
        /// Guarded by isDisposed, so repeated calls do nothing. Only a disposing call disconnects;
        /// the flag is set and base.Dispose runs on both paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }

            if (disposing)
            {
                this.Disconnect();
            }

            this.isDisposed = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Event loop between an operation command and its outcome. Each pass reads one frame with
        /// the long first-byte timeout and sorts it by kind. External internet events are carried
        /// out on the host socket, and a Borica event ends the loop. Anything else is a direct
        /// reply that is logged and, when Busy, answered by resending lastcommand. A timeout or
        /// framing error in ReadResponse ends the loop by exception.
        /// </summary>
        protected virtual void ComputeResponse()
        {
            while (true)
            {
                var response = this.ReadResponse(true);
                // The frame is first parsed as the generic response. Its flags then decide which
                // specific response type the same bytes are parsed as.
                var responseBase = DatecsPinPadResponse.CreateInstance<DatecsPinPadResponse>(response);
                if (responseBase.IsExternalInternetEvent)
                {
                    var responseExternalInternet = DatecsPinPadResponse.CreateInstance<DatecsPinPadExternalInternetResponse>(response);
                    // Subevents other than Open, Close and Send fall through the switch, and the
                    // loop reads the next frame.
                    switch (responseExternalInternet.Subevent)
                    {
                        case DatecsExternalInternetSubeventEnum.Open:
                            var responseOpenSocket =
                                DatecsPinPadResponse.CreateInstance<DatecsPinPadOpenSocketResponse>(response);
                            DebugHelper.Print(
                                response,
                                new[]
                                {
                                    "CARD READER -> EXT DEVICE",
                                    "OPEN CONNECTION",
                                    "IP : " + responseOpenSocket.IpServerAddress,
                                    $"PORT : {responseOpenSocket.ServerPort}"
                                });
                            // Besides opening the socket, this confirms the result to the reader
                            // and starts the background receive task.
                            this.OpenCommunication(responseOpenSocket.IpServerAddress, responseOpenSocket.ServerPort);
                            break;
                        case DatecsExternalInternetSubeventEnum.Close:
                            DebugHelper.Print(
                                response,
                                new[]
                                {
                                    "CARD READER -> EXT DEVICE",
                                    "CLOSE CONNECTION",
                                });
                            this.CloseCommunication();
                            break;
                        case DatecsExternalInternetSubeventEnum.Send:
                            DebugHelper.Print(
                                response,
                                new[]
                                {
                                    "CARD READER -> EXT DEVICE",
                                    "SEND TO HOST",
                                });
                            var responseSendingData =
                                DatecsPinPadResponse.CreateInstance<DatecsPinPadSendDataResponse>(response);
                            // Forwards the payload to the host and reports the write result back
                            // to the reader.
                            this.SendData(responseSendingData.SendingData);
                            break;
                    }
                }
                else if (responseBase.IsBoricaEvent)
                {
                    // A Borica event marks the end of the operation. It is parsed as a completion
                    // response to learn whether the operation succeeded.
                    var responseTransaction =
                        DatecsPinPadResponse.CreateInstance<DatecsPinPadTransactionCompleteResponse>(response);
                    // A failure is logged with its state texts and thrown as
                    // PinPadTransactionError carrying Result and States. A success simply returns,
                    // leaving the caller to fetch the record.
                    if (!responseTransaction.IsSucceed)
                    {
                        DebugHelper.Print(
                            response,
                            responseTransaction.States);
                        throw new PinPadTransactionError(responseTransaction.Result, responseTransaction.States);
                    }

                    return;
                }
                else
                {
                    DebugHelper.Print(
                        response,
                        new[]
                        {
                            "CARD READER -> EXT DEVICE"
                        });
                    // On Busy, the loop pauses 100 ms, sends the last written command again and
                    // waits for the reader's next frame. Other direct replies are only logged.
                    if (responseBase.InternalState == DatecsPinPadErrorEnum.Busy)
                    {
                        // The ManualResetEvent is never set, so WaitOne just sleeps for the 100 ms
                        // timeout.
                        using (EventWaitHandle wait = new ManualResetEvent(false))
                        {
                            wait.WaitOne(TimeSpan.FromMilliseconds(100));
                        }
                        this.QueryPinPad(
                            this.lastcommand, 
                            new[]
                            {
                                "EXT DEVICE -> CARD READER",
                                "REPEAT LAST COMMAND"
                            });
                    }
                }
            }
        }

        /// <summary>
        /// Starts a background task that relays host bytes to the reader while isOpen stays true.
        /// Each pass reads from the socket, logs, pauses 100 ms and wraps any non-empty read in a
        /// ReceiveData command. The flag is checked only before each read, so a close takes effect
        /// on the next pass. The task is not awaited, so an exception inside it ends the loop
        /// without reaching the caller.
        /// </summary>
        protected virtual void ReceiveData()
        {
            Task.Factory.StartNew(
                () =>
                {
                    while (this.isOpen)
                    {
                        var response = this.boricaCommunicator.ReadResponse();
                        // Logging happens before the empty check, so empty reads are logged too.
                        this.WriteToLog("Read", response, TypeCommunicationEnum.Port);
                        using (EventWaitHandle wait = new ManualResetEvent(false))
                        {
                            wait.WaitOne(TimeSpan.FromMilliseconds(100));
                        }
                        // An empty read is dropped and the loop polls the socket again.
                        if (response.Length != 0)
                        {
                            this.QueryPinPad(
                                this.commandGenerator.ReceiveData(response).First(),
                                new[]
                                {
                                    "EXT DEVICE -> CARD READER",
                                    "RECEIVE DATA"
                                });
                        }
                    }
                });
        }

        /// <summary>
        /// The host write happens first so that its result can go into the SendConfirm reply. The
        /// reader receives that confirmation for whatever value Write returns; only an exception
        /// from Write prevents it.
        /// </summary>
        protected virtual void SendData(byte[] sendingData)
        {
            DebugHelper.Print(
                sendingData,
                new[]
                {
                    "EXT DEVICE -> HOST",
                });
            var result = this.boricaCommunicator.Write(sendingData);
            this.WriteToLog(nameof(this.boricaCommunicator.Write), sendingData, TypeCommunicationEnum.Port);
            this.QueryPinPad(
                this.commandGenerator.SendConfirm(result).First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "SENDED CONFIRMED",
                    $"SENDED TO HOST: {sendingData.Length}"
                });
        }

        /// <summary>
        /// isOpen follows Open's result, and the reader is told whether the connection succeeded.
        /// ReceiveData starts in every case; if Open failed, isOpen is false and the new task's
        /// loop exits before reading.
        /// </summary>
        protected virtual void OpenCommunication(string address, int port)
        {
            this.isOpen = this.boricaCommunicator.Open(address, port);
            this.WriteToLog(nameof(this.boricaCommunicator.Open), $" {address}: {port}", TypeCommunicationEnum.Port);
            this.QueryPinPad(
                this.commandGenerator.OpenConfirm(this.isOpen).First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "OPEN CONFIRMED"
                });
            this.ReceiveData();
        }

        /// <summary>
        /// Reports Close's result to the reader. A successful close sets isOpen false, which stops
        /// the receive task, and confirms true. A failed close leaves isOpen true and confirms
        /// false.
        /// </summary>
        protected virtual void CloseCommunication()
        {
            var stillOpen = !this.boricaCommunicator.Close();
            this.isOpen = stillOpen;
            this.WriteToLog(nameof(this.boricaCommunicator.Close), stillOpen, TypeCommunicationEnum.Port);
            this.QueryPinPad(
                this.commandGenerator.CloseConfirm(!stillOpen).First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "CLOSE CONFIRMED"
                });
        }

        /// <summary>
        /// The single point for writes to the reader. The command is copied with ToArray before
        /// being stored as lastcommand, so later changes to the caller's array do not alter what a
        /// Busy resend sends. The array that is written is the caller's own.
        /// </summary>
        protected void QueryPinPad(byte[] command, params string[] debugPurpose)
        {
            var data = command.ToArray();
            this.lastcommand = data;
            DebugHelper.Print(data, debugPurpose);
            this.Write(command);
        }

        /// <summary>
        /// Reads one frame: a 0x3E start byte, three more header bytes, a payload and a trailing
        /// XOR checksum. The payload length is the big-endian value of the fourth and fifth bytes.
        /// The returned array holds the whole frame including header and checksum, so its size is
        /// the payload length plus 6; an empty payload gives 6 bytes.
        /// </summary>
        protected byte[] ReadResponse(bool extended)
        {
            // Only this first byte can use EventTimeout, and extended is true only when called
            // from ComputeResponse.
            var response = new List<byte> { extended ? this.ReadPinPadByte(EventTimeout) : this.ReadPinPadByte(PinPadResponseTimeout) };
            // Bytes before 0x3E are discarded by overwriting slot 0, each read with the short
            // timeout. Stray bytes ahead of a frame are skipped, but a stalled line still times
            // out.
            while (response[0] != 0x3E)
            {
                response[0] = this.ReadPinPadByte(PinPadResponseTimeout);
            }

            response.Add(this.ReadPinPadByte(PinPadResponseTimeout));
            response.Add(this.ReadPinPadByte(PinPadResponseTimeout));
            response.Add(this.ReadPinPadByte(PinPadResponseTimeout));
            // The length is two bytes, high byte first: 0x01 then 0x2C gives 256 + 44 = 300
            // payload bytes. A length above MaxCommandLength, 2048 unless overridden, fails with
            // ReadError before the payload is read.
            var length = response[3] << 8;
            response.Add(this.ReadPinPadByte(PinPadResponseTimeout));
            length += response[4];
            if (length > this.MaxCommandLength)
            {
                throw new CommunicationException(CommunicationStatusEnum.ReadError);
            }

            for (var i = 0; i < length; i++)
            {
                response.Add(this.ReadPinPadByte(PinPadResponseTimeout));
            }

            // XORs every byte read so far, including the 0x3E start byte and the length bytes; for
            // example 0x3E XOR 0x01 is 0x3F. The result must equal the next byte, or ReadError is
            // thrown.
            byte checkSum = 0;
            for (var i = 0; i < response.Count; i++)
                checkSum ^= response[i];
            // The checksum byte is appended to the list, so the returned frame ends with it.
            response.Add(this.ReadPinPadByte(PinPadResponseTimeout));
            if (checkSum != response.Last())
            {
                throw new CommunicationException(CommunicationStatusEnum.ReadError);
            }

            return response.ToArray();
        }

        /// <summary>
        /// Reads one byte under TimeoutHelper.TimeoutFunc with three possible outcomes. If the
        /// timeout expires, CommunicationException with Timeout is thrown. If ReadByte throws or
        /// returns a negative value, CommunicationException with Error is thrown, after any
        /// exception messages are written to debug output. Otherwise the value is returned as a
        /// byte.
        /// </summary>
        protected virtual byte ReadPinPadByte(int responseTimeOut = PinPadResponseTimeout)
        {
            int chValue;
            if (!TimeoutHelper.TimeoutFunc(
                () =>
                {
                    try
                    {
                        return this.ReadByte();
                    }
                    catch (Exception exc)
                    {
                        Debug.WriteLine("ReadByte Exception - " + exc.Message);
                        var exception = exc;
                        while (exception.InnerException != null)
                        {
                            Debug.WriteLine("ReadByte Exception - " + exception.Message);
                            exception = exception.InnerException;
                        }

                        // Returning -1 routes a read exception into the same Error path as a
                        // negative ReadByte result, so callers see only CommunicationException.
                        return -1;
                    }
                }, responseTimeOut, out chValue))
            {
                throw new CommunicationException(CommunicationStatusEnum.Timeout);
            }

            if (chValue < 0)
            {
                throw new CommunicationException(CommunicationStatusEnum.Error);
            }

            return (byte)chValue;
        }

        #endregion

        #region IS PINPAD CONNECTION

        /// <summary>
        /// Opens pinPadCommunicator itself, sends one ping and reports whether a valid frame came
        /// back. Any CommunicationException from ReadResponse (timeout, oversized length or
        /// checksum mismatch) gives false; other exceptions propagate. ReadResponse returns an
        /// array, so any frame it accepts yields true whatever the frame says.
        /// </summary>
        public override bool IsPinPadConnection()
        {
            this.pinPadCommunicator.Open();
            this.QueryPinPad(
                this.commandGenerator.Ping().First(),
                new[]
                {
                    "EXT DEVICE -> CARD READER",
                    "PING"
                });
            byte[] pingResult;
            try
            {
                pingResult = this.ReadResponse(false);
            }
            catch (CommunicationException)
            {
                return false;
            }

            if (pingResult != null)
                return true;
            return false;
        }

        #endregion
    }
}
