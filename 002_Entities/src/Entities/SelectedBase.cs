/*
 * Holds a selection flag and raises PropertyChanged named "Selected" on every assignment, so bound
 * views refresh; subclasses can override NotifyPropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Entities.Annotations;

namespace Entities
{
    /// <summary>选中类基类.
    /// 
    /// </summary>
    public class SelectedBase : ISelected
    {
        /// <summary>选中.
        /// 默认值为否
        /// </summary>
        private bool _selected;
        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                // Raised even when the new value equals the old one, since no comparison is made.
                NotifyPropertyChanged("Selected");
            }
        }

        /// <summary>属性发生变化时的事件.
        /// 
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected internal virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying to a local keeps an unsubscribe between the null check and the call from
            // leaving it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
