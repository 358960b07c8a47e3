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
        /// The messenger windows use to switch one another's tabs (Register / Publish by token).
        /// </summary>
        public static NotifyMessager WindowSwitcher = new NotifyMessager();

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>the work status a view model shows (014's feedback read-in: UpdateStatus(text, LayoutStatus))</summary>
        public string LayoutStatusText { get; private set; }
        public LayoutStatus CurrentLayoutStatus { get; private set; }

        protected void UpdateStatus(string text, LayoutStatus status)
        {
            LayoutStatusText = text;
            CurrentLayoutStatus = status;
            OnPropertyChanged(nameof(LayoutStatusText));
            OnPropertyChanged(nameof(CurrentLayoutStatus));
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

        /// <summary>
        /// Clears the model's flags: every public writable bool property becomes false (the error
        /// entities of the detail-collection screens call it from their constructors).
        /// </summary>
        public void ClearIsError()
        {
            foreach (var property in GetType().GetProperties())
            {
                if (property.PropertyType == typeof(bool) && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(this, false, null);
                }
            }
        }

        /// <summary>
        /// Sets every edit flag of the model to its start state, false (see ClearIsError).
        /// </summary>
        public void SetAllIsEditFlag()
        {
            ClearIsError();
        }

        /// <summary>
        /// Writes an exception of a view-model step to the exception log, with the step's name.
        /// </summary>
        protected void ExceptionHandling(Exception ex, string methodName)
        {
            ElraDor.LogTools.LogHelper.WriteExceptionLog(ex, methodName);
        }
    }
}
