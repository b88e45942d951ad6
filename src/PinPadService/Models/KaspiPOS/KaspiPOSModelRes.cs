/*
 * Kaspi POS reply shapes for System.Text.Json: Error, Payment, and Status with its nested AddInfo
 * and ChequeInfo. The deserializer is called with default options, which match names
 * case-sensitively, so each property must match its JSON key exactly.
 */
namespace PinPadService.Models.KaspiPOS
{
    public class KaspiPOSModelRes
    {

        public class Error {
            public string? message { get; set; }
           
        }
        public class Payment
        {
            public string? processId { get; set; }
            public string? status { get; set; }
        }

        public class AddInfo
        {
            /// <summary>
            /// These three use PascalCase, so they bind only to PascalCase keys.
            /// </summary>
            public bool IsOffer { get; set; }
            public int LoanTerm { get; set; }
            public string? ProductType { get; set; }
        }

        public class ChequeInfo
        {
            public string? address { get; set; }
            /// <summary>
            /// The amount is text; KaspiPOSResponce keeps only the part before the first space.
            /// </summary>
            public string? amount { get; set; }
            public string? authorizationCode { get; set; }
            public string? bin { get; set; }
            public string? cardMask { get; set; }
            public string? city { get; set; }
            public string? date { get; set; }
            public string? hostResponseCode { get; set; }
            public string? icc { get; set; }
            public string? pinEntered { get; set; }
            public string? rrn { get; set; }
            public string? status { get; set; }
            public string? storeName { get; set; }
            /// <summary>
            /// Binds only to a JSON key spelled exactly "terminalld".
            /// </summary>
            public string? terminalld { get; set; }
            public string? method { get; set; }
            public string? orderId { get; set; }
        }

        public class Status
        {
            public string? processId { get; set; }
            public string? status { get; set; }
            /// <summary>
            /// Binds only to a key spelled exactly "transactionld".
            /// </summary>
            public string? transactionld { get; set; }

            public AddInfo? addInfo { get; set; }

            public ChequeInfo? chequeInfo { get; set; }
        }

    }
}
