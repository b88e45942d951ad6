using System.Collections.Generic;
using System.Net;
using Common.Enums;

namespace Common.Interfaces
{
    /// <summary>
    /// Connection of the cash register with the pin pad
    /// </summary>
    public interface ICommunicator
    {
        void Open();
        void Close();
        void Write(byte[] data);
        void Write(byte[] data, int port);
        void Write(Dictionary<HttpRequestHeader, string> headers, RequestMethodEnum method, string url, byte[] body = null);
        byte[] Read();
        int ReadByte();
    }
}
