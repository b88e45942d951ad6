namespace Common.Interfaces
{
    /// <summary>
    /// Socket that the pin pad asks the cash register to open to its bank host
    /// </summary>
    public interface ISocketCommunicator
    {
        bool Open(string address, int port);
        bool Close();
        bool Write(byte[] data);
        byte[] ReadResponse();
    }
}
