// Stand-in for a Raiffeisen Bank Verifone Vx520 terminal: purchase, purchase with cash back and refund.
namespace PinPadDevices.DskRaiffeisen
{
    public class RaiffeisenTerminal : VerifoneTerminal
    {
        public override string Mode => "raiffeisen";

        protected override string TerminalId => "RBB00520";

        /// <summary>
        /// The DSK fields, then the merchant's: card type and additional data (the reference number)
        /// </summary>
        protected override IEnumerable<string> Fields(IDictionary<char, string> request, int number)
            => base.Fields(request, number).Append("R" + (IsVisa(number) ? "VISA" : "MASTERCARD")).Append("a" + number.ToString("000000000000"));
    }
}
