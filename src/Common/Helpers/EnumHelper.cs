using System.Reflection;
using Common.Resources;

namespace Common.Helpers
{
    public static class EnumHelper<T> where T : struct
    {
        /// <summary>
        /// The localised text of the value's [Display] key, or its name where it has none
        /// </summary>
        public static string GetName(T value)
        {
            var display = typeof(T).GetField(value.ToString())?.GetCustomAttribute<DisplayAttribute>();

            return display == null ? value.ToString() : LocalizationService.GetValue(display.Key);
        }
    }
}
