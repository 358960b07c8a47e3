namespace SyneTia
{
	using ElraDor.ResourceDic.Windows;
	using Entities;
	using System;
	using System.CodeDom.Compiler;
	using System.Runtime.CompilerServices;
	using System.Runtime.Versioning;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Windows.Markup;
	using System.Windows.Media.Animation;

	public partial class ModifyOrAddSCCigaretteTaxFreeVerification : WinModification, IComponentConnector
	{
		internal TextBox ss_ym;
		internal TextBox sb_no;
		internal TextBox inv_no;
		internal TextBox ht_no;
		internal TextBox bgd_no;
		internal DatePicker lj_date;
		internal TextBox dlzm_no;
		internal TextBox hxd_no;
		internal ElraDor.ResourceDic.Combobox.DefinedComboBox cmcode;
		internal TextBox cmname;
		internal TextBox cmunit;
		internal TextBox ph;
		internal TextBox qnt;
		internal TextBox ms_usd_amt;
		internal TextBox ms_rmb_amt;
		internal TextBox zmzm_no;
		internal TextBox ymzm_no;
		internal TextBox note;
		internal TextBox sb_flag;
		internal TextBox sh_flag;
		internal TextBox flag;

		private bool _contentLoaded;
		
		// the obfuscator's runtime hook, declared nowhere (as Program.RuntimeHook): nothing to run
		private static void RuntimeHook(object window)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ModifyOrAddSCCigaretteTaxFreeVerification()
		{
			InitializeRuntime();
			RuntimeHook( this);
			InitializeComponent();
		}
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Window_Loaded( object e,  RoutedEventArgs o)
		{
			FocusKeyboard( ss_ym);
			SelectAllText( ss_ym);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void lj_date_CalendarClosed(object e, RoutedEventArgs o)
		{
			FocusElement(dlzm_no);
			SelectAllText(dlzm_no);
		}

        [MethodImpl(MethodImplOptions.NoInlining)] 
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]		
        public void InitializeComponent()
        {
			if (_contentLoaded)
				return;
			_contentLoaded = true;
			Uri e = new Uri((string)GetString( 12212), UriKind.Relative);
			LoadComponentFrom( this, e);
        }

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Delegate _CreateDelegate(Type delegateType, string handler)
		{
			return (Delegate)CreateDelegateFor( delegateType, this, handler);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch( connectionId)
			{ 
			case 1 :
				AddLoadedHandler( ((ModifyOrAddSCCigaretteTaxFreeVerification)(target)), new RoutedEventHandler( Window_Loaded));
				return;
			case 2 :
				ss_ym = (TextBox)target;
				return;
			case 3 :
				sb_no = (TextBox)target;
				return;
			case 4 :
				inv_no = (TextBox)target;
				return;
			case 5 :
				ht_no = (TextBox)target;
				return;
			case 6 :
				bgd_no = (TextBox)target;
				return;
			case 7 :
				lj_date = (DatePicker)target;
				AddCalendarClosedHandler( lj_date, new RoutedEventHandler( lj_date_CalendarClosed));
				return;
			case 8 :
				dlzm_no = (TextBox)target;
				return;
			case 9 :
				hxd_no = (TextBox)target;
				return;
			case 10 :
				cmcode = (ElraDor.ResourceDic.Combobox.DefinedComboBox)target;
				return;
			case 11 :
				cmname = (TextBox)target;
				return;
			case 12 :
				cmunit = (TextBox)target;
				return;
			case 13 :
				ph = (TextBox)target;
				return;
			case 14 :
				qnt = (TextBox)target;
				return;
			case 15 :
				ms_usd_amt = (TextBox)target;
				return;
			case 16 :
				ms_rmb_amt = (TextBox)target;
				return;
			case 17 :
				zmzm_no = (TextBox)target;
				return;
			case 18 :
				ymzm_no = (TextBox)target;
				return;
			case 19 :
				note = (TextBox)target;
				return;
			case 20 :
				sb_flag = (TextBox)target;
				return;
			case 21 :
				sh_flag = (TextBox)target;
				return;
			case 22 :
				flag = (TextBox)target;
				return;
			}
			_contentLoaded = true;
		}
	
        [MethodImpl(MethodImplOptions.NoInlining)]      
        internal static void InitializeRuntime()
        {            
            Bootstrap.Bootstrapper.Warmup();             
        }
		
		[MethodImpl(MethodImplOptions.NoInlining)]		
		internal static object FocusKeyboard( object e)
		{
			return Keyboard.Focus( ((IInputElement)(e)));
		}	

		[MethodImpl(MethodImplOptions.NoInlining)]		
		internal static void SelectAllText( object e)
		{
			((TextBoxBase)(e)).SelectAll();			
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]		
		internal static bool FocusElement( object e)
		{
			return ((UIElement)(e)).Focus();
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]		
		internal static object GetString( int e)
		{
			return StringResources.HiddenStrings.Get( e);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]		
		internal static void LoadComponentFrom( object e,  object o)
		{
			Application.LoadComponent( e, ((Uri)(o)));
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]		
		internal static object CreateDelegateFor( Type e,  object o,  object t)
		{
			return Delegate.CreateDelegate( e, o, ((string)(t)));
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]		
		internal static void AddLoadedHandler( object e,  object o)
		{
			((FrameworkElement)(e)).Loaded += ((RoutedEventHandler)(o));
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]		
		internal static void AddCalendarClosedHandler( object e,  object o)
		{
			((DatePicker)(e)).CalendarClosed += ((RoutedEventHandler)(o));			
		}		
	}
}
