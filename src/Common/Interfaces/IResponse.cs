/*
 * An answer that carries the state texts of the pin pad.
 */
namespace Common.Interfaces
{
    public interface IResponse
    {
        string[] States { get; }
    }
}
