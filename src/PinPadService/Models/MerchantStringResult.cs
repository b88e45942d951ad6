/*
 * Immutable holder for merchant details given as strings: the constructor copies each argument
 * into a get-only property, and the values cannot change afterwards.
 */
using Common.Enums;
using Common.Interfaces;
using PinPadService.Enums;

namespace PinPadService.Models
{
  class MerchantStringResult : IMerchant
  {
    /// <summary>
    /// Arguments are stored as given, with no checks on null or empty strings.
    /// </summary>
    public MerchantStringResult(string merchantIdentification, string merchantPhone, string merchantPostCode, string merchantTitle, string merchantAddress, string merchantCity, string merchantName)
    {
      MerchantIdentification = merchantIdentification;
      MerchantPhone = merchantPhone;
      MerchantPostCode = merchantPostCode;
      MerchantTitle = merchantTitle;
      MerchantAddress = merchantAddress;
      MerchantCity = merchantCity;
      MerchantName = merchantName;
    }

    public string MerchantIdentification { get; }

    public string MerchantPhone { get; }

    public string MerchantPostCode { get; }

    public string MerchantTitle { get; }

    public string MerchantAddress { get; }

    public string MerchantCity { get; }

    public string MerchantName { get; }
  }
}
