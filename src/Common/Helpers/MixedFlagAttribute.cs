using System;

namespace Common.Helpers
{
    /// <summary>
    /// Marks an enum whose values are codes of the pin pad
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class MixedFlagAttribute : Attribute
    {
        public MixedFlagAttribute(int value = 0)
        {
            this.Value = value;
        }

        public int Value { get; }
    }
}
