/*
 * Carries an event's source object, its event arguments and a bound parameter into a single
 * command call.
 */
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
	public class ExCommandParameter
	{
		public DependencyObject Sender
		{
			get;
			set;
		}

		public System.EventArgs EventArgs
		{
			get;
			set;
		}

		public object Parameter
		{
			get;
			set;
		}
	}
}
