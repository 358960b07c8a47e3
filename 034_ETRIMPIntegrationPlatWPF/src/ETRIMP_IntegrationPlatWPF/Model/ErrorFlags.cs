using System.Reflection;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The "field is wrong" flags of the error entities (one public bool property per record
    /// field): sets every such flag of an entity at once, as their constructors do to start with
    /// no field marked.
    /// </summary>
    internal static class ErrorFlags
    {
        internal static void SetAll(object entity, bool value)
        {
            foreach (PropertyInfo property in entity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.PropertyType == typeof(bool) && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(entity, value, null);
                }
            }
        }
    }
}
