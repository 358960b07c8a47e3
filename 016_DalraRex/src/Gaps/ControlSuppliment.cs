using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace DalraRex
{
    /// <summary>
    /// The deep copy the adjustment's constructor makes of its declaration lines (AdjustmentViewModel.Constructor): a copy
    /// through serialization; a value whose type cannot be serialized is returned as it is.
    /// </summary>
    public static class ControlSuppliment
    {
        public static object DeepCopy(object value)
        {
            if (value == null) return null;
            if (value.GetType().IsSerializable)
            {
                using (var stream = new MemoryStream())
                {
                    var formatter = new BinaryFormatter();
                    formatter.Serialize(stream, value);
                    stream.Position = 0;
                    return formatter.Deserialize(stream);
                }
            }
            return value;
        }
    }
}
