/*
 * Defines attached properties that XAML can set on any element. ShowClearButton and
 * CharacterCasing have no change callback, so they only store a value for whatever reads it.
 * IsReadOnly does more when it changes: on a loaded element, or on Loaded for an element that is
 * not loaded yet, SetReadOnly gathers the TextBox, ComboBox, DefinedComboBox and DatePicker
 * controls under the element. It then sets IsReadOnly on the text boxes and IsEnabled on the other
 * controls. A gathered control's own IsReadOnly value takes precedence, and the container's value
 * only supplies a fallback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using ElraDor.ResourceDic.Combobox;


namespace ElraDor.ResourceDic.Helper
{
    using DatePicker = System.Windows.Controls.DatePicker;
    public class TextBoxHelper
    {
        // 지우기 버튼 표시 여부를 bool값으로 저장한다.
        public static readonly DependencyProperty ShowClearButtonProperty = DependencyProperty.RegisterAttached("ShowClearButton", typeof(bool), typeof(TextBoxHelper), new UIPropertyMetadata(false));

        // 해당 객체의 bool값을 받아온다.
        public static bool GetShowClearButton(DependencyObject obj)
        {
            return (bool)obj.GetValue(ShowClearButtonProperty);
        }
        // 해당 객체의 bool값으로 설정한다.
        public static void SetShowClearButton(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowClearButtonProperty, value);
        }



        // 각 텍스트 box의 대소문자를 설정한다.
        public static readonly DependencyProperty CharacterCasingProperty = DependencyProperty.RegisterAttached("CharacterCasing", typeof(CharacterCasing), typeof(TextBoxHelper), new UIPropertyMetadata(CharacterCasing.Normal));

        // 해당 객체의 대소문자 상태 값을 받아온다.
        public static CharacterCasing GetCharacterCasing(DependencyObject obj)
        {
            return (CharacterCasing)obj.GetValue(CharacterCasingProperty);
        }
        // 해당 객체의 대소문자 상태 값을 설정한다.
        public static void SetCharacterCasing(DependencyObject obj, CharacterCasing value)
        {
            obj.SetValue(CharacterCasingProperty, value);
        }



        // 읽기 전용 여부를 bool?값으로 저장하고, 변경되면 하위 컨트롤에 적용한다.
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.RegisterAttached("IsReadOnly", typeof(bool?), typeof(TextBoxHelper), new UIPropertyMetadata(null, OnIsReadOnlyChanged));
        // 해당 객체가 있는 값을 받아온다.
        public static bool? GetIsReadOnly(DependencyObject obj)
        {
            return (bool?)obj.GetValue(IsReadOnlyProperty);
        }
        // 해당 객체의 여부 값을 설정한다.
        public static void SetIsReadOnly(DependencyObject obj, bool? value)
        {
            obj.SetValue(IsReadOnlyProperty, value);
        }
        /// <summary>
        /// Targets that are not a FrameworkElement are ignored, because they have neither IsLoaded
        /// nor Loaded. Before load, the child controls may not exist yet, so the work waits for the
        /// Loaded event.
        /// </summary>
        public static void OnIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = d as FrameworkElement;
            if (element != null)
            {
                if (element.IsLoaded)
                {
                    SetReadOnly(element, e.NewValue as bool?);
                }
                else
                {
                    // Removing before adding keeps a single handler even if the value changes
                    // several times before load. The handler is not removed here, so each later
                    // Loaded event applies the value again.
                    element.Loaded -= Element_Loaded;
                    element.Loaded += Element_Loaded;
                }
            }
        }
        private static void Element_Loaded(object d, object e)
        {
            FrameworkElement control = d as FrameworkElement;
            // The attached value is read at load time rather than captured earlier, so the last
            // value set before load is the one applied.
            SetReadOnly(control, GetIsReadOnly(control));
        }
        private static void SetReadOnly(object d, bool? e)
        {
            // Four lookups collect the child controls of each supported kind. Each kind gets its
            // own list because each one is handled differently below.
            List<TextBox> txtBoxList = ControlHelper.GetChildObjects<TextBox>((DependencyObject)d);
            List<ComboBox> comboBoxList = ControlHelper.GetChildObjects<ComboBox>((DependencyObject)d);
            List<DefinedComboBox> comboBox = ControlHelper.GetChildObjects<DefinedComboBox>((DependencyObject)d);
            List<DatePicker> dpList = ControlHelper.GetChildObjects<DatePicker>((DependencyObject)d);
            // The element itself joins the matching list, so IsReadOnly set directly on a TextBox,
            // ComboBox, DefinedComboBox or DatePicker also takes effect.
            if (d is TextBox)
            {
                txtBoxList.Add((TextBox)d);
            }
            else if (d is ComboBox)
            {
                comboBoxList.Add((ComboBox)d);
            }
            else if (d is DefinedComboBox)
            {
                comboBox.Add((DefinedComboBox)d);
            }
            else if (d is DatePicker)
            {
                dpList.Add((DatePicker)d);
            }
            if (txtBoxList != null)
            {
                // With null, each control gets its own attached value, or none. InvalidateProperty
                // drops only the current value that an earlier call set, so the control falls back
                // to its local, style or default value.
                if (e == null)
                {
                    txtBoxList.ForEach(control => SetCurrentOrInvalidate(control, TextBoxBase.IsReadOnlyProperty, TextBoxHelper.GetIsReadOnly(control)));
                    // Applying ! to a bool? keeps null. A combo box with no IsReadOnly of its own
                    // is therefore invalidated rather than enabled.
                    comboBoxList.ForEach(control => SetCurrentOrInvalidate(control, ComboBox.IsEnabledProperty, !TextBoxHelper.GetIsReadOnly(control)));
                    comboBox.ForEach(control => SetCurrentOrInvalidate(control, ComboBox.IsEnabledProperty, !TextBoxHelper.GetIsReadOnly(control)));
                    dpList.ForEach(control => SetCurrentOrInvalidate(control, DatePicker.IsEnabledProperty, !TextBoxHelper.GetIsReadOnly(control)));

                }

                else if (e.Value == true)
                {
                    // Each control's own attached value wins, and true is only the fallback.
                    // Example: if the container is true, a child TextBox whose own value is false
                    // stays editable, while a child with no value becomes read-only.
                    // SetCurrentValue leaves any binding or local value on the target property in
                    // place.
                    txtBoxList.ForEach(control => control.SetCurrentValue(TextBoxBase.IsReadOnlyProperty, TextBoxHelper.GetIsReadOnly(control) ?? true));
                    // Combo boxes and date pickers are switched through IsEnabled, so read-only
                    // means disabled. With no value of their own, !(null ?? true) gives false,
                    // which disables them.
                    comboBoxList.ForEach(control => control.SetCurrentValue(ComboBox.IsEnabledProperty, !(TextBoxHelper.GetIsReadOnly(control) ?? true)));
                    comboBox.ForEach(control => control.SetCurrentValue(ComboBox.IsEnabledProperty, !(TextBoxHelper.GetIsReadOnly(control) ?? true)));
                    dpList.ForEach(control => control.SetCurrentValue(DatePicker.IsEnabledProperty, !(TextBoxHelper.GetIsReadOnly(control) ?? true)));
                }
                else
                {
                    // This works like the true branch but falls back to false, so children without
                    // their own value become editable and enabled.
                    txtBoxList.ForEach(control => control.SetCurrentValue(TextBoxBase.IsReadOnlyProperty, TextBoxHelper.GetIsReadOnly(control) ?? false));
                    comboBoxList.ForEach(control => control.SetCurrentValue(ComboBox.IsEnabledProperty, !(TextBoxHelper.GetIsReadOnly(control) ?? false)));
                    comboBox.ForEach(control => control.SetCurrentValue(ComboBox.IsEnabledProperty, !(TextBoxHelper.GetIsReadOnly(control) ?? false)));
                    dpList.ForEach(control => control.SetCurrentValue(DatePicker.IsEnabledProperty, !(TextBoxHelper.GetIsReadOnly(control) ?? false)));
                }
            }
        }
        /// <summary>
        /// Used only by the null branch, where the value comes from each control's own IsReadOnly
        /// and may itself be null.
        /// </summary>
        private static void SetCurrentOrInvalidate(DependencyObject control, DependencyProperty property, bool? value)
        {
            if (value == null)
                control.InvalidateProperty(property);
            else
                control.SetCurrentValue(property, value.Value);
        }
    }
}
