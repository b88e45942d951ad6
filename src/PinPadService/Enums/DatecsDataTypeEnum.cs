/*
 * Internal data-type codes: 0, 1 and 2, then LogData jumps to 0x10 (16).
 */
namespace PinPadService.Enums
{
    enum DatecsDataTypeEnum
    {
        CommandResponse = 0,
        TransactionComplete = 1,
        IntermediateTransaction = 2,
        LogData = 0x10
    }
}
