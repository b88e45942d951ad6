namespace Common.Resources
{
    /// <summary>
    /// Names of the resource keys
    /// </summary>
    public static class Tags
    {
        public const string strNotSupportedFunction = nameof(strNotSupportedFunction);
    }
}
