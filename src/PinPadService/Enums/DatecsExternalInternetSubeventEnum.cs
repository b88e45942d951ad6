/*
 * Internal subevent codes 1 to 3; the value 0 matches no member.
 */
namespace PinPadService.Enums
{
    enum DatecsExternalInternetSubeventEnum
    {
        Open = 0x1,
        Close = 0x2,
        Send = 0x3
    }
}
