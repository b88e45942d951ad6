using System.Resources;

namespace Common.Resources
{
    public static class LocalizationService
    {
        private static readonly ResourceManager Strings =
            new ResourceManager("PinPadService.Common.Resources.Strings", typeof(LocalizationService).Assembly);

        /// <summary>
        /// Text of a resource key, or the key where there is none
        /// </summary>
        public static string GetValue(string key)
        {
            return Strings.GetString(key) ?? key;
        }
    }
}
