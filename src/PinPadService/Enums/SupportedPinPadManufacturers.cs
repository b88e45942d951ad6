/*
 * Public manufacturer list numbered implicitly from Undefined at 0 to Verifone at 10; inserting a
 * member renumbers every later one.
 */
namespace PinPadService.Enums
{
    public enum SupportedPinPadManufacturers
    {
        Undefined,
        Datecs,
        Borica,
        DSK,
        Raiffeisen,
        Ingenico,
        VivaWallet,
        MyPos,
        KaspiPOS,
        Inpas,
        Verifone
    }
}
