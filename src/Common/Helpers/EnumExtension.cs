/*
 * Returns an enum value's Description attribute text, or the value's name when it has none.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Common.Helpers
{
    public static class EnumExtension
    {
        public static string GetEnumDescription(Enum value)
        {
            var description = value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>();

            return description == null ? value.ToString() : description.Description;
        }
    }
}
