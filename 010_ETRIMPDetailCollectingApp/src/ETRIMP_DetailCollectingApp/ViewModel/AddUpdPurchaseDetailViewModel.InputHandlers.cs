/*
 * Handles input events from the purchase-detail edit view by checking and normalising text boxes,
 * taking a pick from a popup list, and toggling entries in a separator-joined type list.
 * TextInputCheckHandler branches on the text box name, compared against strings from GetString. It
 * writes padded or filtered values onto DataEntity through helper calls, then passes the name and
 * text to RsW75WSDT1 when nQ5ORqgCbPnZMjt74dnZ returns true. Both input handlers share
 * IsBottomListOpenCmcode: while it is set, non-key input on the box named by GetString(19970) is
 * ignored, and a popup pick clears it. UpdateBusinessType keeps QfNIN2EiUy, which holds names, and
 * DataEntity.ywlx, which holds codes, in step by adding or removing the matching entry in both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using DetailEntities.WM;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using TorvoNix;
using CylaVio;
using Entities;
using System.Windows;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// PurchaseDetailDeclarationEntity的维护界面VM
    /// </summary>
    public partial class AddUpdPurchaseDetailViewModel : AddUpdBaseVM
    {
        #region 方法

        /// <summary>
        /// 文本输入检查及格式化
        /// </summary>
        /// <param name="e"></param>
        private void TextInputCheckHandler(ExCommandParameter e)
        {
            // Exceptions go to StaticMethod.ExceptionSolve with a message from GetString(19774),
            // so nothing propagates to the view.
            try
            {
                if (e.Data is TextBox)
                {
                    var currentTextBox = e.Data as TextBox;
                    // On key events only Return continues for the box named by GetString(19970);
                    // every other box continues on any key.
                    if (e.Par is KeyEventArgs)
                    {
                        var keyArgs = e.Par as KeyEventArgs;
                        if (keyArgs.Key != Key.Return && currentTextBox.Name == GetString(19970))
                        {
                            return;
                        }
                    }
                    else if (currentTextBox.Name == GetString(19970) && IsBottomListOpenCmcode)
                    {
                        //下拉界面未关闭时不处理，避免重复录入
                        return;
                    }

                    // Formatting runs only for TextChanged. The _filedsInfo lookup by box name
                    // throws KeyNotFoundException for an unknown name, which the catch handles.
                    if (e.Par.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, currentTextBox, _filedsInfo[currentTextBox.Name]);
                    }
                    IsBottomListOpenCmcode = false;

                    if (currentTextBox.Name == GetString(6964) && !string.IsNullOrWhiteSpace(currentTextBox.Text))
                    {
                        // PadLeft fills to four characters and never truncates, so "7" becomes
                        // "0007" while "12345" stays as it is.
                        RP0FEYgQHRr3kb04sOxH(DataEntity, currentTextBox.Text.PadLeft(4, '0'));
                    }
                    else if (currentTextBox.Name == GetString(10024) && !string.IsNullOrWhiteSpace(currentTextBox.Text))
                    {
                        string currentStr = currentTextBox.Text;
                        // Any character outside 0-9 and A-Z clears the value and ends the handler
                        // before RsW75WSDT1. For example, "a1" is cleared because lowercase fails
                        // the check.
                        for (int length = 0; length < currentStr.Length; length++)
                        {
                            char currentChar = currentStr[length];
                            //只允许数字和大写字母
                            if ((currentChar < '0' || currentChar > '9') && (currentChar < 'A' || currentChar > 'Z'))
                            {
                                y5RRhJgQ6eDaKGsqTawh(DataEntity, string.Empty);
                                return;
                            }
                        }

                        if (currentTextBox.Text.Length != 0)
                        {
                            // A single character for which CpMqUsgQ1VlMtitNMAk0 is false gets "0"
                            // appended. Otherwise the value read back through wnZDmDgCZBvODfWX7Nfe
                            // is prefixed with "0" until it is two characters long.
                            if (currentTextBox.Text.Length == 1 && !CpMqUsgQ1VlMtitNMAk0(currentTextBox.Text[0]))
                            {
                                y5RRhJgQ6eDaKGsqTawh(DataEntity, currentTextBox.Text + "0");
                            }
                            else
                            {
                                while (((string)wnZDmDgCZBvODfWX7Nfe(DataEntity)).Length < 2)
                                {
                                    y5RRhJgQ6eDaKGsqTawh(DataEntity, "0" + (string)wnZDmDgCZBvODfWX7Nfe(DataEntity));
                                }
                            }
                        }

                        // This check runs after the padding above and clears the value, overriding
                        // that padding.
                        if (currentTextBox.Text.Length == 2 && CpMqUsgQ1VlMtitNMAk0(currentTextBox.Text[0]) && !CpMqUsgQ1VlMtitNMAk0(currentTextBox.Text[1]))
                        {
                            y5RRhJgQ6eDaKGsqTawh(DataEntity, string.Empty);
                        }
                    }
                    else if (currentTextBox.Name == GetString(31556) && !string.IsNullOrWhiteSpace(currentTextBox.Text))
                    {
                        //编码输入是否可用
                        if (currentTextBox.Text == GetString(32980))
                        {
                            // Only these two exact texts change IsTslEnabled; any other text
                            // leaves it as it was.
                            IsTslEnabled = false;
                        }
                        else if (currentTextBox.Text == GetString(34582))
                        {
                            IsTslEnabled = true;
                        }
                    }
                    else if (currentTextBox.Name == GetString(45422) && !string.IsNullOrWhiteSpace(currentTextBox.Text))
                    {
                        // The text passes through WJs3mpgQJRlDxCHZgUJI first, and its result is
                        // then left-padded to four characters with '0'.
                        rFeLuagQBBJCwIUvZFI3(DataEntity, ((string)WJs3mpgQJRlDxCHZgUJI(currentTextBox.Text)).PadLeft(4, '0'));
                    }

                    // Every text box that did not return earlier reaches this call, including
                    // boxes with no branch above.
                    if (nQ5ORqgCbPnZMjt74dnZ(this, currentTextBox.Name, currentTextBox.Text, false, null, false))
                    {
                        RsW75WSDT1(currentTextBox.Name, currentTextBox.Text);
                    }
                }
                else if (e.Data is System.Windows.Controls.Primitives.Popup)
                {
                    // Popup events skip the text checks and send a fixed name together with
                    // DataEntity.ywlxcode.
                    RsW75WSDT1(GetString(20254), DataEntity.ywlxcode);
                }
            }
            catch (Exception ex)
            {
                StaticMethod.ExceptionSolve(ex, GetString(19774));
            }
        }

        /// <summary>
        /// 商品编码Popup选中事件
        /// </summary>
        /// <param name="e"></param>
        private void CmcodePopupSelectHandler(ExCommandParameter e)
        {
            // With no selected row the call does nothing, even on Return.
            if (BottomCollectionSelectedItemCmcode == null)
            {
                return;
            }

            // Key events act only on Return and are marked Handled. Any other parameter type
            // selects straight away.
            if (e.Par is KeyEventArgs)
            {
                var keyArgs = e.Par as KeyEventArgs;
                if (keyArgs.Key != Key.Return)
                {
                    return;
                }
                keyArgs.Handled = true;
            }

            // _isGetPopValueCmcode stays set only while CmcodeText is assigned and hAh7C5A9SO
            // runs. Closing the list afterwards lets TextInputCheckHandler process the box again.
            _isGetPopValueCmcode = true;
            CmcodeText = BottomCollectionSelectedItemCmcode[GetString(19970)].ToString();
            hAh7C5A9SO(true, false);
            IsBottomListOpenCmcode = false;
            _isGetPopValueCmcode = false;
        }

        #endregion

        #region 特殊业务类型代码

        /// <summary>
        /// 根据当前业务类型的选中状态更新业务类型及显示
        /// </summary>
        private void UpdateBusinessType()
        {
            if (EHvIpNhp3G == null)
            {
                return;
            }

            string separator = GetString(10848);
            string typeName = (string)OVOcEigQ4S7OLYygoxR4(EHvIpNhp3G);
            string typeCode = (string)xBNVKJgQ0mq8GjTIgRKQ(EHvIpNhp3G);

            if (EHvIpNhp3G.Selected)
            {
                // Contains matches substrings, so a name contained inside an already listed name
                // also counts as present.
                if (QfNIN2EiUy.Contains(typeName))
                {
                    return;
                }
                // IndexOf > 0 ignores a comma in the first position.
                if (QfNIN2EiUy.IndexOf(',') > 0)
                {
                    string[] charArr = QfNIN2EiUy.Split(new char[] { ',' });
                    // Once the display text splits on ',' into two or more parts, the new item
                    // is deselected and the lists stay unchanged.
                    if (charArr.Length >= 2)
                    {
                        //最多只能选择两个
                        EHvIpNhp3G.Selected = false;
                        return;
                    }
                }
                // Names and codes are appended in the same order. For example, an empty list plus
                // "A" gives "A", and adding "B" then gives "A" + separator + "B".
                BusinessType = string.IsNullOrWhiteSpace(QfNIN2EiUy)
                    ? typeName
                    : string.Concat(QfNIN2EiUy, separator, typeName);
                DataEntity.ywlx = string.IsNullOrWhiteSpace(DataEntity.ywlx)
                    ? typeCode
                    : string.Concat(DataEntity.ywlx, separator, typeCode);
                return;
            }

            // Deselecting a name that is not listed changes nothing.
            if (!QfNIN2EiUy.Contains(typeName))
            {
                return;
            }

            // Replace removes every occurrence. Removing the last entry leaves a trailing
            // separator, which is trimmed below: "A" + separator + "B" minus "B" becomes "A" +
            // separator, then "A".
            if (QfNIN2EiUy == typeName)
            {
                QfNIN2EiUy = "";
                DataEntity.ywlx = "";
            }
            else if (QfNIN2EiUy.Contains(typeName + separator))
            {
                QfNIN2EiUy = QfNIN2EiUy.Replace(typeName + separator, "");
                DataEntity.ywlx = DataEntity.ywlx.Replace(typeCode + separator, "");
            }
            else
            {
                QfNIN2EiUy = QfNIN2EiUy.Replace(typeName, "");
                DataEntity.ywlx = DataEntity.ywlx.Replace(typeCode, "");
            }

            //去掉末尾的分隔符
            if (QfNIN2EiUy.Length > 0 && QfNIN2EiUy.Substring(QfNIN2EiUy.Length - 1, 1) == separator)
            {
                QfNIN2EiUy = QfNIN2EiUy.Remove(QfNIN2EiUy.Length - 1);
            }
            if (DataEntity.ywlx.Length > 0 && DataEntity.ywlx.Substring(DataEntity.ywlx.Length - 1, 1) == separator)
            {
                DataEntity.ywlx = DataEntity.ywlx.Remove(DataEntity.ywlx.Length - 1);
            }
            // The trimmed name list is written back to BusinessType only on the remove path.
            BusinessType = QfNIN2EiUy;
        }

        #endregion

        /// <summary>
        /// Returns the entry stored under id cast to string; a non-string entry makes the cast
        /// throw InvalidCastException.
        /// </summary>
        internal static string GetString(int id)
        {
            return (string)StringResources.HiddenStrings.Get(id);
        }
    }
}
