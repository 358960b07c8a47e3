/*
 * An attached integer property caps a TextBox's content by its byte count in Encoding.Default
 * rather than by its character count. A nonzero limit hooks one shared static TextChanged handler,
 * and zero unhooks it. The handler reads the limit back from the control that raised the event, so
 * one handler serves every box. When the text grows past the limit, the handler drops the text
 * that was just added and pulls the caret back by the same length.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ElraDor.ResourceDic.TextBoxs
{
    /// <summary>
    /// TextBox最大长度行为
    /// </summary>
    public class TextHelper
    {
        /// <summary>
        /// 依赖属性：最大长度
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
           DependencyProperty.RegisterAttached("MaxLength", typeof(int), typeof(DecimalHelper), new UIPropertyMetadata(0, OnMaxLengthPropertyChanged));

        /// <summary>
        /// 读取最大长度的值
        /// </summary>
        /// <param name="obj">TextBox对象</param>
        /// <returns></returns>
        public static int GetMaxLength(DependencyObject obj)
        {
            // The default value is 0, which means no limit and no handler attached.
            return (int)obj.GetValue(MaxLengthProperty);
        }

        /// <summary>
        /// 设置最大长度的值
        /// </summary>
        /// <param name="obj">TextBox对象</param>
        /// <param name="value">设置的值</param>
        public static void SetMaxLength(DependencyObject obj, int value)
        {
            obj.SetValue(MaxLengthProperty, value);
        }

        /// <summary>
        /// 最大长度依赖属性值改变时触发事件
        /// </summary>
        /// <param name="d">依赖属性对象</param>
        /// <param name="e">原值和现值</param>
        private static void OnMaxLengthPropertyChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            //两者值相等时直接返回
            if (e.NewValue == e.OldValue)
            {
                // This is an early exit when the old and new values compare equal.
                return;
            }

            // The handler is hooked on TextBoxBase, the common base of text controls.
            var control = d as TextBoxBase;

            int newMax = (int)e.NewValue;
            // A value of 0 means no limit.
            if (newMax != 0)
            {
                // Removing the handler before adding it keeps a single subscription when the limit
                // changes between two nonzero values, for example from 10 to 20.
                control.TextChanged -= OnControlTextChanged;
                control.TextChanged += OnControlTextChanged;
            }
            else
            {
                // A zero limit turns the feature off by detaching the handler.
                control.TextChanged -= OnControlTextChanged;
            }
        }

        /// <summary>
        /// 控件文本改变时触发的事件
        /// </summary>
        /// <param name="d">依赖属性对象</param>
        /// <param name="e">路由事件参数</param>
        private static void OnControlTextChanged(object d, object e)
        {
            //转化成TextBox
            var control = d as TextBox;
            // A TextBoxBase that is not a TextBox is ignored.
            if (control == null)
            {
                return;
            }

            //定义一个变量，用于接收文本
            string text = null;
            //获取光标位置
            int selectionStart = control.SelectionStart;
            //获取最大长度
            int max = (int)control.GetValue(MaxLengthProperty);
            //获取字节数量
            int count = Encoding.Default.GetByteCount(control.Text);
            //设置一个累加器，对输入的字符进行同步运算
            int adder = 0;

            //判断字节数量小于等于最大长度时
            if (count <= max)
            {
                // Within the limit nothing changes; over it, the whole added chunk is removed
                // rather than trimmed to fit. For example, with a limit of 5, text "abc" and the
                // caret at 3, typing "xyz" gives 6 bytes. The change at offset 3 with length 3 is
                // removed, leaving "abc", and the caret moves to 6 − 3 = 3. Assigning Text raises
                // TextChanged again, but that pass returns here because the count is back within
                // the limit.
                return;
            }

            //循环遍历所有改变的文本
            foreach (var change in ((TextChangedEventArgs)e).Changes)
            {
                //累加新增的字符长度
                adder += change.AddedLength;
                //移除新增的字符
                text = control.Text.Remove(change.Offset, change.AddedLength);
            }

            //字符截取以后赋值给Text
            control.Text = text;
            //光标
            control.SelectionStart = Math.Max(selectionStart - adder, 0);
        }
    }
}
