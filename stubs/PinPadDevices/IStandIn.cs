// Stand-ins for the payment terminals, bank hosts and clouds that this machine lacks.
namespace PinPadDevices
{
    /// <summary>
    /// A stand-in that the program starts by its mode
    /// </summary>
    public interface IStandIn
    {
        string Mode { get; }

        string Usage { get; }

        /// <summary>
        /// Serves until the process is stopped
        /// </summary>
        void Run(string[] args);
    }
}
