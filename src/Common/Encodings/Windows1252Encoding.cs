using System.Linq;

namespace Common.Encodings
{
    /// <summary>
    /// Code page 1252, which netstandard does not hold
    /// </summary>
    public class Windows1252Encoding : BaseEncoding
    {
        // the characters of 0x80-0x9F; the other bytes are those of Latin-1
        private const string HighControls = "€\u0081‚ƒ„…†‡ˆ‰Š‹Œ\u008DŽ\u008F\u0090‘’“”•–—˜™š›œ\u009DžŸ";

        public override byte[] GetBytes(string s)
        {
            return s.Select(c =>
            {
                var index = HighControls.IndexOf(c);
                return index >= 0 ? (byte)(0x80 + index) : c <= 0xFF ? (byte)c : (byte)'?';
            }).ToArray();
        }
    }
}
