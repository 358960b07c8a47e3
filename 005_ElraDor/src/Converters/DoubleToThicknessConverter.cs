/*
 * Turns a number into a Thickness whose sides are chosen by the converter parameter, read as the
 * name of a ThicknessBorder member, and reads one side back out of a Thickness. The public
 * interface methods only clean up their inputs, falling back to zero or to Left, and hand the
 * typed value and side choice to the private overloads that hold the per-member mapping.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Windows.Data;
using System.Runtime.CompilerServices;

namespace ElraDor.Converters
{
    /// <summary>
    /// 双精度转border
    /// </summary>
    [ValueConversion(typeof(double), typeof(Thickness))]
    public class DoubleToThicknessConverter : IValueConverter
    {
        private static DoubleToThicknessConverter _Instance;
        /// <summary>
        /// One shared converter, created on the first read of Instance and returned on every later
        /// read.
        /// </summary>
        public static DoubleToThicknessConverter Instance { [MethodImpl(MethodImplOptions.NoInlining)] get => _Instance ?? (_Instance = new DoubleToThicknessConverter()); }
        [MethodImpl(MethodImplOptions.NoInlining)] public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return new Thickness(0);
            }
            // The text form is parsed with the current culture, not the culture argument, so a
            // double or a numeric string both work; null or unparsable input gives a zero
            // Thickness.
            if (!double.TryParse(value.ToString(), out double paramvalue))
            {
                return new Thickness(0);
            }
            // Names match case-sensitively; a missing or unknown name falls back to Left, so 5
            // with no parameter gives Thickness(5,0,0,0).
            if (!Enum.TryParse(parameter + string.Empty, out ThicknessBorder border))
            {
                border = ThicknessBorder.Left;
            }
            return this.Convert(paramvalue, border);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }
            // Any input that is not a Thickness gives 0 instead of throwing.
            if (!(value is Thickness))
            {
                return 0;
            }
            Thickness thickness = (Thickness)value;
            if (!Enum.TryParse(parameter + string.Empty, out ThicknessBorder border))
            {
                border = ThicknessBorder.Left;
            }
            return this.ConvertBack(thickness, border);
        }
        /// <summary>
        /// Every side in the member's name gets the value and the rest stay 0, e.g. 3 with
        /// LeftRight gives Thickness(3,0,3,0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private Thickness Convert(double value, ThicknessBorder border)
        {
            switch (border)
            {
                case ThicknessBorder.Left: return new Thickness(value, 0, 0, 0);
                case ThicknessBorder.Top: return new Thickness(0, value, 0, 0);
                case ThicknessBorder.Right: return new Thickness(0, 0, value, 0);
                case ThicknessBorder.Bottom: return new Thickness(0, 0, 0, value);
                case ThicknessBorder.LeftTop: return new Thickness(value, value, 0, 0);
                case ThicknessBorder.LeftRight: return new Thickness(value, 0, value, 0);
                case ThicknessBorder.LeftBottom: return new Thickness(value, 0, 0, value);
                case ThicknessBorder.TopRight: return new Thickness(0, value, value, 0);
                case ThicknessBorder.TopBottom: return new Thickness(0, value, 0, value);
                case ThicknessBorder.RightBottom: return new Thickness(0, 0, value, value);
                case ThicknessBorder.LeftTopRight: return new Thickness(value, value, value, 0);
                case ThicknessBorder.LeftTopBottom: return new Thickness(value, value, 0, value);
                case ThicknessBorder.LeftRightBottom: return new Thickness(value, 0, value, value);
                case ThicknessBorder.TopRightBottom: return new Thickness(0, value, value, value);
                case ThicknessBorder.All: return new Thickness(value, value, value, value);
            }
            // A member, or a numeric parameter text, that matches no case yields a zero Thickness.
            return new Thickness(0);
        }
        [MethodImpl(MethodImplOptions.NoInlining)] private double ConvertBack(Thickness value, ThicknessBorder border)
        {
            // For several sides only the first named one is read, in the order Left, Top, Right,
            // Bottom, so TopBottom on Thickness(0,2,0,7) gives 2.
            switch (border)
            {
                case ThicknessBorder.Left: return value.Left;
                case ThicknessBorder.Top: return value.Top;
                case ThicknessBorder.Right: return value.Right;
                case ThicknessBorder.Bottom: return value.Bottom;
                case ThicknessBorder.LeftTop: return value.Left;
                case ThicknessBorder.LeftRight: return value.Left;
                case ThicknessBorder.LeftBottom: return value.Left;
                case ThicknessBorder.TopRight: return value.Top;
                case ThicknessBorder.TopBottom: return value.Top;
                case ThicknessBorder.RightBottom: return value.Right;
                case ThicknessBorder.LeftTopRight: return value.Left;
                case ThicknessBorder.LeftTopBottom: return value.Left;
                case ThicknessBorder.LeftRightBottom: return value.Left;
                case ThicknessBorder.TopRightBottom: return value.Top;
                case ThicknessBorder.All: return value.Left;
            }
            // A member matching no case reads back as 0.
            return 0;
        }
    }
}
