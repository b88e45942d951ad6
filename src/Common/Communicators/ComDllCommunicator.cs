using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Text;
using Common.Enums;
using Common.Interfaces;

namespace Common.Communicators
{
    /// <summary>
    /// A pin pad program that the cash register calls in-process (Inpas DualConnector): its library is loaded by name at run time,
    /// and a request (XML text) is exchanged for its answer by one method of one of its types
    /// </summary>
    public class ComDllCommunicator : ICommunicator
    {
        private readonly string assemblyName;
        private readonly string typeName;
        private readonly string methodName;
        private object connector;
        private MethodInfo exchange;
        private byte[] lastAnswer = new byte[0];

        public ComDllCommunicator(string assemblyName = "DualConnector", string typeName = "DualConnector.Connector", string methodName = "Exchange")
        {
            this.assemblyName = assemblyName;
            this.typeName = typeName;
            this.methodName = methodName;
        }

        public void Open()
        {
            if (this.connector == null)
            {
                var type = Assembly.Load(new AssemblyName(this.assemblyName)).GetType(this.typeName, true);
                this.exchange = type.GetMethod(this.methodName, new[] { typeof(string) });
                this.connector = Activator.CreateInstance(type);
            }
        }

        public void Close()
        {
            this.connector = null;
        }

        /// <summary>
        /// Hands the request to the library and keeps its answer for Read()
        /// </summary>
        public void Write(byte[] data)
        {
            this.Open();
            var answer = (string)this.exchange.Invoke(this.connector, new object[] { Encoding.UTF8.GetString(data) });
            this.lastAnswer = Encoding.UTF8.GetBytes(answer);
        }

        public void Write(byte[] data, int port)
        {
            throw new NotSupportedException();
        }

        public void Write(Dictionary<HttpRequestHeader, string> headers, RequestMethodEnum method, string url, byte[] body = null)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The answer of the last request
        /// </summary>
        public byte[] Read()
        {
            return this.lastAnswer;
        }

        public int ReadByte()
        {
            throw new NotSupportedException();
        }
    }
}
