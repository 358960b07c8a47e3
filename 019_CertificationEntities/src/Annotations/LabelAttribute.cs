using System;

namespace Annotations
{
    /// <summary>
    /// Tags a property with a label; the entities' lookup methods find their key, period and flag
    /// properties by it (for example "Key", "ss_ym", "SBFlag").
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LabelAttribute : Attribute
    {
        private readonly string _label;

        public LabelAttribute(string label)
        {
            _label = label;
        }

        public string GetLabel()
        {
            return _label;
        }
    }
}
