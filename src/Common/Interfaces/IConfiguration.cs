namespace Common.Interfaces
{
    /// <summary>
    /// Default settings of one way of communication with a pin pad
    /// </summary>
    public interface IConfiguration
    {
    }
}
