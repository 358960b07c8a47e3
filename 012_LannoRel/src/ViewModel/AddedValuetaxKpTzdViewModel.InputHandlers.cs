/*
 * Handles two UI commands for this view model: edits in formatted text boxes and checkbox toggles
 * in a pop-up list. When a text box changes during Add or Copy, its trimmed value is checked and,
 * if the check passes, related data is loaded for that field. The value is then formatted into
 * DataEntity using the field info stored under the box's name. Checkbox toggles add or remove the
 * row in SelectedDC, keyed by gxht_no, and every transfer event ends by refreshing the selected
 * details.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using SeldaLix;
using CylaVio;
using Entities.WM.RiskControlEntities;
using Entities.PlatFormEntities;
using EvmeBex;
using ETRIMP_BusinessLogic;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class AddedValuetaxKpTzdViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// 格式器文本框值发生变化时
        /// </summary>
        /// <param name="b"></param>
        private void TextBox_TextChanged(ExCommandParameter b)
        {
            try
            {

                // Only events raised by a TextBox are handled; any other source is ignored without
                // error.
                if (((System.Windows.RoutedEventArgs)b.EventArgs).OriginalSource is TextBox)
                {
                    TextBox txt = (TextBox)((System.Windows.RoutedEventArgs)b.EventArgs).OriginalSource;

                    // Related data is looked up only while adding or copying, not in other
                    // statuses.
                    if (CurrentStatus == CurrentStatus.Add || CurrentStatus == CurrentStatus.Copy)
                    {
                        if (CheckFieldValue(txt.Name, txt.Text.Trim(), false, null, false))
                        {
                            LoadRelatedData(txt.Name, txt.Text.Trim());
                        }
                    }

                    // This is an exact type match, so other event kinds that reach this handler
                    // skip the formatting step.
                    if (b.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, txt, _filedsInfo[txt.Name]);
                    }
                }

            }
            catch (Exception ex)
            {
                // Failures are logged rather than rethrown, so a bad value cannot crash the UI
                // event.
                CommonFunctions.WriteExceptionLog(ex, ResourceHelper.DataDisplyFail);
            }
        }

        /// <summary>
        /// popwindow选中
        /// </summary>
        /// <param name="b"></param>
        private void TransferButton_Command(ExCommandParameter b)
        {
            DataTransferEventArgs e = b.EventArgs as DataTransferEventArgs;
            if (e.OriginalSource.GetType() == typeof(CheckBox))
            {
                CheckBox chk = (CheckBox)e.OriginalSource;
                kp_tzd_glxx obj_tzd = chk.DataContext as kp_tzd_glxx;
                if (obj_tzd.IsChecked)//添加选中
                {
                    // Both branches check the key first, so checking a row twice stores it once
                    // and unchecking an absent row does nothing.
                    if (!SelectedDC.ContainsKey(obj_tzd.gxht_no))
                    {
                        SelectedDC.Add(obj_tzd.gxht_no, obj_tzd);
                    }
                }
                else//移除选中
                {
                    if (SelectedDC.ContainsKey(obj_tzd.gxht_no))
                    {
                        SelectedDC.Remove(obj_tzd.gxht_no);
                    }
                }
            }

            // This refresh runs even when the event came from a control other than a CheckBox.
            RefreshSelectedDetails();
        }
    }
}
