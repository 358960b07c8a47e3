/*
 * Feedback-tab logic of this partial view model: it holds the bound feedback, selection and query
 * collections, builds the commands for the feedback buttons, and recalculates stock quantities for
 * the records ticked in FVhOpLlfZf. IfAllJlfkSelectMethod and TryCalData make their UI changes
 * through ProcessMaterialsExitBookViewModel.Current.Dispatcher, so they can run off the UI thread
 * while the grid stays in step. TryCalData collects the selected gg values, runs the query text
 * from cHLOAgSETr, turns each returned row into an update statement, executes them as one batch
 * and then reloads through GetTableData. TabSelect reacts only to selection changes raised by a
 * TabControl itself, picks TableName from the tab tag and a config switch, and reloads, while
 * ResetTabColumns clears or resets the column sets for the current tab.
 */
using static ETRIMP_Common.CommonFunctions;
using ElraDor.Interactivity;
using ElraDor.Helper;
using DalraRex.Model;
using TalviFen;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using System.Windows.Controls;
using ElraDor;
using ETRIMP_Common;
using Entities;
using Entities.SC.PIMVerificationEntities;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.IO;

namespace DalraRex.ViewModel
{
    public partial class PIMVerificationViewModel: ObservableObject
    {
        /// <summary>
        /// 反馈数据集合
        /// </summary>
        public ObservableCollection<ParentClass> RealAllocationFeedBackCollection
        {
            get
            {
                return this._realAllocationFeedBackCollection;
            }

            set
            {
                // Notification is raised on every assignment, also when the same instance is
                // assigned again.
                this._realAllocationFeedBackCollection = value;
                RaisePropertyChanged("RealAllocationFeedBackCollection");
            }
        }

        /// <summary>
        /// 当前选中的反馈信息
        /// </summary>
        public ParentClass SelectItemFeedBack
        {
            get
            {
                return this._selectItemFeedBack;
            }

            set
            {
                _selectItemFeedBack = value;
                this.RaisePropertyChanged("SelectItemFeedBack");            

            }
        }
        /// <summary>
        /// 加料反馈全部选择
        /// </summary>
        public bool IsAllJlfkSelected
        {
            get
            {
                return this._isAllJlfkSelected;
            }
            set
            {
                // Setting this flag does not change the records themselves; IfAllJlfkSelectMethod
                // is what updates each Selected flag.
                this._isAllJlfkSelected = value;
                this.RaisePropertyChanged("IsAllJlfkSelected");
            }
        }

        /// <summary>
        /// 反馈
        /// </summary>
        /// <param name="bl">是否选中全部</param>
        public void IfAllJlfkSelectMethod(bool bl)
        {
            // selectAction is a local that starts as null, so the ?? below always builds the
            // delegate here; the variable only carries it into the Invoke call.
            Action selectAction = null;
            try
            {
                // The Selected flags are changed on the dispatcher thread because the grid is
                // bound to these items. The cast assumes every value in FVhOpLlfZf is a jlsb_info.
                ProcessMaterialsExitBookViewModel.Current.Dispatcher.Invoke(selectAction ?? (selectAction = delegate { 
                    if (bl == true) foreach (var item in FVhOpLlfZf) (item.Value as jlsb_info).Selected = true;
                    else foreach (var item in FVhOpLlfZf) (item.Value as jlsb_info).Selected = false;
                    // Clearing SelectCollection after changing the tick state keeps earlier query
                    // results from staying on screen for a changed selection.
                    SelectCollection.Clear();
                }));
            }
            catch (Exception ex)             {
                // Exceptions thrown inside the dispatcher delegate are rethrown by Invoke and land
                // here, so they go to ExceptionProcess instead of reaching the caller.
                ExceptionProcess(ex);
            }
        }        
          
        public void TryCalData()
        {
            // t holds the quantity text written into each update statement; every processed row
            // assigns it before it is used.
            string t = "0";           
            Action progressAction = null, resetAction = null, finishAction = null;
            try
            {
                // Progress is reset to 0 and then set straight to 80 in two separate dispatcher
                // calls before any query runs; 100 is set only after a non-empty batch.
                ProcessMaterialsExitBookViewModel.Current.Dispatcher.Invoke(resetAction ?? (resetAction = delegate { ProcessMaterialsExitBookViewModel.Current.sc_ProcessStatusDns.Value = 0; }));
                ProcessMaterialsExitBookViewModel.Current.Dispatcher.Invoke(progressAction ?? (progressAction = delegate { ProcessMaterialsExitBookViewModel.Current.sc_ProcessStatusDns.Value = 80; }));
                var sqlList = new List<string>();
                var stringBuilder = new StringBuilder();
                // Only records whose Selected flag is true contribute; each gg value is wrapped in
                // single quotes with inner quotes doubled and followed by a comma, so gg values A
                // and B'1 give 'A','B''1', here.
                foreach ( var item in FVhOpLlfZf)
                    if ((item.Value as jlsb_info).Selected == true)
                        stringBuilder.Append("'" + ((item.Value as jlsb_info).gg + "").Replace("'", "''") + "',");
                string sqlText = (string)cHLOAgSETr.GetSqlText();
                // The second format argument is the comma-joined gg list with its last comma
                // removed, and the third is _columnsDecalreItem.ColumnState with quotes doubled. With no record
                // selected the builder is empty and Substring(0, -1) throws, which ends up in the
                // catch below.
                var dataSetMember = (DataSet)cHLOAgSETr.DataSetQuery(string.Format(sqlText
                    , stringBuilder.ToString().Substring(0, stringBuilder.ToString().Length - 1)
                    , (_columnsDecalreItem.ColumnState + "").Replace("'", "''"))
                );
                // Rows are processed only when the first table has data and _columnsDecalreItem is set,
                // because _columnsDecalreItem.ColumnState is written into every update statement.
                if (dataSetMember != null && dataSetMember.Tables[0].Rows.Count > 0 && _columnsDecalreItem != null)
                {
                    foreach (DataRow item in dataSetMember.Tables[0].Rows)
                    {
                        // Rows whose ZT is CC3 or 1199 get no update statement.
                        if (item["ZT"].ToString() == "CC3" || item["ZT"].ToString() == "1199") continue;
                        // Example: ZCKCSL 10 and SL 2.5 give t = "7.5000"; a ZCKCSL of 0 or below
                        // writes 0 without reading SL, and ZCKCSL 1 with SL 3 gives "-2.0000".
                        if (Convert.ToDecimal(item["ZCKCSL"].ToString()) <= 0) t = "0";
                        else t = (Convert.ToDecimal(item["ZCKCSL"].ToString()) - Convert.ToDecimal(item["SL"].ToString())).ToString("0.0000");
                        // Each statement sets ZCKCSL to t, stamps ZXGSJ with the server time,
                        // copies SPSJ into ZSPSJ and the column state into ZBGDYSJ, for the row
                        // whose ID equals Sys_Id.
                        sqlList.Add("Update [DORROVAN_PLATFORM].dbo.DORROVAN_YL_MAIN_BAK Set ZCKCSL= " + t
                                           + " , ZXGSJ =getdate()"
                                           + " , ZSPSJ ='" + item["SPSJ"].ToString
                                           ().Replace("'", "''")
                                           + "' , ZBGDYSJ ='" + (_columnsDecalreItem.ColumnState + "").Replace("'", "''")
                                           + "'  where ID=" + item["Sys_Id"]);
                    }
                }
                // With no statements the batch call and the 100 progress step are skipped, but the
                // finish action and the reload below still run.
                if (sqlList.Count > 0)
                {

                    var count = cHLOAgSETr.ExecuteNonQueryDataList(sqlList);
                    ProcessMaterialsExitBookViewModel.Current.Dispatcher.Invoke(new Action(delegate { ProcessMaterialsExitBookViewModel.Current.sc_ProcessStatusDns.Value = 100; }));
                }
                // rihOtjWjg6 runs on the dispatcher whether or not any update happened;
                // GetTableData then reloads on the calling thread.
                ProcessMaterialsExitBookViewModel.Current.Dispatcher.Invoke(finishAction ?? (finishAction = new Action(rihOtjWjg6)));
                GetTableData();
            }
            catch (Exception ex) { ExceptionProcess(ex, "保存出错"); }
        }
        #region Print And Mofity File PictUre
        public ICommand BtnFKReadInCommand
        {
            get
            {
                // NLROYjsP1w is cached in OPtdmbkOJu on the first read, but each read still wraps
                // it in a new RelayCommand<Window>, so the window given as command parameter
                // reaches it.
                if (OPtdmbkOJu == null)
                {
                    OPtdmbkOJu = NLROYjsP1w;
                }

                return new RelayCommand<Window>(OPtdmbkOJu);
            }
        }
        public ICommand BtnFKModifyCommand
        {
            // A new command is built on every read, and its MetroWindow parameter is passed on to
            // ModifyFeedback.
            get { return new RelayCommand<MetroWindow>(ModifyFeedback); }
        }
        
        public ICommand BtnFKPrintCommand
        {
            get
            {
                // Same caching as the read-in command: the PrintFeedback delegate is stored once
                // and wrapped in a new RelayCommand on each read.
                if (printFeedbackAction == null)
                {
                    printFeedbackAction = PrintFeedback;
                }

                return new RelayCommand(printFeedbackAction);
            }
        }
      
        #endregion
        #region Select All
        public RelayCommand CheckJlfkAll
        {
            get
            {
                // Each read creates a new command that runs CvwOGPqDpn.
                return new RelayCommand(CvwOGPqDpn);
            }
        }
        #endregion
        public ICommand BtnConfirmCommand
        {
            get
            {
                if (confirmFeedbackAction == null)
                {
                    // The ConfirmFeedback delegate is stored once in confirmFeedbackAction and
                    // wrapped in a new RelayCommand on each read.
                    confirmFeedbackAction = ConfirmFeedback;
                }

                return new RelayCommand(confirmFeedbackAction);
            }
        }

        #region DataGrid

        /// <summary>
        /// 查询字段集合
        /// </summary>
        public ObservableCollection<ColumnTemp> SelectSb_ymCollection
        {
            get
            {
                return this._selectSb_ymCollection;
            }

            set
            {
                this._selectSb_ymCollection = value;
                RaisePropertyChanged("SelectSb_ymCollection");

            }
        }
        /// <summary>
        /// 查询结果集合
        /// </summary>
        public ObservableCollection<ParentClass> SelectCollection
        { 
            get
            {
                return this._selectCollection;
            }

            set
            {
                this._selectCollection = value;
                RaisePropertyChanged("SelectCollection");
            }
        }
        /// <summary>
        /// 查询字段集合 选中项
        /// </summary>
        public ColumnTemp SelectSb_ymCollectionItem
        {
            get
            {
                return this._selectSb_ymCollectionItem;
            }

            set
            {
                this._selectSb_ymCollectionItem = value;
                this.RaisePropertyChanged("SelectSb_ymCollectionItem");

            }
        }

        /// <summary>
        /// 动态列集合
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumnsCollection1
        {
            get
            {               
                // Every read of the column set also empties the query results, and
                // SelectCollection must already be set or this throws a NullReferenceException.
                SelectCollection.Clear();
                return _gridColumnsCollection1;
            }

            // The setter raises no change notification, so a replaced column collection is seen
            // only when the property is read again.
            set { _gridColumnsCollection1 = value; }
        }
        #endregion
        #region IsSelectedColumn
        public ICommand IsSelectClickCommand
        {
            get
            {
                // Each read creates a new command that runs LoadSelectedMonth.
                return new RelayCommand(LoadSelectedMonth);
            }
        }
        #endregion
        private void TabSelect(ExCommandParameter c)
        {
            // SelectionChanged bubbles up from selectors inside the tabs such as grids and combo
            // boxes; comparing the exact runtime type keeps only events raised by a TabControl, so
            // inner selections do not trigger a reload.
            if (((SelectionChangedEventArgs)c.EventArgs).OriginalSource.GetType() != typeof(TabControl)) return;
            // CD and HXCX only set CheckRadioBtn; FPL and HXSB use dz_jlsb_info_b, or
            // dz_jlsb_info_bb when config key DZ-Table is "1"; any other tag changes neither.
            if (SelectTag.Equals(VerificationOperation.CD.ToString()))
                CheckRadioBtn = "无";
            else if (SelectTag.Equals(VerificationOperation.FPL.ToString()))
            {
                TableName = "dz_jlsb_info_b";
                if(cHLOAgSETr.GetConfigValue("DZ-Table", "") == "1") {
                    TableName = "dz_jlsb_info_bb";
                }
            }
            else if (SelectTag.Equals(VerificationOperation.HXSB.ToString()))
            {
                TableName = "dz_jlsb_info_b";
                if(cHLOAgSETr.GetConfigValue("DZ-Table", "") == "1") {
                    TableName = "dz_jlsb_info_bb";
                }
            }
            else if (SelectTag.Equals(VerificationOperation.HXCX.ToString()))             
                CheckRadioBtn = VerificationOperation.HXSB.ToString();

            // GetTableData runs for every accepted tab change, including tags that changed nothing
            // above.
            GetTableData();        
        }


        #region GetColumnsDecalre
        private void ResetTabColumns()
        {
            // Each branch returns, so at most one of the collections is touched per call.
            if (SelectTag.Equals(VerificationOperation.HXCX.ToString()))
            {                                 
                if (DeclarationsCollection == null) return;
                DeclarationsCollection.Clear();                 
                return;
            }
            if (SelectTag.Equals(VerificationOperation.HXSB.ToString()))
            {
                if (SelectSb_ymCollection != null)
                { SelectSb_ymCollection.Clear();}                
                return;
            }
            #region 获取报关单附加码和申报要素代码
            // For other tags nothing happens without AsEntity, or when the full name of AsEntity's
            // runtime type equals the text HXSB.
            if (AsEntity == null) return;        
            else if (AsEntity.GetType().ToString() == VerificationOperation.HXSB.ToString())
                return;
            if (SelectTag.Equals(VerificationOperation.FPL.ToString()))
            {
                // The null and count checks make sure ColumnsDecalre[0] exists for the assignment
                // at the end.
                if (ColumnsDecalre == null) return;
                if (ColumnsDecalre.Count <= 0) return;
                foreach (var item in ColumnsDecalre)     
                {
                    // The Jsysj and Lshdqxh columns are unticked and their display names restored
                    // from U28xqrD7GI by column code; other columns keep their state.
                    if (item.ColumnCode.Equals("Jsysj"))                    {
                        item.Selected = false;
                        item.ColumnName = U28xqrD7GI["Jsysj"];                       
                    }
                    else if (item.ColumnCode.Equals("Lshdqxh"))                    {
                        item.Selected = false;
                        item.ColumnName = U28xqrD7GI["Lshdqxh"];                        
                    }
                }
                // The first column in ColumnsDecalre becomes ColumnsDecalreItem, whichever column
                // was current before.
                ColumnsDecalreItem = ColumnsDecalre[0];
            }            
            return;
            #endregion
        }
        #endregion
       
    }
}
