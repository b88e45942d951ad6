using System;

namespace Common.Helpers
{
    /// <summary>
    /// Resource key of the text of an enum value
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DisplayAttribute : Attribute
    {
        public DisplayAttribute(string key)
        {
            this.Key = key;
        }

        public string Key { get; }
    }
}
