/*
 * Builds the byte frames sent to a pin pad for end of day, purchase, purchase with cash back and
 * status requests; every other interface method throws. Every frame comes from GenerateCommand,
 * which looks up the command byte in the PinPadCommands table, wraps it and its payload between
 * STX and ETX, and appends an XOR checksum. Each operation returns its frames as an array,
 * starting with a RequestApproval frame whose payload is only the ECR bytes; GetStatus returns
 * that frame alone. Payloads are built by chaining the Merge extension over ECR, a function byte,
 * the amounts, CurrencyCode and Operator. The class holds no state that its methods change, so
 * calls can come in any order.
 */
using System;
using System.Collections.Generic;
using PinPadService.Interfaces;
using PinPadService.Enums;
using PinPadService.Borica.Extentions;

namespace PinPadService.BaseCommandsGenerators
{
    class BoricaPinPadCommandsGenerator : IPinPadCommandsGenerator
    {
        /// <summary>
        /// Starts every payload, and on its own forms the payload of the RequestApproval frame.
        /// </summary>
        protected readonly byte[] ECR = { 0x30, 0x33 };

        /// <summary>
        /// Merged after the amounts in the Purchase payload and the cash-back payload.
        /// </summary>
        protected readonly byte[] CurrencyCode = { 0x39, 0x37, 0x35 };

        /// <summary>
        /// Closes every payload that carries more than ECR: end of day, purchase and cash back.
        /// </summary>
        protected readonly byte[] Operator = { 0x39, 0x39, 0x39, 0x39 };

        /// <summary>
        /// Maps each supported command to its single command byte, and GenerateCommand rejects any
        /// command not listed here. The getter builds a new dictionary on each read. Because the
        /// property is virtual, a derived class can replace the table that GenerateCommand reads.
        /// </summary>
        protected virtual IDictionary<BoricaPinPadCommandEnum, byte[]> PinPadCommands => new Dictionary<BoricaPinPadCommandEnum, byte[]>
        {
            {BoricaPinPadCommandEnum.RequestApproval, new byte[] {0x31}},
            { BoricaPinPadCommandEnum.SendAmount, new byte[] {0x34} },
            { BoricaPinPadCommandEnum.SendAmountCashBack, new byte[] { 0x36 } },
            { BoricaPinPadCommandEnum.EndDay, new byte[] { 0x49 } }
        };

        #region Constants

        /// <summary>
        /// STX opens each frame and is left out of the checksum; ETX closes the data and is
        /// included in it.
        /// </summary>
        protected const byte STX = 0x02;
        protected const byte ETX = 0x03;
        protected const byte Separator = 0x0A;

        #endregion

        #region IPinPadCommandsGenerator

        /// <summary>
        /// Returns two frames: the RequestApproval frame, then the EndDay frame, whose payload is
        /// ECR, the EndDay function byte and Operator, merged in that order.
        /// </summary>
        public byte[][] EndDay()
        {
            return new[] {
                GenerateCommand(BoricaPinPadCommandEnum.RequestApproval, ECR),
                GenerateCommand(BoricaPinPadCommandEnum.EndDay, ECR.Merge((new byte[] { (byte)BoricaPinPadFunctionEnum.EndDay }).Merge(Operator)))
            };
        }

        public byte[][] ReceiveData(byte[] data)
        {
            throw new NotSupportedException();
        }

        public byte[][] OpenConfirm(bool confirm = true)
        {
            throw new NotSupportedException();
        }

        public byte[][] CloseConfirm(bool confirm = true)
        {
            throw new NotSupportedException();
        }

        public byte[][] SendConfirm(bool confirm = true)
        {
            throw new NotSupportedException();
        }

        public byte[][] Refound(decimal amount)
        {
            throw new NotSupportedException();
        }

        public byte[][] Purchase(decimal amount)
        {
            // Zero and negative amounts throw before any frame is built, and the exception carries
            // no parameter name.
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            // The second frame's payload is ECR, the Purchase function byte, the amount as encoded
            // by Convert, CurrencyCode and Operator.
            return new[] {
                GenerateCommand(BoricaPinPadCommandEnum.RequestApproval, ECR),
                GenerateCommand(
                    BoricaPinPadCommandEnum.SendAmount,
                    ECR.Merge(new byte[]{ (byte)BoricaPinPadFunctionEnum.Purchase }.Merge(amount.Convert()).Merge(CurrencyCode).Merge(Operator)))
            };
        }

        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack)
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            // Cash back is checked separately, so a positive amount with zero cash back still
            // throws.
            if (cashBack <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            // Unlike Purchase, no function byte follows ECR here: the payload goes straight to the
            // converted amount, then the converted cash back.
            return new[] {
                GenerateCommand(BoricaPinPadCommandEnum.RequestApproval, ECR),
                GenerateCommand(
                    BoricaPinPadCommandEnum.SendAmountCashBack,
                    ECR.Merge(amount.Convert().Merge(cashBack.Convert()).Merge(CurrencyCode).Merge(Operator)))
            };
        }

        public byte[][] TransactionCount()
        {
            throw new NotSupportedException();
        }

        public byte[][] TestBankConnection()
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidPurchase(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] Purchase(decimal amount, decimal tip)
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidPurchase(decimal amount, decimal tip, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, string referenceNumber,
            string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip)
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip, string referenceNumber,
            string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] Authorization(decimal amount)
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidAuthorization(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] PurchaseCode(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] Transaction(TransactionRecordEnum type)
        {
            throw new NotSupportedException();
        }

        public byte[][] EndTransaction()
        {
            throw new NotSupportedException();
        }

        public byte[][] Ping()
        {
            throw new NotSupportedException();
        }

        public byte[][] GetStatus()
        {
            // A single frame with no operation payload: the command byte and the two ECR bytes.
            return new[] { GenerateCommand(BoricaPinPadCommandEnum.RequestApproval, ECR) };
        }

        public byte[][] PinPadInfo()
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Frame layout is STX, the command byte from PinPadCommands, the data bytes, ETX, then one
        /// checksum byte. With null or empty data the frame is five bytes; with the two ECR bytes
        /// it is six.
        /// </summary>
        protected byte[] GenerateCommand(BoricaPinPadCommandEnum command, byte[] data = null)
        {
            // Checked first so that an unknown command throws NotSupportedException carrying the
            // command's name, instead of the indexer below throwing KeyNotFoundException.
            if (!PinPadCommands.ContainsKey(command))
            {
                throw new NotSupportedException(command.ToString());
            }

            if (data == null)
            {
                data = new byte[0];
            }

            var commandData = new List<byte> { STX };
            commandData.AddRange(PinPadCommands[command]);
            commandData.AddRange(data);
            commandData.Add(ETX);

            byte crc = 0;

            // Starting at index 1 skips STX, so the XOR runs over the command byte, the data and
            // ETX. For example, bytes 0x10, 0x01 and 0x03 give 0x10^0x01 = 0x11, then 0x11^0x03 =
            // 0x12. The checksum byte is appended after the loop, so it is not part of its own
            // XOR.
            for (var i = 1; i < commandData.Count; i++)
            {
                crc ^= commandData[i];
            }

            commandData.Add(crc);

            return commandData.ToArray();
        }

        public byte[][] DoTransaction(decimal amount)
        {
            throw new NotImplementedException();
        }

        public byte[][] DoTransaction(decimal amount, string sessionId)
        {
            throw new NotImplementedException();
        }

        public byte[][] GenericPinPadCommand<Command, Value>(Command comand, Value value)
        {
            throw new NotImplementedException();
        }
    }
}
