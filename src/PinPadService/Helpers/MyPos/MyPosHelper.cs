/*
 * Reassembles terminal replies into key/value messages. Incoming bytes accumulate in
 * BufferResponse. Each frame starts with a two-byte big-endian length that counts the prefix
 * itself. Once the summed frame lengths match the buffer, every frame is decoded as CRLF-separated
 * KEY=value lines into a dictionary keyed by MyPosPropertyEnum. A message whose STAGE is 5
 * completes the reply through ConfirmReading and records purchase data or the status SID.
 * GenerateSID and GetUpdateDate build request SIDs carrying a timestamp and flag an update when it
 * is over 24 hours old.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PinPadService.Enums.MyPos;
using PinPadService.Enums;
using Common.Helpers;
using Common.Enums;
using Common.Interfaces;
using Common;

namespace PinPadService.Helpers.MyPos
{
    public class MyPosHelper : IResponse
    {
        /// <summary>
        /// Set only when a stage-5 message is parsed; the service keeps reading until it turns
        /// true.
        /// </summary>
        public bool ConfirmReading { get; set; } = false;
        /// <summary>
        /// Length of each frame found in the buffer, prefix bytes included; rebuilt on every
        /// ConfirmRequest call.
        /// </summary>
        List<int> messageLengthList;
        List<byte> BufferResponse = new List<byte>();
        /// <summary>
        /// Running sum of frame lengths; equals the buffer size only when the buffer ends exactly
        /// on a frame boundary.
        /// </summary>
        int allLength = 0;
        bool IsFinishChek { get; set; } = false;
        public List<Dictionary<MyPosPropertyEnum, string>> ResponceLis { get; set; }
        public Dictionary<MyPosPropertyEnum, string> PurchaseProperty { get; set; }
        public int TimeOut { get; set; } = 0;
        /// <summary>
        /// Taken from SID_ORIGINAL of a stage-5 GET_STATUS message; InitProperty does not clear it.
        /// </summary>
        string OriginalSID { get; set; }
        public bool isNeedUpdate { get; set; }

        public bool Approves { get; internal set; }
        public string Exeption { get; internal set; }
        public string[] States => null;

        /// <summary>
        /// Resets reply tracking for a new query; PurchaseProperty, OriginalSID and isNeedUpdate
        /// are kept.
        /// </summary>
        public void InitProperty()
        {
            ResponceLis = new List<Dictionary<MyPosPropertyEnum, string>>();
            ConfirmReading = false;
            BufferResponse = new List<byte>();
            TimeOut = 0;
            allLength = 0;
        }

        /// <summary>
        /// Each call re-scans the whole buffer from its start, so frame lengths are recomputed as
        /// chunks arrive. A null chunk is ignored, and a chunk of two bytes or fewer is only
        /// buffered. Example: frames of 300 and 50 bytes arrive as one 350-byte chunk; the first
        /// prefix gives 300, the loop reads 50 at offset 300, the sum reaches 350 and the reply
        /// completes.
        /// </summary>
        public void ConfirmRequest(byte[] request)
        {
            if (request != null)
            {
                IsFinishChek = false;
                messageLengthList = new List<int>();
                allLength = 0;

                if (request.Length > 2)
                {
                    BufferResponse.AddRange(request);
                    LanghtDataHelper(GetMessageLength(BufferResponse.ToArray()));
                    var responseText = System.Text.Encoding.Default.GetString(BufferResponse.ToArray());
                    // Compares the frame total with the character count of the decoded buffer.
                    if (allLength == responseText.Length)
                    {
                        CompleteResponse();
                    }
                    else
                        while (!IsFinishChek)
                        {
                            // Fewer than two bytes past the last known frame, or a frame running
                            // past the buffer end, means the reply is incomplete; the loop stops
                            // and waits for more data.
                            if (BufferResponse.Count - allLength >= 2)
                            {
                                byte[] ChekBuff = new byte[BufferResponse.Count - allLength];
                                Array.Copy(BufferResponse.ToArray(), allLength, ChekBuff, 0, BufferResponse.Count - allLength);
                                LanghtDataHelper(GetMessageLength(ChekBuff));

                                if (allLength == BufferResponse.Count)
                                {
                                    IsFinishChek = true;
                                    CompleteResponse();
                                }
                            }
                            else
                            {
                                IsFinishChek = true;
                            }
                        }
                }
                else
                    BufferResponse.AddRange(request);

            }
        }

        /// <summary>
        /// Parses every frame into ResponceLis, running CheckStatus on each; BufferResponse itself
        /// is kept until InitProperty.
        /// </summary>
        private void CompleteResponse()
        {
            ResultPreparation(BufferResponse.ToArray());
            foreach (var item in ResponceLis)
            {
                if (CheckStage(item) == 5)
                {
                    ConfirmReading = true;
                    PurchaseFiscalResult(item);
                }
            }
        }


        /// <summary>
        /// Compares METHOD with the enum member name. PURCHASE data is copied into a new
        /// dictionary, and a GET_STATUS message must carry SID_ORIGINAL or the lookup throws.
        /// </summary>
        private void PurchaseFiscalResult(Dictionary<MyPosPropertyEnum, string> Property)
        {
            if (Property[MyPosPropertyEnum.METHOD] == MyPosCommandEnum.PURCHASE.ToString())
            {
                PurchaseProperty = new Dictionary<MyPosPropertyEnum, string>();
                foreach (var item in Property)
                {
                    PurchaseProperty.Add(item.Key, item.Value);
                }
            }
            if (Property[MyPosPropertyEnum.METHOD] == MyPosCommandEnum.GET_STATUS.ToString())
            {
                OriginalSID = Property[MyPosPropertyEnum.SID_ORIGINAL];
            }
        }

        /// <summary>
        /// Throws if STAGE is missing or not an integer.
        /// </summary>
        private int CheckStage(Dictionary<MyPosPropertyEnum, string> item)
        {
            return Convert.ToInt32(item[MyPosPropertyEnum.STAGE]);
        }

        /// <summary>
        /// Builds "SID=" + ten random characters from lowercase letters and digits + "-" + the
        /// timestamp chosen by GetUpdateDate, which also sets isNeedUpdate.
        /// </summary>
        public string GenerateSID(string SIDoriginal = "")
        {
            var random = new Random();
            var SIDgen = new string(Enumerable.Repeat("abcdefghijklmnopqrstuvwxyz0123456789", 10)
                         .Select(s => s[random.Next(s.Length)]).ToArray());
            return "SID=" + SIDgen + "-" + GetUpdateDate(SIDoriginal);
        }

        /// <summary>
        /// Only a value with exactly one '-' is checked. Its second part must parse as dd.MM.yyyy
        /// HH:mm:ss and lie within 24 hours to be reused with isNeedUpdate false. Anything else,
        /// such as the empty default, which splits into one part, yields the current time and sets
        /// isNeedUpdate.
        /// </summary>
        public string GetUpdateDate(string SIDoriginal)
        {
            var splitSID = SIDoriginal.Split('-');
            if (splitSID.Length == 2)
            {
                try
                {
                    if (DateTime.Now > DateTime.ParseExact(splitSID[1], "dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture).AddHours(24))
                    {
                        isNeedUpdate = true;
                        return DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
                    }
                    else
                    {
                        isNeedUpdate = false;
                        return splitSID[1];
                    }
                }
                catch
                {
                    isNeedUpdate = true;
                    return DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
                }
            }
            else
            {
                isNeedUpdate = true;
                return DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
            }
        }

        /// <summary>
        /// Frame data starts two bytes in and is item - 2 long, then the position advances by the
        /// full item. With lengths 300 and 50, bytes 2–299 and then 302–349 are copied.
        /// </summary>
        private void ResultPreparation(byte[] Message)
        {
            int currentPos = 2;
            foreach (var item in messageLengthList)
            {
                byte[] ChekBuff = new byte[item - 2];
                Array.Copy(Message, currentPos, ChekBuff, 0, item - 2);
                currentPos += item;
                CreatePropertyList(ChekBuff);
            }
        }

        /// <summary>
        /// Splits each line at its first '='. The name must match a MyPosPropertyEnum member
        /// exactly or Enum.Parse throws, and a repeated name in one message makes Add throw. Lines
        /// without '=' are skipped.
        /// </summary>
        private void CreatePropertyList(byte[] byteMess)
        {
            var Property = new Dictionary<MyPosPropertyEnum, string>();

            var text = System.Text.Encoding.Default.GetString(byteMess);

            var lines = text.Split(new string[] { "\r\n" }, StringSplitOptions.None);

            foreach (var item in lines)
            {
                if (item.Contains("="))
                {
                    var separatorIndex = item.IndexOf('=');
                    var title = item.Substring(0, separatorIndex);
                    var key = (MyPosPropertyEnum)Enum.Parse(typeof(MyPosPropertyEnum), title);
                    // Takes everything after the first '=', so "A=b=c" gives key A and value
                    // "b=c".
                    var value = item.Substring(separatorIndex + 1, item.Length - title.Length - 1);
                    Property.Add(key, value);
                }
            }
            ResponceLis.Add(Property);
            CheckStatus(Property);
        }

        /// <summary>
        /// Approves is reset first and set for status 0 or 29; otherwise Exeption gets the text
        /// from ResultStatus. TIMEOUT and STATUS must both be present and numeric.
        /// </summary>
        public int CheckStatus(Dictionary<MyPosPropertyEnum, string> responceProperty)
        {
            Approves = false;
            TimeOut = Convert.ToInt32(responceProperty[MyPosPropertyEnum.TIMEOUT]);
            var responceStatus = Convert.ToInt32(responceProperty[MyPosPropertyEnum.STATUS]);

            if (responceStatus == 0 || responceStatus == 29)
                Approves = true;
            else
                Exeption = ResultStatus(responceStatus);
            return responceStatus;
        }

        /// <summary>
        /// Returns "SID_ORIGINAL=" with nothing after it when no status SID has been stored.
        /// </summary>
        public string GetOriginalSID()
        {
            return "SID_ORIGINAL=" + OriginalSID;
        }

        /// <summary>
        /// Codes not listed, such as 42, map to "UNKNOWN ERROR".
        /// </summary>
        public string ResultStatus(int Status)
        {
            switch (Status)
            {
                case -2: return "TERMINAL UPDATE IN PROGRESS";
                case 0: return "TIMEOUT";
                case 1: return "TERMINAL BUSY";
                case 2: return "SYNTAX ERROR";
                case 3: return "UNSUPPORTHED PARAM";
                case 4: return "UNSUPPORTHED METHOD";
                case 5: return "NO CARD FOUND";
                case 6: return "UNSUPPORTED CARD";
                case 7: return "CARD CHIP ERROR ";
                case 8: return "FALLBACK TO MAGSTRIPE";
                case 9: return "INVALID PIN";
                case 10: return "MAX PIN COUNT EXCEEDED";
                case 11: return "PIN CHECK ONLINE";
                case 12: return "HOST RECEIVE ERROR";
                case 13: return "USER CANCEL";
                case 14: return "INTERNAL ERROR (ANY)";
                case 15: return "COMMUNICATION ERROR";
                case 16: return "SSL ERROR";
                case 17: return "TRANSACTION NOT FOUND";
                case 18: return "REVERSAL NOT FOUND";
                case 19: return "INVALID AMOUNT";
                case 20: return "NOT COMPLETED LAST TX";
                case 21: return "NO PRINTER AVAILABLE";
                case 22: return "NO PAPER";
                case 23: return "INCORRECT PRINT_DATA";
                case 24: return "INCORECT LOGO INDEX";
                case 25: return "ACTIVATION REQUIRED";
                case 26: return "MANDATORY UPDATE REQUIRED";
                case 27: return "TERMINAL IS ALREADY ACTIVATED";
                case 28: return "TERMINAL ACTIVATION IS UNSUCCESSFUL";
                case 29: return "NO UPDATES FOUND";
                case 30: return "SOFTWARE UPDATE IS UNSUCCESSFUL";
                case 31: return "SOFTWARE UPDATE DO NOT WAIT HOST";
                case 32: return "SOFTWARE UPDATE WAIT HOST";
                case 33: return "DEACTIVATION UNSUCCESSFUL";
                case 34: return "OPTIONAL UPDATE REQUIRED";
                case 35: return "WRONG CODE";
                case 36: return "DEACTIVATION NOT FINISHED";
                case 37: return "FINGERPRINT NOT FOUND";
                case 38: return "UNSUPPORTED PROTOCOL VERSION";
                case 39: return "WRONG PREAUTH CODE";
                case 40: return "PREAUTH IS COMPLETED";
                case 41: return "REMOTELY ACTIVATED";
                case 47: return "INVALID PAN";
                case 48: return "INVALID EXPIRY DATE";
                case 49: return "WRONG PASSWORD";
                case 50: return "TRANSACTION FORBIDDEN";
                case 51: return "NEED PASSWORD";
                case 100: return "OK";
                default: return "UNKNOWN ERROR";
            }
        }

        private void LanghtDataHelper(int DataLength)
        {
            allLength += DataLength;
            messageLengthList.Add(DataLength);
        }

        /// <summary>
        /// Reads the first two bytes as big-endian through their hex text: 0x01 0x2C becomes
        /// "012C", which is 300.
        /// </summary>
        private int GetMessageLength(byte[] Message)
        {
            var messLength = new byte[2];
            Array.Copy(Message, 0, messLength, 0, 2);
            var length = BitConverter.ToString(messLength).Replace("-", "");
            return Convert.ToInt32(length, 16);
        }
    }
}
