/*
 * Runs an ICommand when an interactivity trigger fires, and passes it an ExCommandParameter that
 * wraps the associated object, the trigger's event arguments and the bound CommandParameter. The
 * command comes from the Command property when that is set. Otherwise it is looked up by
 * reflection on the associated object, using CommandName. The command runs only if CanExecute
 * accepts the same wrapper.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
	public class ExInvokeCommandAction : TriggerAction<DependencyObject>
	{
		public static readonly DependencyProperty CommandProperty;

		public static readonly DependencyProperty CommandParameterProperty;

		private string commandName;

		public string CommandName
		{
			get
			{
				ReadPreamble();
				return commandName;
			}
			set
			{
				// Reading through the getter also calls ReadPreamble. Assigning an unchanged name
				// skips WritePreamble and WritePostscript.
				if (CommandName != value)
				{
					WritePreamble();
					commandName = value;
					WritePostscript();
				}
			}
		}

		public ICommand Command
		{
			get
			{
				return (ICommand)((DependencyObject)this).GetValue(CommandProperty);
			}
			set
			{
				((DependencyObject)this).SetValue(CommandProperty, (object)value);
			}
		}

		public object CommandParameter
		{
			get
			{
				return ((DependencyObject)this).GetValue(CommandParameterProperty);
			}
			set
			{
				((DependencyObject)this).SetValue(CommandParameterProperty, (object)value);
			}
		}

		protected override void Invoke(object parameter)
		{
			ICommand command = GetCommand();
			// Nothing runs when no command is found or when the action is not attached to an
			// element.
			if (command != null && ((TriggerAction<DependencyObject>)this).AssociatedObject != null)
			{
				// EventArgs ends up null when the trigger passes something that is not an
				// EventArgs.
				ExCommandParameter parameter2 = new ExCommandParameter
				{
					Sender = ((TriggerAction<DependencyObject>)this).AssociatedObject,
					Parameter = ((DependencyObject)this).GetValue(CommandParameterProperty),
					EventArgs = (parameter as EventArgs)
				};
				if (command.CanExecute(parameter2))
				{
					command.Execute(parameter2);
				}
			}
		}

		private ICommand GetCommand()
		{
			ICommand result = null;
			if (Command != null)
			{
				return Command;
			}
			if ((object)((TriggerAction<DependencyObject>)this).AssociatedObject != null)
			{
				Type type = ((TriggerAction<DependencyObject>)this).AssociatedObject.GetType();
				global::System.Reflection.PropertyInfo[] properties = type.GetProperties(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public);
				global::System.Reflection.PropertyInfo[] array = properties;
				for (int i = 0; i < array.Length; i++)
				{
					global::System.Reflection.PropertyInfo val = array[i];
					// The match is case-sensitive. A null CommandName matches no property. The
					// loop does not stop at a match, so a later match overwrites result.
					if (typeof(ICommand).IsAssignableFrom(val.PropertyType) && string.Equals(val.Name, CommandName, StringComparison.Ordinal))
					{
						result = (ICommand)val.GetValue(((TriggerAction<DependencyObject>)this).AssociatedObject, (object[])null);
					}
				}
			}
			return result;
		}

		static ExInvokeCommandAction()
		{
			// Both properties are registered with null metadata, so their values default to null.
			CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ExInvokeCommandAction), null);
			CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ExInvokeCommandAction), null);
		}
	}
}
