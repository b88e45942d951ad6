/*
 * Internal enum numbering four command kinds from 0 to 3.
 */
namespace PinPadService.Enums
{
    enum BoricaPinPadCommandEnum
    {
        RequestApproval = 0,
        SendAmount = 1,
        SendAmountCashBack = 2,
        EndDay =3        
    }
}
