/*
 * Defines a user control that takes its look from a style keyed by its own type, plus an attached
 * MonthState property that any element can carry, read as After when unset.
 */
using System.Windows;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Interaction logic for UserCtrlMonthly.xaml
    /// </summary>
    public partial class UserCtrlMonthly : UserControl
    {
        public UserCtrlMonthly()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Makes WPF look up the default style under this type instead of UserControl's, so a theme
        /// style keyed by UserCtrlMonthly applies.
        /// </summary>
        static UserCtrlMonthly()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UserCtrlMonthly), new FrameworkPropertyMetadata(typeof(UserCtrlMonthly)));
        }

        #region MonthState
        public static readonly DependencyProperty MonthStateProperty =
                DependencyProperty.RegisterAttached("MonthState", typeof(MonthState), typeof(UserCtrlMonthly), new UIPropertyMetadata(MonthState.After));

        public static MonthState GetMonthState(DependencyObject obj)
        {
            return (MonthState)obj.GetValue(MonthStateProperty);
        }

        public static void SetMonthState(DependencyObject obj, MonthState value)
        {
            obj.SetValue(MonthStateProperty, value);
        }
        #endregion
    }
}
