// Stand-in for a DSK Bank Verifone Vx520 terminal: purchase and purchase with cash back.
namespace PinPadDevices.DskRaiffeisen
{
    public class DskTerminal : VerifoneTerminal
    {
        public override string Mode => "dsk";

        protected override string TerminalId => "DSK00520";
    }
}
