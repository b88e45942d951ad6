/*
 * The merchant's identification and contact details, each a read-only string.
 */
namespace Common.Interfaces
{
    public interface IMerchant
    {
        string MerchantIdentification { get; }
        string MerchantPhone { get; }
        string MerchantPostCode { get; }
        string MerchantTitle { get; }
        string MerchantAddress { get; }
        string MerchantCity { get; }
        string MerchantName { get; }
    }
}
