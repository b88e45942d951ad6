/*
 * Reads a successful Borica amount reply by cutting the payload at fixed offsets and exposing each
 * slice as a typed property. Strings are decoded from their slice and the transaction type and
 * amount are converted from theirs. Each value is parsed on first read and cached, and string
 * fields are read again whenever the cached value is null or empty. The fixed flags report that a
 * fiscal receipt is required, while a plain receipt and voiding are not.
 */
using System;
using System.Text;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Borica.Extentions;
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models
{
  class BoricaPinPadAmountSucceedResponse : BoricaPinPadRangeResponse, IBaseTransaction, Common.Interfaces.IResponse, IBaseTransactionPrintData
  {
    private string terminalIdentification = null;
    private BoricaPinPadFunctionEnum? transactionType = null;
    private string operationPeriod = null;
    private string autorizationCode = null;
    private string referenceNumber = null;
    private decimal? amount = null;
    /// <summary>
    /// Protected so the cashback subclass can cache its own holder ID slice in the same field.
    /// </summary>
    protected string holderID;

    public string TerminalIdentification
    {
      get
      {
        if (String.IsNullOrEmpty(terminalIdentification))
        {
          terminalIdentification = Data[3].GetString();
        }
        return terminalIdentification;
      }
    }

    public string TransactionTypeName
    {
      get
      {
        return EnumHelper<BoricaPinPadFunctionEnum>.GetName(TransactionType);
      }
    }

    public string AutorizationCode
    {
      get
      {
        if (String.IsNullOrEmpty(autorizationCode))
        {
          autorizationCode = Data[5].GetString();
        }
        return autorizationCode;
      }
    }

    public string ReferenceNumber
    {
      get
      {
        if (String.IsNullOrEmpty(referenceNumber))
        {
          referenceNumber = Data[6].GetString();
        }
        return referenceNumber;
      }
    }

    public decimal Amount
    {
      get
      {
        if (!amount.HasValue)
        {
          // Hundredths become units: a converted value of 500 gives an amount of 5.00.
          amount = (decimal)Data[7].Convert() / 100;
        }
        return amount.Value;
      }
    }

    public virtual decimal CashBack
    {
      get => decimal.Zero;
    }

    public bool IsFiscalReceiptRequired
    {
      get => true;
    }

    public bool IsReceiptRequired
    {
      get => false;
    }

    public bool CanBeVoided
    {
      get => false;
    }

    public BoricaPinPadFunctionEnum TransactionType
    {
      get
      {
        if (!transactionType.HasValue)
        {
          transactionType = (BoricaPinPadFunctionEnum)(int)Data[2].Convert();
        }
        return transactionType.Value;
      }
    }

    public string OperationPeriod
    {
      get
      {
        if (String.IsNullOrEmpty(operationPeriod))
        {
          operationPeriod = Data[4].GetString();
        }
        return operationPeriod;
      }
    }

    public virtual string HolderID
    {
      get
      {
        if (String.IsNullOrEmpty(holderID))
        {
          holderID = Data[8].GetString();
        }
        return holderID;
      }
    }



    /// <summary>
    /// Each offset marks where a field starts in BinaryData and the last field runs to the end. For
    /// example, the terminal identification spans bytes 4 to 11 and the amount spans bytes 39 to
    /// 50.
    /// </summary>
    protected override int[] Ranges { get => new[] { 0, 1, 3, 4, 12, 18, 24, 39, 51};}

  }
}
