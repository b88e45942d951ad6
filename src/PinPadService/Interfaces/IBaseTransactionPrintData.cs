namespace PinPadService.Interfaces
{
    /// <summary>
    /// A transaction whose data the pin pad prints on its own receipt
    /// </summary>
    public interface IBaseTransactionPrintData
    {
    }
}
