/*
 * Plays or stops the GrowAndFade storyboard from the control's resources whenever the Animating
 * dependency property changes, so XAML can drive the animation by binding a bool.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace ElraDor.UserControls
{
    /// <summary>
    /// ExportAnime.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExportAnime : UserControl
    {
        Storyboard _storyboard = null;
        public static readonly DependencyProperty AnimatingProperty = DependencyProperty.Register("Animating", typeof(bool), typeof(ExportAnime), new UIPropertyMetadata(false, OnAnimatingChanged));
        public ExportAnime()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which loads the XAML resources; the as-cast leaves
            // the field null if the resource isn't a Storyboard.
            _storyboard = FindResource("GrowAndFade") as Storyboard;
        }
        public bool Animating
        {
            get { return (bool)GetValue(AnimatingProperty); }
            set { SetValue(AnimatingProperty, value); }
        }
        public static void OnAnimatingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ExportAnime exportAnime = (ExportAnime)d;
            // Animating defaults to false, so nothing plays until it is first set to true.
            if ((bool)e.NewValue)
            {
                exportAnime._storyboard.Begin();
            }
            else
            {
                exportAnime._storyboard.Stop();
            }
        }
    }
}
