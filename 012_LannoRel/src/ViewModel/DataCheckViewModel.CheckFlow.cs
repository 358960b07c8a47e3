/*
 * Drives the data-check window's check-and-save flow: it loads InfoCollections from a query, runs
 * the worker zLvYj8p4Qx to check, saves and rechecks, starts the next program through a
 * dispatcher, and stops the worker on close. Every method that starts the worker, except
 * StartCheckData, first returns while ErrorCount is above zero.
 */
using ElraDor.Helper;
using LannoRel.Model;
using SeldaLix;
using Entities.InvoiceEntities;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 检查数据窗口ViewModel
    /// </summary>
    public partial class DataCheckViewModel : ObservableObject
    {
        /// <summary>
        /// 通过Entity获得查询参数集合
        /// </summary>
        private void LoadInfoCollections()
        {
            // Builds a new collection from the query result on each call instead of adding to the
            // old one.
            InfoCollections = new ObservableCollection<DataCheckShowDataModel>(Fl3YFqmwFr.QueryData<DataCheckShowDataModel>("", Fl3YFqmwFr.GetSearchXMLName()));
        }

        /// <summary>
        /// 检测数据操作
        /// </summary>
        private void StartCheck()
        {
            try
            {
                // Any pending validation error stops the check without showing a message.
                if (ErrorCount > 0) return;
                //启动检测线程
                zLvYj8p4Qx.RunWorkerAsync();
            }
            catch (Exception exc)
            {
                // Re-enables the save button so the user can retry after the failure.
                BtnSaveClickIsEnable = true;
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// 异步线程处理调用方式
        /// </summary>
        private void StartNextApp()
        {

            Action dAction = () =>
            {
                // GetParameterHL is called inside the action, so it runs on newDispatcher's
                // thread.
                StartApp("BELMETRA_DeclarationEntry.exe", new object[] { GetParameterHL() });
            };
            // Invoke blocks the caller until StartApp returns.
            newDispatcher.Invoke(dAction);
        }

        /// <summary>
        /// 检测数据操作
        /// </summary>
        private void RecheckData()
        {
            if (ErrorCount > 0) return;
            //启动检测线程
            zLvYj8p4Qx.RunWorkerAsync();
        }

        /// <summary>
        /// 保存检测数据
        /// </summary>
        private void SaveData()
        {
            try
            {
                if (ErrorCount > 0)
                {
                    return;
                }
                // The save must succeed before UpdateCmcodeData runs, and the recheck starts only
                // after both succeed.
                if (SaveCheck())
                {
                    if (UpdateCmcodeData())
                    {
                        //启动检测线程
                        zLvYj8p4Qx.RunWorkerAsync();
                    }
                    else
                    {
                        ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "还有数据没有检测正确，不能执行保存！");
                    }
                }
                else
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "保存失败，请检查数据库连接！");
                }
            }
            catch (Exception exc)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, exc.ToString());
                
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void CloseWindow(Window window)
        {
            // This only requests cancellation, so a worker that is still busy is also disposed.
            zLvYj8p4Qx.CancelAsync();
            if (zLvYj8p4Qx.IsBusy)
            {
                zLvYj8p4Qx.Dispose();
            }
            if (window != null)
            {
                // Setting DialogResult closes a window opened with ShowDialog and returns false to
                // its caller.
                window.DialogResult = false;
            }
        }

        /// <summary>
        /// 开始检测数据
        /// </summary>
        private void StartCheckData()
        {
            IsCheckData = true;
            // Clears the previous result before the new run starts.
            CheckBgdItem = CheckBgdItem.空;
            CheckBgdStatus = CheckBgdStatus.Wait;
            //启动检测线程
            zLvYj8p4Qx.RunWorkerAsync();
        }
    }
}
