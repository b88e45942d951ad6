/*
 * Public device-model list numbered implicitly from Undefined at 0 to DualConnector2x at 16, so
 * inserting a member before the end shifts every value after it.
 */
namespace PinPadService.Enums
{
    public enum SupportedPinPadsEnum
    {
        Undefined,
        DatecsBluePad50,
        DatecsBluePad55,
        DatecsBluePad55Plus,
        DatecsBluePad5000,
        DatecsBlueCash50,
        VerifoneVx510,
        VerifoneVx520,
        VerifoneVx810,
        Ingenico,
        DskVerifoneVx520,
        RaiffeisenVerifoneVx520,
        IngenicoDesk5000,
        PaydroidProlin,
        K300,
        KaspiPOS,
        DualConnector2x    
    }
}
