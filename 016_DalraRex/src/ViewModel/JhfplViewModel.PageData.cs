/*
 * Builds the column list for the current entity and loads one page of records for it. GetColumns
 * picks a column template by the runtime type name of AsEntity and fills one of two column
 * collections. It relabels two columns by code and selects the first one, or calls QueryData when
 * no columns came back. LoadPageData shows the wait indicator and pages the input through ToQuery
 * with PageSize and PageCurrent. It hands the page to SelectProNew on the UI thread, re-marks rows
 * kept in selectedRows, then clears the indicator even when an exception is logged.
 */
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ResourceDic.DataGridColumns;
using TalviFen;
using DalraRex.Model;
using Newtonsoft.Json;
using HtmlAgilityPack;
using Entities.MatchingDocuments;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Entities;
using WelveLio;
using MahApps.Metro.Controls;

namespace DalraRex.ViewModel
{
    public partial class JhfplViewModel
        : ObservableObject
    {
        private void GetColumns()
        {
            // Only the GFCYFYDto type fills the second-tab collection; every other type fills
            // ColumnsDecalre, with the template name derived from the same type name.
            if (AsEntity.GetType().Name.Equals("GFCYFYDto"))
            {
                ColumnsTab2Decalre = new ObservableCollection<ColumnTemp>(_bizLogic.GetDeclareData<ColumnTemp>(Column_Export_AS_Table.GetTemplateDefinedName(AsEntity.GetType().Name), ""));
            }
            else
            {
                ColumnsDecalre = new ObservableCollection<ColumnTemp>(_bizLogic.GetDeclareData<ColumnTemp>(Column_Export_AS_Table.GetTemplateDefinedName(AsEntity.GetType().Name), ""));
            }

            // Renaming and default selection follow a different test than the fill above:
            // GFJHFPLDto works on ColumnsDecalre, and every other type, GFCYFYDto included, works
            // on ColumnsTab2Decalre.
            if (AsEntity.GetType().Name.Equals("GFJHFPLDto"))
            {
                if (ColumnsDecalre != null && ColumnsDecalre.Count > 0)
                {
                    foreach (var columnTemp in ColumnsDecalre)
                    {
                        // Columns are matched by ColumnCode, and only their display names change;
                        // every other column keeps its template name.
                        if (columnTemp.ColumnCode == "EXPORTCODE")
                        {
                            columnTemp.ColumnName = "保税工厂代码";
                        }
                        else if (columnTemp.ColumnCode == "EXPORT_NO")
                        {
                            columnTemp.ColumnName = "保税工厂编号";
                        }
                        
                    }

                    if (ColumnsDecalre.Count > 0)
                    {
                        ColumnsDecalreItem = ColumnsDecalre[0];
                    }
                }
                else
                {
                    // A null or empty column list does not stop the screen, because QueryData is
                    // called instead of choosing a default column.
                    QueryData();
                }
            }
            else
            {
                if (ColumnsTab2Decalre != null && ColumnsTab2Decalre.Count > 0)
                {
                    foreach (var column in ColumnsTab2Decalre)
                    {


                        if (column.ColumnCode.Equals("CUST_BOOMS"))
                        {
                            column.ColumnName = "备案号";
                        }
                        else if (column.ColumnCode.Equals("KIND"))
                        {
                            column.ColumnName = "报文类型";
                        }
                    }

                    if (ColumnsTab2Decalre.Count > 0)
                    {
                        ColumnsTab2DecalreItem = ColumnsTab2Decalre[0];
                    }
                }
                else
                {
                    QueryData();
                }
            }
        }

        private void LoadPageData()
        {
            try
            {
                // BeginInvoke only queues the change to WaitImg on the UI thread, and the 80 ms
                // pause follows that queuing.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; }), new Object[0]);
                Thread.Sleep(80);
                int nmax = 0;
                var tempCollection = new ObservableCollection<ParentClass>();
                // ToQuery returns the requested page of InputCollection() and writes a count into
                // nmax, which is passed on to SelectProNew.
                tempCollection = ToQuery(InputCollection(), PageSize, PageCurrent, out nmax);
                // Invoke waits until SelectProNew has finished on the UI thread, so the
                // collections read below are filled before the selection pass runs.
                Application.Current.Dispatcher.Invoke(new Action(() => SelectProNew(tempCollection, nmax)), new Object[0]);

                // Only FPLBA and FPLBG restore selections, each against its own collection; other
                // tags skip the step.
                if (SelectTag.Equals(FplType.FPLBA.ToString()))
                {
                    var d = DeclarationsCollection.ToList();
                    // Records whose primary key is in selectedRows were chosen earlier, and they are
                    // marked Selected again after each page load. Records whose key is not there
                    // are left as they are.
                    if (selectedRows.Count > 0)
                    {
                        foreach (var b in d)
                        {
                            if (!selectedRows.Keys.Contains(b.GetPrimaryKeyValue()))
                            {
                                continue;
                            }
                            b.Selected = true;
                        }
                    }
                }
                else
                {
                    if (SelectTag.Equals(FplType.FPLBG.ToString()))
                    {
                        var d = RealAllocationFeedBackCollection.ToList();
                        if (selectedRows.Count > 0)
                        {
                            foreach (var b in d)
                            {
                                if (!selectedRows.Keys.Contains(b.GetPrimaryKeyValue()))
                                {
                                    continue;
                                }
                                b.Selected = true;
                            }
                        }
                    }
                }
                // Date handling is looked up by the entity type name, the same key GetColumns
                // uses.
                ModifyDateTimeToNull(AsEntity.GetType().Name);

                ClearMemory();

                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }), new Object[0]);
            }
            catch (Exception ex)
            {
                // The wait indicator is cleared here too, so a failed load does not leave it
                // showing; the exception is logged and not rethrown.
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }), new Object[0]);
                CommonFunctions.WriteExceptionLog(ex, "JhfplViewModel.LoadPageData");
            }
        }
    }
}
