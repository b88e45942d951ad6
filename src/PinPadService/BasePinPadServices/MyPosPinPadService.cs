/*
 * Runs card operations against a terminal that answers with text messages parsed by MyPosHelper.
 * QueryPinPad writes a command and feeds read chunks to the helper until it reports a completed
 * reply. AproveResponce then walks the parsed messages, pausing on approved ones. On a failure
 * status it sends an activation, update or cancel command, disconnects and throws. The helper's
 * SID, status and purchase data carry state between calls, so InitProperty resets reply tracking
 * before each operation.
 */
using System;
using PinPadService.Models;
using Common.Interfaces;
using PinPadService.Interfaces;
using PinPadService.Helpers.MyPos;
using PinPadService.Enums;
using PinPadService.Enums.MyPos;
using System.Threading;

namespace PinPadService.BasePinPadServices
{
    class MyPosPinPadService : BasePinPadService
    {
        /// <summary>
        /// Shared by all operations; its PurchaseProperty and stored SID survive InitProperty.
        /// </summary>
        MyPosHelper myPosHelper;
        public MyPosPinPadService(
           BasePinPadSettings pinPadSettings,
           ICommunicator pinPadCommunicator,
           Action<string, string[]> warningVisualizer)
           : base(pinPadSettings, new BaseCommandsGenerators.MyPosPinPadCommandsGenerator(), pinPadCommunicator, warningVisualizer)
        {
            myPosHelper = new MyPosHelper();
        }

        /// <summary>
        /// CheckStatus counts only status 0 and 29 as approved. Any other status ends the loop with
        /// a PinPadTransactionError carrying the helper's status text, after a recovery command for
        /// 20 (NOT COMPLETED LAST TX), 25 or 26/34. That recovery command runs its own QueryPinPad,
        /// whose failure would throw first.
        /// </summary>
        void AproveResponce()
        {
            foreach (var item in myPosHelper.ResponceLis)
            {
                var answer = myPosHelper.CheckStatus(item);

                if (myPosHelper.Approves)
                {
                    using (EventWaitHandle ewh = new ManualResetEvent(false))
                    {
                        // Waits for the message's TIMEOUT value in milliseconds before checking
                        // the next message; TIMEOUT=3000 pauses three seconds.
                        ewh.WaitOne(TimeSpan.FromMilliseconds(myPosHelper.TimeOut));
                    }
                    continue;
                }
                else
                {
                    switch (answer)
                    {
                        case 29:
                            //No updates found
                            break;
                        case 20:
                            this.CancelTX();
                            break;
                        case 25:
                            //Activation required
                            Activate();
                            break;
                        case 26:
                        case 34:
                            Update();
                            break;
                        case 27:
                            //Terminal is already activated
                            break;
                        case 28:
                            //Terminal activation is unsuccessful
                            break;
                    }
                    Disconnect();
                    throw new Models.Exceptions.PinPadTransactionError(Enums.CommunicationResult.Error, new[] { myPosHelper.Exeption });
                }
            }
            // Clears the parsed list and buffers so the next query starts from an empty reply.
            myPosHelper.InitProperty();
        }

        void Update()
        {
            var req = commandGenerator.GenericPinPadCommand(MyPosCommandEnum.UPDATE, myPosHelper.GenerateSID(""))[0];
            this.QueryPinPad(req, 60000);
        }

        void Activate()
        {
            myPosHelper.InitProperty();
            //Activate 
            var req = commandGenerator.GenericPinPadCommand(MyPosCommandEnum.ACTIVATE, myPosHelper.GenerateSID(""))[0];
            this.QueryPinPad(req, 5000);
        }

        /// <summary>
        /// Reads the stored SID before InitProperty clears reply state, then sends CANCEL_TX
        /// referencing it.
        /// </summary>
        void CancelTX()
        {
            var stringSID = myPosHelper.GetOriginalSID();
            myPosHelper.InitProperty();

            var req = commandGenerator.GenericPinPadCommand(MyPosCommandEnum.CANCEL_TX, stringSID)[0];
            this.QueryPinPad(req, 5000);
        }

        /// <summary>
        /// The status reply stores its SID_ORIGINAL in the helper. Building the purchase SID from
        /// it sets isNeedUpdate when the embedded time is over 24 hours old or unreadable.
        /// COMPLETE_TX then references the SID of the stage-5 PURCHASE reply.
        /// </summary>
        public override IBaseTransaction MakePayment(decimal amount)
        {
            myPosHelper.InitProperty();
            pinPadCommunicator.Open();
            //Check Status
            var getStatusRequest = commandGenerator.GenericPinPadCommand(MyPosCommandEnum.GET_STATUS, myPosHelper.GenerateSID(myPosHelper.GetOriginalSID()))[0];
            //Query PinPad
            this.QueryPinPad(getStatusRequest, 5000);
            //Получить код транзакции
            var purchaseRequest = commandGenerator.GenericPinPadCommand(MyPosCommandEnum.PURCHASE, myPosHelper.GenerateSID(myPosHelper.GetOriginalSID()));

            // isNeedUpdate was set by the GenerateSID call just above; when true, an update runs
            // and a 2500 ms pause follows before the purchase.
            if(myPosHelper.isNeedUpdate)
            {
                Update();
                using(EventWaitHandle ewh = new ManualResetEvent(false))
                {
                    ewh.WaitOne(TimeSpan.FromMilliseconds(2500));
                }
            }

            var reqPurchase = commandGenerator.Purchase(amount)[0];
            // Uses a per-chunk wait of 62000 instead of the default 5000.
            QueryPinPad(reqPurchase, 62000);
            //Подтвердить транзакцию 
            var completeTXRequest = commandGenerator.GenericPinPadCommand(MyPosCommandEnum.COMPLETE_TX, "SID_ORIGINAL=" + myPosHelper.PurchaseProperty[MyPosPropertyEnum.SID])[0];
            QueryPinPad(completeTXRequest, 5000);

            pinPadCommunicator.Close();
            return new Models.MyPos.MyPosTransactionResponce(myPosHelper.PurchaseProperty);
        }

        /// <summary>
        /// GET_STATUS does not change PurchaseProperty, so the returned response reflects the last
        /// purchase recorded by this helper instance.
        /// </summary>
        public override IBaseTransaction GetLastTransaction()
        {
            myPosHelper.InitProperty();
            pinPadCommunicator.Open();
            var getStatusRequest = commandGenerator.GenericPinPadCommand(MyPosCommandEnum.GET_STATUS, myPosHelper.GenerateSID(""));
            QueryPinPad(getStatusRequest[0]);
            pinPadCommunicator.Close();
            return new Models.MyPos.MyPosTransactionResponce(myPosHelper.PurchaseProperty);
        }

        protected void QueryPinPad(byte[] command, int timeout = 5000)
        {
            Write(command);

            while (!myPosHelper.ConfirmReading)
            {
                myPosHelper.ConfirmRequest(ReadPinPadByte(timeout));
            }
            AproveResponce();
        }

        public override bool HasPrinter => false;

        /// <summary>
        /// Reports true without contacting the terminal.
        /// </summary>
        public override bool IsPinPadConnection()
        {
            return true;
        }
    }
}
