/*
 * Sends HTTP requests to a pin pad or its cloud, and keeps the body of the last answer for Read.
 * Only the header overload of Write is supported: it builds the request on the address prefix plus
 * the url, copies the headers, sends the request synchronously and stores the body. The HttpClient
 * is created on first use, reused across requests and disposed by Close. Read returns an empty
 * array until the first Write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Common.Enums;
using Common.Interfaces;

namespace Common.Communicators
{
    /// <summary>
    /// A pin pad or its cloud reached over HTTP: each request goes to the address prefix followed by its url
    /// </summary>
    public class HttpCommunicator : ICommunicator
    {
        private readonly string addressPrefix;
        private HttpClient client;
        /// <summary>
        /// Starting empty means Read before any Write returns zero bytes, not null.
        /// </summary>
        private byte[] lastAnswer = new byte[0];

        public HttpCommunicator(string addressPrefix)
        {
            this.addressPrefix = addressPrefix;
        }

        public void Open()
        {
            if (this.client == null)
            {
                this.client = new HttpClient();
            }
        }

        public void Close()
        {
            this.client?.Dispose();
            this.client = null;
        }

        public void Write(byte[] data)
        {
            throw new NotSupportedException();
        }

        public void Write(byte[] data, int port)
        {
            throw new NotSupportedException();
        }

        public void Write(Dictionary<HttpRequestHeader, string> headers, RequestMethodEnum method, string url, byte[] body = null)
        {
            this.Open();
            var request = new HttpRequestMessage(new HttpMethod(method.ToString()), this.addressPrefix + url);
            if (body != null)
            {
                request.Content = new ByteArrayContent(body);
            }

            // WebHeaderCollection turns the enum keys into header names, such as ContentType into
            // "Content-Type". Null headers mean none.
            var names = new WebHeaderCollection();
            foreach (var header in headers ?? new Dictionary<HttpRequestHeader, string>())
            {
                names[header.Key] = header.Value;
            }

            foreach (var name in names.AllKeys)
            {
                // Content headers such as Content-Type are refused by the request headers, so they
                // go to the content. When there is no body, such a header is dropped.
                if (!request.Headers.TryAddWithoutValidation(name, names[name]))
                {
                    request.Content?.Headers.TryAddWithoutValidation(name, names[name]);
                }
            }

            // Blocks until the answer arrives. The body is stored whatever the status code, and
            // the answer is disposed after reading.
            using (var answer = this.client.SendAsync(request).GetAwaiter().GetResult())
            {
                this.lastAnswer = answer.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// The body of the last answer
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
