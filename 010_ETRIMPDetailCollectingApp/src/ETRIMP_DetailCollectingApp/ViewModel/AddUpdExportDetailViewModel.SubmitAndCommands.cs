/*
 * Handles the export shipment detail form: saving the record, checking text boxes when they lose
 * focus, taking picks from the two code drop-down lists, and keeping the business type list in
 * step with its checkboxes. Submit writes the current DataEntity to BaseDBName and, on success,
 * refreshes the declaration data on DetailCollectingViewModel.instance. ControlLostFocus formats
 * and checks a typed value. The two IsBottomClick handlers copy a chosen list row into the entity
 * and then close the list. SelectYwlxs edits two parallel '；'-joined strings: I4FRirmjk2 holds
 * display names and DataEntity.ywlx holds codes.
 */
using DetailEntities.WM;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using System.Collections.Generic;
using Entities;
using System;
using System.Windows.Controls;
using System.Data;
using ETRIMP_ControlLibrary;
using System.Linq;
using TorvoNix;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 木材加工企业成品及剩余物料出厂明细单表列相关---导出
    /// </summary>
    public partial class AddUpdExportDetailViewModel : AddUpdBaseVM
    {
        protected override void Submit()
        {
            try
            {
                // Default values for the "ExportDetailDeclaration" set are filled in only when
                // isDeclare is false.
                if (!isDeclare)
                {
                    SetDefaultValue(DataEntity, "ExportDetailDeclaration");
                }
                var dic = GetDataDic(DataEntity, WflRaHbXcw);

                bool isSuccess = false;
                // A non-blank ClueEntity means an existing row, so that row is updated using
                // ClueEntityFiledsName as the key column. Otherwise a new row is inserted that
                // carries the entity's own ClueEntity value.
                if (!string.IsNullOrWhiteSpace(ClueEntity))
                {
                    dic[ClueEntityFiledsName] = ClueEntity;
                    isSuccess = FwaRQxluCy.UpdateData(dic, BaseDBName, ClueEntityFiledsName);
                }
                else
                {
                    dic[ClueEntityFiledsName] = DataEntity.ClueEntity;
                    // An insert counts as a success only when the returned count is above zero.
                    isSuccess = FwaRQxluCy.InsertData(dic, BaseDBName) > 0;
                }

                // The parent view is refreshed only after a successful write. Any exception goes
                // to MessageDxInfo, so nothing reaches the caller.
                if (isSuccess)
                    DetailCollectingViewModel.instance.GetExportDetailDeclarationData(DataEntity, ClueEntity);
            }
            catch (Exception ex)
            {
                MessageDxInfo(ex, "保存出口出厂信息");
            }
        }

        /// <summary>
        /// 业务类型失去焦点
        /// </summary>
        public ICommand LostFocusCommond => new RelayCommand<ExCommandParameter>(ControlLostFocus);

        /// <summary>
        /// 字段打开和关闭 商品代码
        /// </summary>
        public ICommand IsBottomClickCommandCmcode => new RelayCommand<ExCommandParameter>(IsBottomClick_Cmcode);

        /// <summary>
        /// Each read of these command properties builds a new RelayCommand.
        /// </summary>
        public ICommand IsBottomClickCommandSbCmcode => new RelayCommand<ExCommandParameter>(IsBottomClick_SbCmcode);

        /// <summary>
        /// 字段失去焦点 适用于检验
        /// </summary>
        /// <param name="e"></param>
        private void ControlLostFocus(ExCommandParameter e)
        {
            try
            {
                // Only TextBox sources are handled; any other control is ignored.
                if (e.Paramter is TextBox)
                {
                    TextBox txt = e.Paramter as TextBox;

                    #region 弹框页面处理
                    if (e.EventArgs is System.Windows.Input.KeyEventArgs)
                    {
                        System.Windows.Input.KeyEventArgs keyArgs = e.EventArgs as System.Windows.Input.KeyEventArgs;
                        // A key press other than Return on either code box returns early, so the
                        // box is not checked while the user is still typing.
                        if (keyArgs.Key != System.Windows.Input.Key.Return)
                        {
                            if ((txt).Name.Equals(CmcodeName))
                            {
                                return;
                            }
                            if ((txt).Name.Equals(SbCmcodeName))
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        // When focus leaves a code box while its drop-down list is open, the
                        // method returns, so a value picked from that list is not checked against
                        // half-typed text.
                        if ((txt).Name.Equals(CmcodeName) && IsBottomListOpenCmcode)
                        {
                            return;
                        }
                        if ((txt).Name.Equals(SbCmcodeName) && IsBottomListOpenSbCmcode)
                        {
                            return;
                        }
                    }
                    #endregion

                    // Text-change events skip formatting; other events format the value using this
                    // box's entry in _filedsInfo.
                    if (e.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, txt, _filedsInfo[(txt).Name]);
                    }

                    IsBottomListOpenCmcode = false;
                    IsBottomListOpenSbCmcode = false;

                    #region 格式化单元格录入的数据
                    if ((txt).Name.Equals(nameof(DataEntity.cmcode)) && !string.IsNullOrWhiteSpace((txt).Text))
                    {
                        // The cmcode text goes through Right with a width of 4 and a '0' fill;
                        // sbcmcode uses a width of 2. Blank text is left as it is.
                        DataEntity.cmcode = Right((txt).Text, 4, '0');
                    }
                    else if ((txt).Name.Equals(nameof(DataEntity.sbcmcode)) && !string.IsNullOrWhiteSpace((txt).Text))
                    {
                        DataEntity.sbcmcode = Right((txt).Text, 2, '0');
                    }
                    #endregion

                    // CheckforReturnResult runs only when FindInList accepts the name and text.
                    if (FindInList((txt).Name, (txt).Text, false, null, false))
                    {
                        CheckforReturnResult((txt).Name, (txt).Text);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageDxInfo(ex, "字段失去焦点");
            }
        }

        /// <summary>
        /// 商品代码字段打开底部 商品代码
        /// </summary>
        /// <param name="e"></param>
        private void IsBottomClick_Cmcode(ExCommandParameter e)
        {
            // Nothing happens when no row is selected in the cmcode list.
            if (BottomCollectionSelectedItemCmcode == null)
            {
                return;
            }
            if (e.EventArgs is System.Windows.Input.KeyEventArgs)
            {
                System.Windows.Input.KeyEventArgs keyArgs = e.EventArgs as System.Windows.Input.KeyEventArgs;
                // For key events only Return acts. The event is marked Handled so the key press is
                // not processed any further.
                if (keyArgs.Key != System.Windows.Input.Key.Return)
                {
                    return;
                }
                ((System.Windows.Input.KeyEventArgs)e.EventArgs).Handled = true;
            }

            // Both pop-up flags stay true only while the chosen name and the table defaults are
            // applied, and are reset to false afterwards.
            _isGetPopValueCmcode = true;
            _isGetPopValueSbCmcode = true;
            CmcodeText = BottomCollectionSelectedItemCmcode["cmname"].ToString();

            // The table defaults are taken from the entity's ddshipments, ddshipmentscode and
            // ddshipmentscode2 values.
            SetTableDefaultValue(out DataRow dr, DataEntity.ddshipments, DataEntity.ddshipmentscode, DataEntity.ddshipmentscode2);

            IsBottomListOpenCmcode = false;
            _isGetPopValueSbCmcode = false;
            _isGetPopValueCmcode = false;
        }

        /// <summary>
        /// 商品税目代码 字段打开底部 商品税目代码
        /// </summary>
        /// <param name="e"></param>
        private void IsBottomClick_SbCmcode(ExCommandParameter e)
        {
            if (BottomCollectionSelectedItemSbCmcode == null)
            {
                return;
            }
            if (e.EventArgs is System.Windows.Input.KeyEventArgs)
            {
                System.Windows.Input.KeyEventArgs keyArgs = e.EventArgs as System.Windows.Input.KeyEventArgs;
                if (keyArgs.Key != System.Windows.Input.Key.Return)
                {
                    return;
                }
                ((System.Windows.Input.KeyEventArgs)e.EventArgs).Handled = true;
            }

            // The code from the "sbcmcode" column goes into the entity, while the "cmname" column
            // becomes the shown text.
            _isGetPopValueSbCmcode = true;
            DataEntity.sbcmcode = (BottomCollectionSelectedItemSbCmcode["sbcmcode"].ToString());
            SbCmcodeText = (BottomCollectionSelectedItemSbCmcode["cmname"].ToString());
            IsBottomListOpenSbCmcode = false;
            _isGetPopValueSbCmcode = false;
        }

        public ICommand YwlxCheckedClickCommand => new RelayCommand(SelectYwlxs);

        /// <summary>
        /// 点击业务类型输入字符 删除最后一位'；'
        /// </summary>
        private void SelectYwlxs()
        {
            // Nothing happens when no business type item is current.
            if (H4ZR7HRtgw == null)
            {
                return;
            }

            if (H4ZR7HRtgw.Selected)
            {
                // Ticking a name that is already in the list changes nothing.
                if (I4FRirmjk2.Contains(H4ZR7HRtgw.Name))
                {
                    return;
                }
                // Selection is refused and unticked when the stored names, split on '；', give more
                // than two parts.
                if (I4FRirmjk2.IndexOf('；') > 0)
                {
                    string[] ywlxs = I4FRirmjk2.Split(new char[] { '；' });
                    // For example, "A；B" splits into two parts, so a third name is still accepted;
                    // "A；B；C" splits into three, so a fourth tick is undone.
                    if (ywlxs.Length > 2)
                    {
                        H4ZR7HRtgw.Selected = false;
                        return;
                    }
                }
                // The name is added to the shown list and the code to ywlx, each joined with '；'
                // unless its list is empty.
                BusinessType = string.IsNullOrWhiteSpace(I4FRirmjk2) ? H4ZR7HRtgw.Name : I4FRirmjk2 + "；" + H4ZR7HRtgw.Name;
                DataEntity.ywlx = string.IsNullOrWhiteSpace(DataEntity.ywlx) ? H4ZR7HRtgw.Code : DataEntity.ywlx + "；" + H4ZR7HRtgw.Code;
                return;
            }

            // When the item is unticked but its name is not in the list, nothing changes.
            if (!I4FRirmjk2.Contains(H4ZR7HRtgw.Name))
            {
                return;
            }

            if (I4FRirmjk2 == H4ZR7HRtgw.Name)
            {
                I4FRirmjk2 = "";
                DataEntity.ywlx = "";
            }
            else if (I4FRirmjk2.Contains(H4ZR7HRtgw.Name + "；"))
            {
                I4FRirmjk2 = I4FRirmjk2.Replace(H4ZR7HRtgw.Name + "；", "");
                DataEntity.ywlx = DataEntity.ywlx.Replace(H4ZR7HRtgw.Code + "；", "");
            }
            else
            {
                I4FRirmjk2 = I4FRirmjk2.Replace(H4ZR7HRtgw.Name, "");
                DataEntity.ywlx = DataEntity.ywlx.Replace(H4ZR7HRtgw.Code, "");
            }

            // Removing a last entry leaves a trailing separator. For example, removing B from
            // "A；B" gives "A；", which is trimmed here to "A". ywlx is trimmed the same way.
            if (I4FRirmjk2.Length > 0 && I4FRirmjk2.Substring(I4FRirmjk2.Length - 1, 1) == "；")
            {
                I4FRirmjk2 = I4FRirmjk2.Remove(I4FRirmjk2.Length - 1);
            }
            if (DataEntity.ywlx.Length > 0 && DataEntity.ywlx.Substring(DataEntity.ywlx.Length - 1, 1) == "；")
            {
                DataEntity.ywlx = DataEntity.ywlx.Remove(DataEntity.ywlx.Length - 1);
            }
            BusinessType = I4FRirmjk2;
        }
    }
}
