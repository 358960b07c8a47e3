/*
 * Bundles the element that raised an event, that event's arguments and a bound parameter into one
 * object, so a command receives all three together.
 */
using System;
using System.Windows;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
	public class ExCommandParameter
	{
		DependencyObject _Sender;
		EventArgs _EventArgs;
		object _Parameter;

		public DependencyObject Sender
		{
			get { return _Sender; }
			set { _Sender = value; }
		}

		public EventArgs EventArgs
		{
			get { return _EventArgs; }
			set { _EventArgs = value; }
		}

		public object Parameter
		{
			get { return _Parameter; }
			set { _Parameter = value; }
		}
	}
}
