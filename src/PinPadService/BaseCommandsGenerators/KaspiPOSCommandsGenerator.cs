using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.BaseCommandsGenerators
{
    internal class KaspiPOSCommandsGenerator : IPinPadCommandsGenerator
    {
    }
}
