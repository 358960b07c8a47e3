/*
 * A search box control: setting IsStartAnimation to true locks the text box and search button
 * against input and starts the searchStoryboard resource; only a change to true is acted on. On
 * load the text box takes focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl
{ 
    public partial class CompanySearch : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Defaults to false; WPF calls the callback only when the value actually changes, so
        /// setting true twice starts the storyboard once.
        /// </summary>
        public static readonly DependencyProperty IsStartAnimationProperty = DependencyProperty.Register("IsStartAnimation", typeof(bool), typeof(CompanySearch), new UIPropertyMetadata(false, new System.Windows.PropertyChangedCallback(IsStartAnimationChanged)));
        public bool IsStartAnimation
        {
            get { return (bool)this.GetValue(IsStartAnimationProperty); }
            set { this.SetValue(IsStartAnimationProperty, value); }
        }

        public static void IsStartAnimationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CompanySearch companySearch = (CompanySearch)d;
            if ((bool)e.NewValue)
            {
                // TryFindResource returns null when no resource has this key, in which case the
                // controls stay usable and nothing animates.
                Storyboard searchStoryboard = companySearch.TryFindResource("searchStoryboard") as Storyboard;
                if (searchStoryboard != null)
                {
                    // Read-only plus hit-test off blocks typing and clicking while the storyboard
                    // runs.
                    companySearch.textBox.IsReadOnly = true;
                    companySearch.textBox.IsHitTestVisible = false;
                    companySearch.btnSearch.IsHitTestVisible = false;
                    searchStoryboard.Begin();
                }
            }
        }

        public CompanySearch()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(FocdSearchBox);
        }

        private void FocdSearchBox(object sender, RoutedEventArgs e)
        {
            textBox.Focus();
        }
    }
}
