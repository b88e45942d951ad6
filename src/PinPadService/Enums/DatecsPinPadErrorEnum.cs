/*
 * Public error codes with explicit hex values running without gaps from 0x00 (NoError) to 0x34
 * (EndDay), each carrying a Display string key that is the member name prefixed with str.
 */
using Common.Helpers;

namespace PinPadService.Enums
{
    [MixedFlag]
    public enum DatecsPinPadErrorEnum
    {
        /// <summary>
        /// NoError is 0, which is also default(DatecsPinPadErrorEnum), so an unset field reads as
        /// no error.
        /// </summary>
        [Display("strNoError")]
        NoError = 0,
        /// <summary>
        /// GeneralError here is 0x01, while the Dsk and Raiffeisen GeneralError members use the
        /// same key strGeneralError with value 0x58.
        /// </summary>
        [Display("strGeneralError")]
        GeneralError = 0x01,
        [Display("strInvalidCommand")]
        InvalidCommand = 0x02,
        [Display("strInvalidParameter")]
        InvalidParameter = 0x03,
        [Display("strInvalidAddress")]
        InvalidAddress = 0x04,
        [Display("strInvalidValue")]
        InvalidValue = 0x05,
        [Display("strInvalidLength")]
        InvalidLength = 0x06,
        [Display("strNoPermition")]
        NoPermition = 0x07,
        [Display("strNoData")]
        NoData = 0x08,
        [Display("strTimeOut")]
        TimeOut = 0x09,
        [Display("strInvalidKey")]
        InvalidKey = 0x0A,
        [Display("strKeyUsageError")]
        KeyUsageError = 0x0B,
        [Display("strInvalidDevice")]
        InvalidDevice = 0x0C,
        [Display("strNoSupport")]
        NoSupport = 0x0D,
        [Display("strPinLimit")]
        PinLimit = 0x0E,
        [Display("strCommunicationError")]
        CommunicationError = 0x0F,
        [Display("strHardwareError")]
        HardwareError = 0x10,
        [Display("strInvalidCommandVersion")]
        InvalidCommandVersion = 0x11,
        /// <summary>
        /// Cancel (0x12) and Busy (0x26) share their keys strCancel and strBusy with the Dsk and
        /// Raiffeisen members, whose values are 7 and 8 instead.
        /// </summary>
        [Display("strCancel")]
        Cancel = 0x12,
        [Display("strInvalidSignature")]
        InvalidSignature = 0x13,
        [Display("strInvalidHeader")]
        InvalidHeader = 0x14,
        [Display("strInvalidPassword")]
        InvalidPassword = 0x15,
        [Display("strInvalidKeyFormat")]
        InvalidKeyFormat = 0x16,
        [Display("strSmartCardReaderError")]
        SmartCardReaderError = 0x17,
        [Display("strHalError")]
        HalError = 0x18,
        [Display("strNoKeyError")]
        NoKeyError = 0x19,
        [Display("strInvalidPinLenth")]
        InvalidPinLenth = 0x1A,
        [Display("strInvalidRemainder")]
        InvalidRemainder = 0x1B,
        [Display("strNoInitError")]
        NoInitError = 0x1C,
        [Display("strLimitError")]
        LimitError = 0x1D,
        [Display("strInvalidSequence")]
        InvalidSequence = 0x1E,
        [Display("strActionNoPermited")]
        ActionNoPermited = 0x1F,
        [Display("strNoTMK")]
        NoTMK = 0x20,
        [Display("strInvKek")]
        InvKek = 0x21,
        [Display("strDublicatedKey")]
        DublicatedKey = 0x22,
        [Display("strKeyboardError")]
        KeyboardError = 0x23,
        [Display("strKeybordCalibrationError")]
        KeybordCalibrationError = 0x24,
        [Display("strKBDBug")]
        KBDBug = 0x25,
        [Display("strBusy")]
        Busy = 0x26,
        [Display("strTampered")]
        Tampered = 0x27,
        [Display("strEmsr")]
        Emsr = 0x28,
        [Display("strAccept")]
        Accept = 0x29,
        [Display("strInvalidPAN")]
        InvalidPAN = 0x2A,
        [Display("strOutOfMemory")]
        OutOfMemory = 0x2B,
        [Display("strEMV")]
        EMV = 0x2C,
        [Display("strCryptograficError")]
        CryptograficError = 0x2D,
        [Display("strComRcv")]
        ComRcv = 0x2E,
        /// <summary>
        /// WrongVersion is 0x2F here but 1 in the Dsk and Raiffeisen error enums, though all use
        /// strWrongVersion.
        /// </summary>
        [Display("strWrongVersion")]
        WrongVersion = 0x2F,
        [Display("strNoPaper")]
        NoPaper = 0x30,
        [Display("strOverHeatError")]
        OverHeatError = 0x31,
        [Display("strNoConnected")]
        NoConnected = 0x32,
        [Display("strUseChip")]
        UseChip = 0x33,
        /// <summary>
        /// EndDay (0x34) is the highest code; DatecsTransactionEnum.EndDay is a separate member
        /// with value 0x0A, so casting between the two does not map one onto the other.
        /// </summary>
        [Display("strEndDay")]
        EndDay = 0x34,
    }
}
