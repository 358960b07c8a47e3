using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ElraDor.Helper
{
    /// <summary>
    /// Base class of the view models and models: raises PropertyChanged by name or by property expression.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callbacks by key through which one screen switches another's tab (the matching screen registers "Pp").
        /// </summary>
        public static readonly HomeWindowSwitcher WindowSwitcher = new HomeWindowSwitcher();

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var member = propertyExpression.Body as MemberExpression;
            OnPropertyChanged(member != null ? member.Member.Name : null);
        }
    }
}
