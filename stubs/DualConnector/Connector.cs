// Stand-in for Inpas DualConnector 2.x, the Windows program that the cash register calls in-process: answers the payment request from its fields.
using System;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace DualConnector
{
    /// <summary>
    /// Takes &lt;request&gt;&lt;field id="N"&gt;..&lt;/field&gt;...&lt;/request&gt; and answers &lt;response&gt; with the amount, currency and
    /// terminal id of the request, its own reference number (counting up) and authorisation code, and the status:
    /// approved (1), or denied (16) when the amount ends in 99 minor units (e.g. 10.99)
    /// </summary>
    public class Connector
    {
        private static int referenceNumber;

        public string Exchange(string request)
        {
            var fields = XElement.Parse(request).Elements("field").ToDictionary(field => (int)field.Attribute("id"), field => field.Value);
            var amount = long.Parse(fields[0]);
            var reference = Interlocked.Increment(ref referenceNumber);
            var approved = amount % 100 != 99;

            return new XElement("response",
                Field(0, amount),
                Field(4, fields[4]),
                Field(6, DateTime.Now.ToString("yyyyMMddHHmmss")),
                Field(13, approved ? ((amount + reference) % 1000000).ToString("D6") : ""),
                Field(14, reference.ToString("D12")),
                Field(15, approved ? "00" : "05"),
                Field(19, approved ? "Approved" : "Declined"),
                Field(25, fields[25]),
                Field(26, fields[26]),
                Field(27, fields[27]),
                Field(39, approved ? 1 : 16)).ToString(SaveOptions.DisableFormatting);
        }

        private static XElement Field(int id, object value)
        {
            return new XElement("field", new XAttribute("id", id), value);
        }
    }
}
