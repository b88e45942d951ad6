/*
 * Wraps a deserialized Kaspi Status. CreateInstance builds the object and runs Initialize, which
 * fills the reference number and integer amount from chequeInfo.
 */
using Common;
using Common.Interfaces;
using PinPadService.Models.KaspiPOS;
using System;


namespace PinPadService.Models.KaspiPOS
{
    internal partial class KaspiPOSResponce : IResponse
    {
        public KaspiPOSModelRes.Status ResultStatus;
        public int Amount;

        public string[] States => new[] { ResultStatus?.status };

        public static T CreateInstance<T>(KaspiPOSModelRes.Status status) where T : KaspiPOSResponce, new()
        {
            T obj = new T();
            obj.Initialize(status);
            return obj;
        }

        protected virtual void Initialize(KaspiPOSModelRes.Status status)
        {
            ResultStatus = status;
            // A missing rrn is replaced with orderId, which also changes the status object passed
            // in.
            if (status.chequeInfo.rrn == null)
            {
                status.chequeInfo.rrn = status.chequeInfo.orderId;
            }
            // "250 x" gives 250. A null chequeInfo or amount throws NullReferenceException, and
            // "250.50" throws FormatException.
            var chectAmaount = status.chequeInfo.amount.Split(' ');
            Amount = Convert.ToInt32( chectAmaount[0]);

        }
    }
}
