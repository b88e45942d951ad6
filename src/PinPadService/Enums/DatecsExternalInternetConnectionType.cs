/*
 * Internal connection-type codes 1 to 4; the default value 0 names no member.
 */
namespace PinPadService.Enums
{
    enum DatecsExternalInternetConnectionType
    {
        Tcp = 0x1,
        Udp = 0x2,
        TcpTls = 0x3,
        UdpTls = 0x4
    }
}
