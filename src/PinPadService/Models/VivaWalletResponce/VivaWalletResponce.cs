/*
 * Turns a raw reply from the Viva Wallet pin pad into tagged text fields and, for transactions,
 * into the transaction interface. CreateInstance calls Initialize, which checks the length,
 * decodes the bytes to text, splits the text on '|' and writes the pieces by position into the
 * field template kept for the reply's command. The response code is then parsed into statusCode,
 * except for txReady. The transaction subclass reads values back by tag each time a property is
 * accessed, so the template order decides which piece lands under which tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Interfaces;
using PinPadService.Enums.VivaWallet;
using PinPadService.Models.VivaWallet;

namespace PinPadService.Models.VivaWalletResponce
{
	class VivaWalletResponce : IResponse
	{
		/// <summary>
		/// Replies shorter than this many bytes are rejected before any decoding.
		/// </summary>
		private const int MinResponseLength = 8; //minimum response length
		/// <summary>
		/// Separator between the positional fields of a decoded reply.
		/// </summary>
		private char sep = '|';
		private TLVResModelVW TLVCommandModel;
		/// <summary>
		/// Backing store for the lazily built templates; it stays null until the first read of
		/// TLVTagsModelVWResponse.
		/// </summary>
		private List<TLVResModelVW> tLVTagsModelVWResponse;

		/// <summary>
		/// Points at the TagValue list of the template chosen in Initialize, so the values are
		/// written into that list in place rather than into a copy.
		/// </summary>
		public List<TLVResModelFieldVW> messageListResponce;
		/// <summary>
		/// Keeps its default value for txReady replies, which carry no response code.
		/// </summary>
		public VWalletrespCodeRespEnum statusCode;

		/// <summary>
		/// Per-command field templates. The order of the TagValue entries is the order in which the
		/// pieces arrive, so piece i of the split reply fills entry i. Reordering, inserting or
		/// removing an entry shifts every later tag onto the wrong value.
		/// </summary>
		public List<TLVResModelVW> TLVTagsModelVWResponse
		{
			get
			{
				// Built lazily on first read for each instance, so the values Initialize writes
				// into one reply do not appear in another unless a shared list is assigned through
				// the setter.
				if(tLVTagsModelVWResponse == null)
					tLVTagsModelVWResponse = new List<TLVResModelVW>
					{
						new TLVResModelVW
						{
							// txReady has four positions and no response code, which is why
							// ResponceStatusCode skips it.
							Command = VWalletPinPadCommandEnum.txReady,
							TagValue =  new List<TLVResModelFieldVW>
							{
								new TLVResModelFieldVW
								{
									// msgLength takes the first position in all three templates.
									TagField = VWalletFieldResEnum.msgLength ,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.msgType,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.msgCode,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.seqTxnNum,
									Value = string.Empty
								}
							}
						},
						new TLVResModelVW
						{
							Command = VWalletPinPadCommandEnum.txSaleResponse,
							TagValue = new List<TLVResModelFieldVW>
							{
								new TLVResModelFieldVW
								{
									// The sale reply has 32 positions. respCodeResp is fifth, so
									// it takes message[4]. seqTxnNum is second here but fourth in
									// txReady.
									TagField = VWalletFieldResEnum.msgLength ,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.seqTxnNum,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.msgTypeResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.msgCodeResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.respCodeResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.respMessageResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.cardTypeResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.accNumberResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.refNumResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.authCodeResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.batchNumResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.amountResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.msgOptResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.tipAmountResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.foreignAmountResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.foreignCurrencyCode,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.exchangeRageInclMarkupResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.dccMarkcupPercentage,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.dccExchangeDateOfRateResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.eftTidResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.orderCode,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.shortOrderCode,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.MerchantReceiptPAN,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.CardholderReceiptPAN,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.CardholderReceiptText,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.TransactionReceiptAcquirerZone,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.CardholderName,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.CardExpirationDate,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.CardholderNameExpirationDateFlags,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.transactionId,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.transactionDate,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.transactionType,
									Value = string.Empty
								}
							}
						},
						new TLVResModelVW
						{
							Command = VWalletPinPadCommandEnum.getLastReceiptResponse,
							TagValue = new List<TLVResModelFieldVW>
							{
								new TLVResModelFieldVW
								{
									// The last-receipt reply has 33 positions, with respCodeResp
									// fourth. It lacks refNumResp, authCodeResp, accNumberResp and
									// cardTypeResp. Only this template carries address and
									// merchantReceiptText, so the transaction subclass fills its
									// lookups differently for the two commands.
									TagField = VWalletFieldResEnum.msgLength ,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.seqTxnNum,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.msgTypeResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.respCodeResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.amountResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.tipAmountResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.rrn,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.accountNumber,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.transactionDate,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.aid,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.vatNumber,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.address,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.businessDescription,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.printLogoOnMerchantReceipt,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.merchantReceiptPAN,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.cardholderReceiptPAN,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.transactionReceiptAcquirerZone,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.cardholderReceiptText,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.merchantReceiptText,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.cardholderName,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.cardExpirationDate,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.cardholderNameExpirationDateFlags,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.needsSignature,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.addQRCode,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.eftTidResp,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.currency,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.errorText,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.applicationVersion,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.oldBalance,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.newBalance,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.entryMode,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.printVatOnMerchantReceipt,
									Value = string.Empty
								},
								new TLVResModelFieldVW
								{
									TagField = VWalletFieldResEnum.isReprint,
									Value = string.Empty
								}
							}
						}
					};

				return tLVTagsModelVWResponse;
			}

			// A replacement list must keep one entry per command in the same positional order,
			// because Initialize indexes into it directly.
			set => tLVTagsModelVWResponse = value;
		}

		/// <summary>
		/// Not provided for these replies; any read throws NotSupportedException.
		/// </summary>
		public string[] States => throw new NotSupportedException();

		/// <summary>
		/// Creates T through its parameterless constructor and runs the virtual Initialize. This is
		/// the only path shown that fills messageListResponce and statusCode.
		/// </summary>
		public static T CreateInstance<T>(byte[] response, VWalletPinPadCommandEnum commandEnum) where T : VivaWalletResponce, new()
		{
			var responce = new T();
			responce.Initialize(response, commandEnum);
			return responce;
		}

		/// <summary>
		/// Enum member names cannot begin with a digit, so the code text gets a leading underscore:
		/// "00" becomes "_00" and parses to _00. A code with no matching member makes Enum.Parse
		/// throw ArgumentException.
		/// </summary>
		private void ResponceStatusCode(VWalletPinPadCommandEnum commandEnum)
        {
			if (commandEnum != VWalletPinPadCommandEnum.txReady)
            {
				
				string str = @"_" + messageListResponce.Where(w => w.TagField == VWalletFieldResEnum.respCodeResp).FirstOrDefault().Value;

				statusCode = (VWalletrespCodeRespEnum)Enum.Parse(typeof(VWalletrespCodeRespEnum), str);
			}
        }

        protected virtual void Initialize(byte[] response, VWalletPinPadCommandEnum commandEnum)
        {
			// A null reply throws an ArgumentException whose message names the command.
			if (response == null)
			{
				throw new ArgumentException($"Responce whith command {commandEnum.ToString()}");
			}

			// Replies under MinResponseLength bytes throw without a message.
			if (response.Length < MinResponseLength)
			{
				throw new ArgumentOutOfRangeException();
			}

			// The bytes are rendered with ByteArrayToStringHEX, passed to
			// CharacterSet.MessageASCI, and the resulting text is split on '|'. Split keeps empty
			// pieces, so the positions stay aligned.
			string[] message = CharacterSet.MessageASCI(response.ByteArrayToStringHEX()).Split(sep);

			// commandEnum must be one of the three templated commands. Any other command leaves
			// FirstOrDefault null, and reading TagValue then throws NullReferenceException.
			messageListResponce = TLVTagsModelVWResponse.FindAll(fa=>fa.Command == commandEnum).FirstOrDefault().TagValue;

			// Fewer pieces than positions leave the trailing fields empty. More pieces than
			// positions make the list indexer throw ArgumentOutOfRangeException.
			for (int i=0;i< message.Length;i++)
            {
				messageListResponce[i].Value = message[i];
            }

			// Must run after the loop, because it reads the respCodeResp value the loop has just
			// written.
			ResponceStatusCode(commandEnum);
        }
	}

	/// <summary>
	/// Exposes a parsed reply as a transaction. Every property recomputes from messageListResponce
	/// on each read, so Initialize must have run first.
	/// </summary>
	class VivaWalletTransactionResponce : VivaWalletResponce, IBaseTransaction
	{
		#region IBaseTransaction
		public Enums.CommunicationResult Result => throw new NotSupportedException();

		public bool IsFiscalReceiptRequired => true;

		public bool IsReceiptRequired => true;

		public bool CanBeVoided => true;

		/// <summary>
		/// Succeeds only when the parsed response code is _00, which comes from the text "00".
		/// </summary>
		public bool IsSucceed => statusCode == VWalletrespCodeRespEnum._00;

		/// <summary>
		/// The defaulted tag is in none of the templates, so those four arguments come back as
		/// empty strings. merchantReceiptText and address are filled only for last-receipt replies.
		/// </summary>
		public IMerchant Merchant => new MerchantStringResult(MerchantArgument(VWalletFieldResEnum.eftTidResp),
																												MerchantArgument(VWalletFieldResEnum.defaulted),
																												MerchantArgument(VWalletFieldResEnum.defaulted),
																												MerchantArgument(VWalletFieldResEnum.merchantReceiptText),
																												MerchantArgument(VWalletFieldResEnum.address),
																												MerchantArgument(VWalletFieldResEnum.defaulted),
																												MerchantArgument(VWalletFieldResEnum.defaulted));

		/// <summary>
		/// Reads the tag directly rather than through MerchantArgument, so the tag must exist in
		/// the chosen template. accNumberResp exists only in the sale template, and the same rule
		/// holds for PaymentSystem and CardHolderName.
		/// </summary>
		public string CardNumber => messageListResponce.Where(w => w.TagField == VWalletFieldResEnum.accNumberResp).FirstOrDefault().Value;

		public string CardInterfaceText => "";

		public string SignatureNeedText => "";

		public string PaymentSystem => messageListResponce.Where(w => w.TagField == VWalletFieldResEnum.cardTypeResp).FirstOrDefault().Value;

		/// <summary>
		/// CardholderName with a capital C is the sale template's tag; the last-receipt template
		/// uses cardholderName instead.
		/// </summary>
		public string CardHolderName => messageListResponce.Where(w => w.TagField == VWalletFieldResEnum.CardholderName).FirstOrDefault().Value;

		public int TransactionNumber => _transactionNumber;

		/// <summary>
		/// Parsed with the invariant culture. transactionDate exists in both reply templates, and
		/// an empty or unparseable value makes DateTime.Parse throw FormatException.
		/// </summary>
		public DateTime TransactionDateTime => DateTime.Parse(messageListResponce.Where(w => w.TagField == VWalletFieldResEnum.transactionDate).FirstOrDefault().Value, System.Globalization.CultureInfo.InvariantCulture);

		public decimal Amount => _amount;

		public decimal CashBack => decimal.Zero;

		public string TerminalIdentification => messageListResponce.Where(w => w.TagField == VWalletFieldResEnum.eftTidResp).FirstOrDefault().Value;

		public string TransactionTypeName => "";

		/// <summary>
		/// Goes through MerchantArgument, so a last-receipt reply, which lacks refNumResp, yields
		/// an empty string.
		/// </summary>
		public string ReferenceNumber => MerchantArgument(VWalletFieldResEnum.refNumResp);

		public string AutorizationCode => MerchantArgument(VWalletFieldResEnum.authCodeResp);

		/// <summary>
		/// Returns the value of the first field with the tag, or an empty string instead of null
		/// when the chosen template has no such tag.
		/// </summary>
		string MerchantArgument(VWalletFieldResEnum fieldResEnum)
		{
			var field = messageListResponce.FindAll(fa=>fa.TagField == fieldResEnum).FirstOrDefault();

			if (field != null)
				return field.Value;

			return "";
		}

		/// <summary>
		/// Sequence number taken from seqTxnNum: "000123" gives 123, while an empty or non-numeric
		/// value gives 0.
		/// </summary>
		int _transactionNumber
		{
			get
			{
				if (int.TryParse(MerchantArgument(VWalletFieldResEnum.seqTxnNum), out int result))
					return result;

				return 0;
			}
		}

		/// <summary>
		/// Commas become dots before parsing with the invariant culture, so "12,50" and "12.50"
		/// both give 12.50. An empty or unparseable value gives 0.
		/// </summary>
		decimal _amount {
			get
			{
				if (decimal.TryParse(MerchantArgument(VWalletFieldResEnum.amountResp).Replace(",", "."), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal result))
					return result;

				return decimal.Zero;
			}
		}

		/// <summary>
		/// Converts a field's text to T. When the string already is a T, as for string or object,
		/// it goes through Convert.ChangeType to the given type. Otherwise a TypeDescriptor
		/// converter for T is used, if it accepts the given source type. An empty value or a
		/// refused conversion returns default(T).
		/// </summary>
		T transactionValue<T>(VWalletFieldResEnum fieldResEnum, Type type)
		{
			string value = MerchantArgument(fieldResEnum);

			if (value != "")
			{
				if ((object)value is T)
				{
					return (T)Convert.ChangeType(value, type);
				}

				var convertor = System.ComponentModel.TypeDescriptor.GetConverter(typeof(T));

				if (convertor.CanConvertFrom(type))
				{
					return (T)convertor.ConvertFrom(value);
				}
			}

			return default(T);
		}
        #endregion
    }
}
