/*
 * Internal command codes numbered from 1, so no member has value 0.
 */
namespace PinPadService.Enums
{
    enum DatecsExternalInternetCommandEnum
    {
        ReceiveData = 0x1,
        EventConfirm = 0x2,
        GetMaxMtu = 0x3
    }
}
