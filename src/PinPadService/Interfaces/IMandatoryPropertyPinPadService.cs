/*
 * Internal contract that exposes only whether the pin pad has a printer.
 */
namespace PinPadService.Interfaces
{
    internal interface IMandatoryPropertyPinPadService
    {
        bool IsHasPrinter { get; }
    }
}
