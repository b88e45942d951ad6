namespace Common.Interfaces
{
    /// <summary>
    /// Operating systems on which a pin pad can be used
    /// </summary>
    public interface ISupportedOS
    {
    }
}
