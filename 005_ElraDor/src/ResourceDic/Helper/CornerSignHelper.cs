/*
 * Attached properties that put a CornerSignAdorner on a UIElement and show or hide it. Setting
 * Text to a non-empty string sets IsShowCornerSign to true, and an empty or null string sets it to
 * false. The IsShowCornerSign callback then finds or creates the element's adorner and changes its
 * visibility. FontSize and Margin are only stored here as attached values; nothing in this class
 * reads them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ElraDor.ResourceDic.Helper
{
    public class CornerSignHelper
    {
        public static readonly DependencyProperty IsShowCornerSignProperty =
          DependencyProperty.RegisterAttached("IsShowCornerSign", typeof(bool), typeof(CornerSignHelper),
          new PropertyMetadata(false, (d, e) =>
          {
              // A target that is not a UIElement keeps the stored flag but never gets an adorner.
              var element = d as UIElement;
              if (element == null)
              {
                  return;
              }
              // The callback runs only when the value changes, so the default of false alone never
              // creates an adorner.
              var adorner = GetCornerSignAdorner(element);
              if (adorner == null)
              {
                  return;
              }
              adorner.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;

          }));

        public static bool GetIsShowCornerSign(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsShowCornerSignProperty);
        }

        public static void SetIsShowCornerSign(DependencyObject obj, bool value)
        {
            obj.SetValue(IsShowCornerSignProperty, value);
        }

        private static CornerSignAdorner GetCornerSignAdorner(object d)
        {
            CornerSignAdorner adorner = null;
            // AdornerLayer.GetAdornerLayer searches up the visual tree. An element that is not yet
            // in a window has no layer, so the visibility change is dropped.
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer((System.Windows.Media.Visual)d);
            if (adornerLayer == null)
            {
                return null;
            }
            Adorner[] adorners = adornerLayer.GetAdorners((UIElement)d);
            if (adorners != null && adorners.Count() != 0)
            {
                // Only the first adorner on the element is checked. If it is not a
                // CornerSignAdorner, a new one is created and added.
                adorner = adorners.FirstOrDefault() as CornerSignAdorner;
            }
            if (adorner == null)
            {
                adorner = new CornerSignAdorner((UIElement)d);
                adornerLayer.Add(adorner);

            }
            return adorner;
        }

        public static readonly DependencyProperty TextProperty =
          DependencyProperty.RegisterAttached("Text", typeof(string), typeof(CornerSignHelper),
          new PropertyMetadata("锟斤拷锟絅锟斤拷", (d, e) =>
          {
              // For example, "VIP" turns the sign on, while "" or null turns it off.
              if (!string.IsNullOrEmpty((string)e.NewValue))
              {
                  SetIsShowCornerSign(d, true);
              }
              else
              {
                  SetIsShowCornerSign(d, false);
              }

          }));

        public static string GetText(DependencyObject obj)
        {
            return (string)obj.GetValue(TextProperty);
        }

        public static void SetText(DependencyObject obj, string value)
        {
            obj.SetValue(TextProperty, value);
        }

        public static readonly DependencyProperty FontSizeProperty =
          DependencyProperty.RegisterAttached("FontSize", typeof(int), typeof(CornerSignHelper),
          new PropertyMetadata(8));

        /// <summary>
        /// Typed as int, with a default of 8.
        /// </summary>
        public static int GetFontSize(DependencyObject obj)
        {
            return (int)obj.GetValue(FontSizeProperty);
        }

        public static void SetFontSize(DependencyObject obj, int value)
        {
            obj.SetValue(FontSizeProperty, value);
        }

        public static readonly DependencyProperty MarginProperty =
         DependencyProperty.RegisterAttached("Margin", typeof(Thickness), typeof(CornerSignHelper),
         new UIPropertyMetadata(new Thickness()));



        /// <summary>
        /// The default is a zero Thickness on all four sides.
        /// </summary>
        public static Thickness GetMargin(DependencyObject obj)
        {
            return (Thickness)obj.GetValue(MarginProperty);
        }
        public static void SetMargin(DependencyObject obj, Thickness value)
        {
            obj.SetValue(MarginProperty, value);
        }
    }
}
