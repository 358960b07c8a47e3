/*
 * A text box with a title, an error popup and an edited flag, styled through a default style keyed
 * to its own type. OnApplyTemplate looks up the named template parts and saves the current Text as
 * a baseline. OnTextChanged then compares each edit against that baseline to keep IsTextChanged up
 * to date. Setting PopupText switches IsErrorHash and IsPopupOpen together. IsAllRow controls
 * Width in two ways: its change callback sets a fixed 680 or 340, and at template time Width is
 * bound to the ActualWidth of the nearest ScrollViewer ancestor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace ElraDor.ResourceDic.TextBoxs
{
    [
    TemplatePart(Name = "PART_ErrorPopup", Type = typeof(Popup)),
    TemplatePart(Name = "PART_ContentHost", Type = typeof(TextBox)),
    TemplatePart(Name = "PART_TitleTextBlock", Type = typeof(TextBlock)),
    TemplatePart(Name = "PART_ErrorTextBlock", Type = typeof(TextBlock))
    ]
    public partial class TitleTextBox : TextBox
    {
        #region Private Fields

        //툴팁을 오류메시지를 보여주는 라벨
        private TextBlock ElementErrorTextBlock;

        //오류창
        private Popup ElementErrorPopup;

        /// <summary>
        /// Taken from PART_TitleTextBlock in OnApplyTemplate; it is null if the template has no
        /// such part or the part is not a TextBlock.
        /// </summary>
        private TextBlock ElementTitleTextBlock;

        /// <summary>
        /// The Text value captured at the last OnApplyTemplate, used as the baseline in
        /// OnTextChanged; it stays null until the template has been applied.
        /// </summary>
        private string PreText;

        #endregion

        #region Public Dependency Properties

        /// <summary>
        /// The title settings default to a margin of 2 on every side, font size 14, NaN width and
        /// height (WPF's automatic sizing), left text alignment, right horizontal alignment and top
        /// vertical alignment.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(TitleTextBox), new UIPropertyMetadata(null));
        public static readonly DependencyProperty TitleEntityNameProperty = DependencyProperty.Register("TitleEntityName", typeof(string), typeof(TitleTextBox), new UIPropertyMetadata(null));
        public static readonly DependencyProperty TitleMarginProperty = DependencyProperty.Register("TitleMargin", typeof(Thickness), typeof(TitleTextBox), new FrameworkPropertyMetadata(new Thickness(2)));
        /// <summary>
        /// Registered as Int32, so a double assigned through SetValue or a style is rejected rather
        /// than converted.
        /// </summary>
        public static readonly DependencyProperty TitleFontSizeProperty = DependencyProperty.Register("TitleFontSize", typeof(Int32), typeof(TitleTextBox), new UIPropertyMetadata(14));
        public static readonly DependencyProperty TitleWidthProperty = DependencyProperty.Register("TitleWidth", typeof(double), typeof(TitleTextBox), new UIPropertyMetadata(double.NaN));
        public static readonly DependencyProperty TitleHeightProperty = DependencyProperty.Register("TitleHeight", typeof(double), typeof(TitleTextBox), new UIPropertyMetadata(double.NaN));
        public static readonly DependencyProperty TitleTextAlignmentProperty = DependencyProperty.Register("TitleTextAlignment", typeof(TextAlignment), typeof(TitleTextBox), new UIPropertyMetadata(TextAlignment.Left));
        public static readonly DependencyProperty TitleHorizontalAlignmentProperty = DependencyProperty.Register("TitleHorizontalAlignment", typeof(HorizontalAlignment), typeof(TitleTextBox), new UIPropertyMetadata(HorizontalAlignment.Right));
        public static readonly DependencyProperty TitleVerticalAlignmentProperty = DependencyProperty.Register("TitleVerticalAlignment", typeof(VerticalAlignment), typeof(TitleTextBox), new UIPropertyMetadata(VerticalAlignment.Top));

        /// <summary>
        /// Set only by OnTextChanged and reset to false whenever the template is applied again.
        /// </summary>
        public static readonly DependencyProperty IsTextChangedProperty = DependencyProperty.Register("IsTextChanged", typeof(bool), typeof(TitleTextBox), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(TitleTextBox), new UIPropertyMetadata(false));

        /// <summary>
        /// The default is empty and the callback runs only when the value actually changes, so a
        /// new control never opens the popup on its own.
        /// </summary>
        public static readonly DependencyProperty PopupTextProperty = DependencyProperty.Register("PopupText", typeof(string), typeof(TitleTextBox), new UIPropertyMetadata(string.Empty, new PropertyChangedCallback(OnPopupTextChanged)));

        /// <summary>
        /// Null means neither the change callback nor SetIsAllRowBinding touches Width.
        /// </summary>
        public static readonly DependencyProperty IsAllRowProperty = DependencyProperty.Register("IsAllRow", typeof(Nullable<bool>), typeof(TitleTextBox), new UIPropertyMetadata(null, new PropertyChangedCallback(OnIsAllRowChanged)));

        public static readonly DependencyProperty IsErrorHashProperty = DependencyProperty.Register("IsErrorHash", typeof(bool), typeof(TitleTextBox), new UIPropertyMetadata(false));

        public static readonly DependencyProperty ControlPaddingProperty = DependencyProperty.Register("ControlPadding", typeof(Thickness), typeof(TitleTextBox), new UIPropertyMetadata(default(Thickness)));

        #endregion

        static TitleTextBox()
        {
            // Makes WPF look up the default style and template under TitleTextBox instead of the
            // inherited TextBox style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TitleTextBox), new FrameworkPropertyMetadata(typeof(TitleTextBox)));
        }

        #region Public Properties

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string TitleEntityName
        {
            get { return (string)GetValue(TitleEntityNameProperty); }
            set { SetValue(TitleEntityNameProperty, value); }
        }

        public Thickness TitleMargin
        {
            get { return (Thickness)GetValue(TitleMarginProperty); }
            set { SetValue(TitleMarginProperty, value); }
        }

        public Int32 TitleFontSize
        {
            get { return (Int32)GetValue(TitleFontSizeProperty); }
            set { SetValue(TitleFontSizeProperty, value); }
        }

        public double TitleWidth
        {
            get { return (double)GetValue(TitleWidthProperty); }
            set { SetValue(TitleWidthProperty, value); }
        }

        public double TitleHeight
        {
            get { return (double)GetValue(TitleHeightProperty); }
            set { SetValue(TitleHeightProperty, value); }
        }

        public TextAlignment TitleTextAlignment
        {
            get { return (TextAlignment)GetValue(TitleTextAlignmentProperty); }
            set { SetValue(TitleTextAlignmentProperty, value); }
        }

        public HorizontalAlignment TitleHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(TitleHorizontalAlignmentProperty); }
            set { SetValue(TitleHorizontalAlignmentProperty, value); }
        }

        public VerticalAlignment TitleVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(TitleVerticalAlignmentProperty); }
            set { SetValue(TitleVerticalAlignmentProperty, value); }
        }

        public bool IsTextChanged
        {
            get { return (bool)GetValue(IsTextChangedProperty); }
            set { SetValue(IsTextChangedProperty, value); }
        }

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        public string PopupText
        {
            get { return (string)GetValue(PopupTextProperty); }
            set { SetValue(PopupTextProperty, value); }
        }

        public Nullable<bool> IsAllRow
        {
            get { return (Nullable<bool>)GetValue(IsAllRowProperty); }
            set { SetValue(IsAllRowProperty, value); }
        }

        public bool IsErrorHash
        {
            get { return (bool)GetValue(IsErrorHashProperty); }
            set { SetValue(IsErrorHashProperty, value); }
        }

        public Thickness ControlPadding
        {
            get { return (Thickness)GetValue(ControlPaddingProperty); }
            set { SetValue(ControlPaddingProperty, value); }
        }


        #endregion

        #region Event outer Factory

        /// <summary>
        /// Each part lookup uses an as cast, so a missing or wrongly typed part leaves its field
        /// null instead of throwing.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ElementErrorTextBlock = GetTemplateChild("PART_ErrorTextBlock") as TextBlock;
            ElementErrorPopup = GetTemplateChild("PART_ErrorPopup") as Popup;
            ElementTitleTextBlock = GetTemplateChild("PART_TitleTextBlock") as TextBlock;

            // Resets the baseline, so any text already present when the template is applied counts
            // as unchanged.
            PreText = (String)this.Text;
            IsTextChanged = false;

            // Runs after the parts are resolved, because the ancestor walk depends on the control
            // already being in the visual tree.
            SetIsAllRowBinding();
        }


        private void SetIsAllRowBinding()
        {
            // Walks up the visual tree until it finds a parent whose type is exactly ScrollViewer;
            // a subclass of ScrollViewer does not stop the walk, and reaching the root leaves
            // ParentControl null.
            DependencyObject ParentControl = (DependencyObject)VisualTreeHelper.GetParent(this);
            while (ParentControl != null)
            {
                if (ParentControl.GetType() == typeof(ScrollViewer))
                {
                    break;
                }
                else
                    ParentControl = (DependencyObject)VisualTreeHelper.GetParent(ParentControl);
            }

            // With no ScrollViewer ancestor or a null IsAllRow, no binding is made, and any fixed
            // width from OnIsAllRowChanged stays in place.
            if (ParentControl != null && IsAllRow != null)
            {
                if (IsAllRow.Value == true)
                {
                    // Full row: a ScrollViewer whose ActualWidth is 800 gives this box a Width of
                    // 800, and Width follows later resizes.
                    this.SetBinding(WidthProperty,
                    new Binding(FrameworkElement.ActualWidthProperty.Name)
                    {
                        Source = ParentControl
                    });
                }
                else
                {
                    // Same source, but the ActualWidth goes through GetHalfDoubleConverter before
                    // it becomes Width.
                    this.SetBinding(WidthProperty,
                    new Binding(FrameworkElement.ActualWidthProperty.Name)
                    {
                        Source = ParentControl,
                        Converter = new ElraDor.Converters.GetHalfDoubleConverter()
                    });
                }
            }
        }

        /// <summary>
        /// Runs only when IsAllRow changes, so setting the same value twice has no effect; a new
        /// value of null leaves Width as it is.
        /// </summary>
        private static void OnIsAllRowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TitleTextBox ControlTitle = (TitleTextBox)d;

            Nullable<bool> OldValue = (Nullable<bool>)e.OldValue;
            Nullable<bool> NewValue = (Nullable<bool>)e.NewValue;
            if (NewValue != null)
            {
                // Fixed sizes: true gives 680 and false gives 340, applied until
                // SetIsAllRowBinding binds Width during template application.
                if (NewValue.Value == true)
                    ControlTitle.Width = 680d;
                else
                    ControlTitle.Width = 340d;
            }
        }


        #endregion

        #region PopupText Factory

        /// <summary>
        /// Both the error flag and the popup state come from PopupText alone, so callers open or
        /// close the error display by setting one string.
        /// </summary>
        private static void OnPopupTextChanged(Object d, DependencyPropertyChangedEventArgs e)
        {

            TitleTextBox ControlTitle = (TitleTextBox)d;
            string OldValue = (String)e.OldValue;
            string NewValue = (String)e.NewValue;
            // Null and empty count the same and clear both flags; any other text, even a single
            // space, sets both to true.
            if (String.IsNullOrEmpty(NewValue))
            {
                ControlTitle.IsErrorHash = false;
                ControlTitle.IsPopupOpen = false;
            }
            else
            {
                ControlTitle.IsErrorHash = true;
                ControlTitle.IsPopupOpen = true;
            }
        }


        #endregion

        #region Event

        /// <summary>
        /// Compares against the saved baseline instead of the previous keystroke, so reverting an
        /// edit clears the flag. For example, with a baseline of "abc", typing "abcd" sets it to
        /// true and deleting the "d" sets it back to false.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // Before the template is applied PreText is null, Equals returns false, and any text
            // change marks the control as changed.
            if (!this.Text.Equals(PreText))
            {
                IsTextChanged = true;

            }
            else
            {
                IsTextChanged = false;
            }

            // The base call comes after the flag update, so TextChanged handlers already see the
            // new IsTextChanged value.
            base.OnTextChanged(e);
        }

        #endregion

        public TitleTextBox()
        {
            // Loads the XAML half of this partial class.
            InitializeComponent();
        }
    }
}
