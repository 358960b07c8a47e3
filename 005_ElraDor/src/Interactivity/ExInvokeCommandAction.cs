using System;
using System.Windows;
using System.Windows.Input;

namespace ElraDor.Interactivity
{
    /// <summary>
    /// Resolves the command either from Command or by name from the attached control, then wraps
    /// sender, event args and CommandParameter into an ExCommandParameter.
    /// </summary>
    public class ExInvokeCommandAction : System.Windows.Interactivity.TriggerAction<DependencyObject>
    {
        private string commandName;

        /// <summary>
        /// Gets or sets the name of the command to trigger.
        /// </summary>
        /// <value>The name of the command to trigger.</value>
        public string CommandName
        {
            get
            {
                this.ReadPreamble();
                return this.commandName;
            }
            set
            {
                // Comparing through the getter runs ReadPreamble first; the Write calls only run
                // on an actual change, so assigning the same name does not notify.
                if (this.CommandName != value)
                {
                    this.WritePreamble();
                    this.commandName = value;
                    this.WritePostscript();
                }
            }
        }
        /// <summary>
        /// Command Dependency Property
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(ExInvokeCommandAction), null);
        /// <summary>
        /// Gets or sets the command to trigger. 
        /// </summary>
        /// <value>The command to trigger.</value>
        public ICommand Command
        {
            get
            {
                return (ICommand)this.GetValue(ExInvokeCommandAction.CommandProperty);
            }
            set
            {
                this.SetValue(ExInvokeCommandAction.CommandProperty, value);
            }
        }
        /// <summary>
        /// CommandParameter Dependency Property
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(ExInvokeCommandAction), null);
        /// <summary>
        /// Gets or sets the command parameter. 
        /// </summary>
        /// <value>The command parameter.</value>
        public object CommandParameter
        {
            get
            {
                return this.GetValue(ExInvokeCommandAction.CommandParameterProperty);
            }
            set
            {
                this.SetValue(ExInvokeCommandAction.CommandParameterProperty, value);
            }
        }
        /// <summary>
        /// Invokes the action. 
        /// </summary>
        /// <param name="parameter">The parameter to the action. If the action does not require a parameter, the parameter may be set to a null reference.</param>
        protected override void Invoke(object parameter)
        {
            ICommand command;
            ExCommandParameter commandParameter = null;
            if (this.AssociatedObject == null)//if controller doesn't specify an asscociate control
            {
                return;
            }
            // An explicitly set Command takes precedence; CommandName is only used when Command is
            // null.
            command = GetCommandFromStruts();
            CreateCommandParameter(ref commandParameter, ref parameter);
            if (command == null)//can't get a command
            {
                return;  
            }

            // The same wrapper object is passed to CanExecute and Execute, so the command receives
            // the sender, event details and CommandParameter together rather than the raw event
            // argument.
            if (command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
            return;
        }

        private ICommand GetCommandFromStruts()
        {
            ICommand command = null;
            if (this.Command != null)//if user specify command
            {
                command = this.Command;
                return command;
            }
            if (this.AssociatedObject == null)
            {
                return command;
            }
            Type associatedObjectType = this.AssociatedObject.GetType();
            System.Reflection.PropertyInfo[] properties = associatedObjectType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            int index = 0;
            while (index < properties.Length)
            {
                System.Reflection.PropertyInfo property = properties[index];
                // Matching is ordinal and case-sensitive, and only public instance properties
                // whose type is ICommand or derives from it are considered. The loop does not stop
                // on a match, so if several properties qualify the last one in reflection order
                // wins.
                if (typeof(ICommand).IsAssignableFrom(property.PropertyType) && string.Equals(property.Name, this.CommandName, StringComparison.Ordinal))
                {
                    // The property value is read at each invocation, so a command replaced on the
                    // control after attachment is picked up; a property holding null yields no
                    // command and Invoke returns without running anything.
                    command = (ICommand)property.GetValue(this.AssociatedObject, null);
                }
                ++index;
            }
            return command;
        }

        private void CreateCommandParameter(ref ExCommandParameter commandParameter, ref object parameter)
        {
            commandParameter = new ExCommandParameter();
            commandParameter.Sender = this.AssociatedObject;
            // Event arguments that are not EventArgs, or a null parameter, leave EventArgs null
            // rather than failing.
            commandParameter.EventArgs = parameter as EventArgs;
            commandParameter.Parameter = this.CommandParameter;
        }
    }

    public class ExCommandParameter
    {
        public DependencyObject Sender { get; set; }
        public EventArgs EventArgs { get; set; }
        public object Parameter { get; set; }

        /// <summary>The command's parameter, or the element that raised the event when none is given.</summary>
        public object FirstValue { get { return Parameter ?? Sender; } }

        /// <summary>The command's parameter under the name 010's SC export dialog reads (the element its XAML hands).</summary>
        public object CommandPara { get { return Parameter; } }

        /// <summary>Tab switchers that windows register by page name.</summary>
        public static System.Collections.Generic.Dictionary<string, ElraDor.Helper.HomeWindowSwitcher.WindowSwitcher> SwitcherDictionary =
            new System.Collections.Generic.Dictionary<string, ElraDor.Helper.HomeWindowSwitcher.WindowSwitcher>();
    }
}
