/*
 * An attached boolean property switches decimal-number input on or off for an element. It does
 * this by editing the element's Interactivity behavior collection. Setting it to true adds a new
 * TextBoxBehavior configured for up to 25 integer digits and 5 decimal places, with a minus sign
 * allowed and no automatic padding of decimal places. Setting it back to false removes every
 * behavior whose exact type is TextBoxBehavior. All of this happens inside
 * OnIsDecimalPropertyChanged, which the dependency property system calls when the value changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace ElraDor.ResourceDic.TextBoxs
{
    /// <summary>
    /// TextBox小数点行为
    /// 小数点输入
    /// </summary>
    public class DecimalHelper
    {
        /// <summary>
        /// 字典
        /// </summary>
        private static Dictionary<TextBox, string> dic = new Dictionary<TextBox, string>();
        /// <summary>
        /// 小数点行为
        /// </summary>
        public static readonly DependencyProperty IsDecimalProperty =
            DependencyProperty.RegisterAttached("IsDecimal", typeof(bool), typeof(DecimalHelper), new PropertyMetadata(false, OnIsDecimalPropertyChanged));

        /// <summary>
        /// 读取是否启用小数输入
        /// </summary>
        public static bool GetIsDecimal(DependencyObject obj)
        {
            // The metadata default is false, so an element that never set the property reads false
            // and has no behavior added.
            return (bool)obj.GetValue(IsDecimalProperty);
        }

        /// <summary>
        /// 设置是否启用小数输入
        /// </summary>
        /// <param name="obj">对象</param>
        /// <param name="value">是否启用</param>
        public static void SetIsDecimal(DependencyObject obj, bool value)
        {
            // The change callback runs only when the stored value actually differs, so setting
            // true twice in a row adds just one behavior.
            obj.SetValue(IsDecimalProperty, value);
        }

        /// <summary>
        /// 依赖属性IsDecimal的值改变时触发的事件
        /// </summary>
        /// <param name="d">依赖属性对象</param>
        /// <param name="e">原值和现值</param>
        private static void OnIsDecimalPropertyChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            //获取行为集合
            var collection = Interaction.GetBehaviors((DependencyObject)d);

            //行为控件
            TextBoxBehavior bh = null;

            //获取行为集合中的所有数值处理的动作
            var hvs = from cc in collection where cc.GetType().Equals(typeof(TextBoxBehavior)) select cc;

            //判断新值
            if ((bool)e.NewValue)
            {
                //实例化行为控件
                bh = new TextBoxBehavior();
                //设置整数部分
                bh.Integer = 25;
                //设置小数部分
                bh.Decimal = 5;
                //数据类型设置
                bh.DataType = DataType.Decimal;
                //允许输入负号
                bh.CanMinus = true;
                //不自动补齐小数位
                bh.AutoPadDecimal = false;
                //向集合中添加行为
                collection.Add(bh);
            }

            else
            {
                //循环数值动作集合，将动作移除
                foreach (var hv in hvs.ToList())
                {
                    // The query is copied with ToList first because removing items while lazily
                    // enumerating the same collection would change the sequence being iterated.
                    collection.Remove(hv);
                }
            }
        }
    }
}
