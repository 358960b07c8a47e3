/*
 * Handles the adjustment page's select-all over the grid rows, refreshing two bound collections,
 * and opening the item-code check dialog in three variants. SelectAll shows the wait indicator
 * through the UI dispatcher, rebuilds SelectedItemDic from the rows, sets each row's Selected
 * flag, and clears the indicator on success or failure. Each popup method closes the calling
 * window and builds a new check window whose owner is the first active window, if any. It then
 * copies lookup collections into that window's view model, sets AdjustPage to 2 and shows the
 * window modally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Entities;
using ElraDor;
using ElraDor.Helper;
using Entities.SC.PIMVerificationEntities;
using System.Collections.ObjectModel;
using ETRIMP_BusinessLogic;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 用品调整
    /// </summary>
    public partial class AdjustmentViewModel : ObservableObject
    {

        #region <<用品调整事件>>

        /// <summary>
        /// 全选/取消全选
        /// </summary>
        private void SelectAll(bool isSelected)
        {
            try
            {
                Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
                DispatcherOperation opt = dispatcher.BeginInvoke(new Action(() =>
                {
                    this.WaitImg = true;
                }));

                // Blocks until the UI thread has set WaitImg to true, so the indicator is on
                // before the selection work starts.
                opt.Wait();
                System.Threading.Thread.Sleep(80);
                // Clearing first means deselecting leaves the dictionary empty and selecting
                // rebuilds it with no stale entries.
                SelectedItemDic.Clear();
                if (isSelected)
                {
                    foreach (var item in this.DataCollection)
                    {
                        // A row whose primary key is not a string gives a null key here; if Add
                        // throws, the catch runs and no row's Selected flag is changed.
                        SelectedItemDic.Add(item.GetPrimaryKeyValue() as string, item);
                    }
                }

                // Flags are set on a list copy of the rows rather than by enumerating
                // DataCollection directly.
                List<ParentClass> queryList = this.DataCollection.ToList();
                queryList.ForEach(p => p.Selected = isSelected);

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.WaitImg = false;
                }));
            }
            catch (Exception e)
            {
                // Clears the indicator even when the work fails; the exception is only written to
                // the console.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.WaitImg = false;
                }));

                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// 刷新列表数据
        /// </summary>
        private void RefreshDataCollection(ObservableCollection<ParentClass> list)
        {
            // Both refresh methods pass the target collection and the new list to the same helper,
            // so bindings to the target collection keep working.
            DataGridQuickUpdate.CopyCollection(this.DataCollection, list);
        }

        /// <summary>
        /// 刷新列表数据
        /// </summary>
        private void RefreshJltzNotInCollection(ObservableCollection<ParentClass> list)
        {
            DataGridQuickUpdate.CopyCollection(this.JltzNotInCollection, list);
        }

        /// <summary>
        /// 弹出用品详情窗口
        /// </summary>
        private void PopupCmdyCodeCheck(Window window)
        {
            // The caller is closed before the owner is chosen, so FirstOrDefault may find no
            // active window and leave the dialog without an owner.
            window.Close();
            WPF_CmdyCodeCheck ww = new WPF_CmdyCodeCheck();
            ww.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive);
            // The as cast yields null if the window's DataContext is some other type.
            CmdyCodeCheckViewModel mm = ww.DataContext as CmdyCodeCheckViewModel;
            mm.CollectionsCmdy_Cmcode = this.CollectionsCmdy_Cmcode;
            mm.CollectionsSub_Cmcode = this.CollectionsSub_Cmcode;
            mm.CollectionsKzm_Cmcode = this.CollectionsKzm_Cmcode;
            mm.Collections_Cmcode = this.Collections_Cmcode;
            mm.AdjustPage = 2;

            ww.ShowDialog();
        }


        /// <summary>
        /// 弹出用品详情窗口
        /// </summary>
        private void PopupCmdyCodeCheckWithHl(Window window)
        {
            window.Close();
            WPF_CmdyCodeCheck ww = new WPF_CmdyCodeCheck();
            ww.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive);
            CmdyCodeCheckViewModel mm = ww.DataContext as CmdyCodeCheckViewModel;
            mm.CollectionsCmdy_Cmcode = this.CollectionsCmdy_Cmcode;
            mm.CollectionsSub_Cmcode = this.CollectionsSub_Cmcode;
            mm.CollectionsKzm_Cmcode = this.CollectionsKzm_Cmcode;
            mm.Collections_Cmcode = this.Collections_Cmcode;
            // Unlike PopupCmdyCodeCheck, this variant also passes the HL combo-box collection.
            mm.ComboBoxCollections_HL = this.ComboBoxCollections_HL;
            mm.AdjustPage = 2;

            ww.ShowDialog();
        }


        /// <summary>
        /// 弹出用品详情窗口
        /// </summary>
        private void PopupHlCheck(Window window)
        {
            window.Close();
            WPF_CmdyCodeCheck ww = new WPF_CmdyCodeCheck();
            ww.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive);
            CmdyCodeCheckViewModel mm = ww.DataContext as CmdyCodeCheckViewModel;
            // Only the HL collection is passed here, with IsOpenHlCkeckFlyout set to true before
            // the dialog is shown.
            mm.ComboBoxCollections_HL = this.ComboBoxCollections_HL;
            mm.IsOpenHlCkeckFlyout = true;
            mm.AdjustPage = 2;

            // ShowDialog blocks this method until the dialog is closed.
            ww.ShowDialog();
        }

        #endregion
    }
}
