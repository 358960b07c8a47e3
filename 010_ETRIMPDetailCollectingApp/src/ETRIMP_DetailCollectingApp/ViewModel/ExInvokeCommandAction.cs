/*
 * When its trigger fires, this action finds a command and runs it with an ExCommandParameter
 * holding the attached element, the event arguments and CommandParameter. The bound Command is
 * used when set. Otherwise the command is looked up by CommandName among the attached element's
 * public ICommand properties. CanExecute is checked before Execute.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Reflection;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
	public class ExInvokeCommandAction : TriggerAction<DependencyObject>
	{
		private string _command;

		public string CommandName
		{
			get
			{
				this.ReadPreamble();
				return _command;
			}
			set
			{
				// Reading CommandName calls ReadPreamble first. The write preamble and postscript
				// run only when the name actually changes.
				if (CommandName != value)
				{
					this.WritePreamble();
					_command = value;
					this.WritePostscript();
				}
			}
		}

		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
			"Command", typeof(ICommand), typeof(ExInvokeCommandAction), null);

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
			"CommandParameter", typeof(object), typeof(ExInvokeCommandAction), null);

		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		protected override void Invoke(object parameter)
		{
			if (this.AssociatedObject != null)
			{
				ICommand command = GetCommandFromCommandName();
				ExCommandParameter commandParameter = new ExCommandParameter();
				commandParameter.Parameter = GetValue(CommandParameterProperty);
				commandParameter.Sender = this.AssociatedObject;
				// Trigger arguments that are not EventArgs become null here.
				commandParameter.EventArgs = parameter as EventArgs;

				if (command != null)
				{
					if (command.CanExecute(commandParameter))
					{
						command.Execute(commandParameter);
					}
				}
			}
		}

		private ICommand GetCommandFromCommandName()
		{
			ICommand command = null;

			// A bound Command takes priority over CommandName, so reflection runs only when
			// Command is null.
			if (this.Command != null)
			{
				command = this.Command;
			}
			else if (this.AssociatedObject != null)
			{
				Type type = this.AssociatedObject.GetType();
				PropertyInfo[] commandProperties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
				foreach (PropertyInfo pi in commandProperties)
				{
					// The name match is ordinal and case-sensitive. The loop does not stop at a
					// match, so the last matching property found wins.
					if (typeof(ICommand).IsAssignableFrom(pi.PropertyType) && pi.Name.Equals(this.CommandName, StringComparison.Ordinal))
					{
						command = pi.GetValue(this.AssociatedObject, null) as ICommand;
					}
				}
			}

			return command;
		}
	}
}
