/*
 * Reloads the risk-control grid from its first page and keeps earlier row selections. It shows the
 * wait indicator, fetches a page through QueryExecuteData and assigns the result on the UI thread.
 * Rows whose primary key is a key of SelectedDC are then re-marked as selected. Finally it
 * refreshes the column tree and pagination and clears the indicator.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ElraDor.Helper;
using ETRIMP_Common;
using Entities;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using ElraDor.Model;
using ElraDor.ViewModel;
using WelveLio;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Timers;
using ETRIMP_InterfaceClassLibraryLogic;
using ElraDor.ResourceDic.DataGridColumns;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCBaseViewModel : ObservableObject
    {
        /// <summary>
        /// 查询数据
        /// </summary>
        public void QueryData()
        {
            try
            {
                int RecordCount;

                string Sql = "";
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = true), new object[0]);
                Application.Current.Dispatcher.Invoke(new Action(() => PageCurrent = 1), new object[0]);

                ObservableCollection<ParentClass> collection = new ObservableCollection<ParentClass>();
                collection = QueryExecuteData(Sql, PageSize, PageCurrent, out RecordCount);
                Application.Current.Dispatcher.Invoke(new Action(() => DeclarationsCollection = collection), new object[0]);

                var allList = DeclarationsCollection.ToList();
                // When SelectedDC is empty, no row is marked.
                if (SelectedDC.Count > 0)
                {
                    foreach (var item in allList)
                    {

                        // A primary key that is not a string makes this cast throw, which sends
                        // control to the catch block.
                        if (SelectedDC.Keys.Contains((string)item.GetPrimaryKeyValue()))
                        {
                            item.Selected = true;
                        }
                    }
                }
                FillAllColToTreeView();
                PaginationWidgetMethod();
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false), new object[0]);
            }
            catch (Exception ex)
            {
                // The wait indicator is cleared here as well, so a failed query does not leave it
                // showing; the exception is logged and not rethrown.
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false), new object[0]);
                CommonFunctions.WriteExceptionLog(ex, "RiskControlBaseViewModel->QueryData()");
            }
        }
    }
}
