/*
 * Converts a string into the bytes of one code page.
 */
namespace Common.Encodings
{
    public abstract class BaseEncoding
    {
        public abstract byte[] GetBytes(string s);
    }
}
