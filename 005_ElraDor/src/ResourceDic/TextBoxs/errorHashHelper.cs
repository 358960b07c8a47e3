/*
 * Marks a Control as in error by giving it a red border, and undoes this when IsError turns false.
 * Both the brush and the minimum thickness are written with SetCurrentValue, which leaves any
 * binding on those properties in place.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace ElraDor.ResourceDic.TextBoxs
{
    public class ErrorHashHelper
    {
        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.RegisterAttached(
                "IsError", typeof(bool), typeof(ErrorHashHelper),
                new UIPropertyMetadata(false, OnIsErrorChanged));

        public static bool GetIsError(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsErrorProperty);
        }

        public static void SetIsError(DependencyObject obj, bool value)
        {
            obj.SetValue(IsErrorProperty, value);
        }

        private static void OnIsErrorChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            Control control = d as Control;
            if (e.NewValue == e.OldValue)
            {
                return;
            }
            // InvalidateProperty drops only the current value set here, so the style or local
            // border comes back instead of being overwritten.
            if ((bool)e.NewValue == false)
            {
                control.InvalidateProperty(Control.BorderThicknessProperty);
                control.InvalidateProperty(Control.BorderBrushProperty);
            }
            else
            {
                Thickness thickness = control.BorderThickness;
                // Only a thickness of zero on all four sides is raised to 1; an existing border
                // such as 0,0,0,2 keeps its size and only turns red.
                if (thickness.Equals(new Thickness(0)))
                {
                    control.SetCurrentValue(Control.BorderThicknessProperty, new Thickness(1));
                }
                control.SetCurrentValue(Control.BorderBrushProperty, new SolidColorBrush(Colors.Red));
            }
        }
    }
}
