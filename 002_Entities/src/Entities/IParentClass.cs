/*
 * Contract for selectable objects that raise property-change notifications, expose their primary
 * key name and value, and let the key value be set.
 */
using System.ComponentModel;

namespace Entities
{
    public interface IParentClass : ISelected, INotifyPropertyChanged
    {
        string GetValue(string value);
        string GetPrimaryKeyName();
        string GetPrimaryKeyValue();
        void SetPrimaryKeyValue(string value);
    }
}
