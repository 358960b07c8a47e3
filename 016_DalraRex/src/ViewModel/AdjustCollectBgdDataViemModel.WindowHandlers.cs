/*
 * Handles window events for this view model: checkbox clicks keep Lx1JAB2inO, keyed by the row's
 * jkbgd_ID as a string, in step with each row's IsChecked flag. The BGD handler checks and saves
 * exchange rates, then passes the collected data to a modal statistical inquiry window. The
 * progress-bar handler closes the wait window only once the bar is hidden.
 */
using ElraDor.Interactivity;
using DalraRex.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Entities;
using Entities.CustomsDeclaration;
using System.Data;
using DalraRex.ViewModel;
using ElraDor.Helper;
using System.Collections.Concurrent;

namespace DalraRex.ViewModel
{
    public partial class AdjustCollectBgdDataViemModel : ObservableObject
    {
        private void CheckBoxClick(ExCommandParameter param)
        {
            DataTransferEventArgs args = param.EventArgs as DataTransferEventArgs;
            // Only an exact CheckBox source updates the set; RefreshCheckAll at the end still runs
            // for every event.
            if (args.Source.GetType() == typeof(CheckBox))
            {
                CheckBox c = args.Source as CheckBox;
                AdjustEntity HeadEntity = c.DataContext as AdjustEntity;
                if (HeadEntity.IsChecked)
                {
                    // The key check makes repeated clicks idempotent: a row is stored once and
                    // removed only if present.
                    if (!Lx1JAB2inO.ContainsKey(Convert.ToString(HeadEntity.jkbgd_ID)))
                    {
                        Lx1JAB2inO.Add(Convert.ToString(HeadEntity.jkbgd_ID), HeadEntity);
                    }
                }
                else if (Lx1JAB2inO.ContainsKey(Convert.ToString(HeadEntity.jkbgd_ID)))
                {
                    Lx1JAB2inO.Remove(Convert.ToString(HeadEntity.jkbgd_ID));
                }
            }
            RefreshCheckAll();
        }
        private void ShowBGDWindows(Window win)
        {
            NcwJwr94Rr = "";
            // The scan stops at the first rate equal to zero and sets the validation text.
            foreach (HLModelEntity item in ComboBoxCollections_HL)
            {
                decimal hl = item.hl;
                if (Convert.ToDecimal(hl.ToString()) == 0)
                {
                    this.HlCheckErrowText = "汇率不能为0";
                    break;
                }
            }
            if (NcwJwr94Rr.Length > 0)
            {
                return;
            }
            // A negative result from InsertHLData is treated as a failed save, so the inquiry
            // window is not opened.
            int i = InsertHLData();
            if (i < 0)
            {
                this.HlCheckErrowText = "保存汇率失败";
                return;
            }
            this.CloseWaitWindow(win);
            WPF_StatisticalInquiry windows = new WPF_StatisticalInquiry();
            windows.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
            //将收集的数据发送到待执行窗口进行处理；
            AdjustTwoViewModel avm = (AdjustTwoViewModel)windows.DataContext;
            avm.DataCollectionOne = this.DataCollection;
            avm.CollectionsKzm_Cmcode = this.CollectionsKzm_Cmcode;
            avm.CollectionsSub_Cmcode = this.CollectionsSub_Cmcode;
            avm.CollectionsCmdy_Cmcode = this.CollectionsCmdy_Cmcode;
            avm.collections_Cmcode = this.Collections_Cmcode;

            avm.ComboBoxCollections_HL = this.ComboBoxCollections_HL;
            avm.DateTime = GpRJXhyTNA;
            avm.ckeck = this.ckeck;
            // StringBuilder.Remove changes the builder in place, so the final character is dropped
            // from _bgdNoBuilder itself as well as from bgdStr.
            avm.bgdStr = _bgdNoBuilder.Remove(_bgdNoBuilder.Length - 1, 1).ToString();
            avm.ImportBgd_noList = _importBgdNoList;
            avm.ExportBgd_noList = _exportBgdNoList;
            // LoadData runs after every property is assigned, before ShowDialog blocks until the
            // window closes.
            avm.LoadData();
            windows.ShowDialog();
        }
        private void CloseProgressBar(Window win)
        {
            // While the progress bar is visible, the wait window stays open.
            if (ProgressBarVisibility == Visibility.Visible)
            {
                return;
            }
            this.CloseWaitWindow(win);
        }
    }
}
