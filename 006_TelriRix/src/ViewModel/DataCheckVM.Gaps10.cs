using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using ElraDor.ResourceDic.Helper;
using ETRIMP_Common;
using ElraDor.Model;
using MiroMex;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// Gaps of the data check written from their callers: the state marker, the stage steps of the data
    /// confirmation (belonging month, coverage), the service-result closures of the background check,
    /// and the small helpers of the confirmation export.
    /// </summary>
    public partial class DataCheckVM
    {
        /// <summary>the marker SetItemState writes through: its state is the view model's SelectItemState</summary>
        private sealed class StateMarker
        {
            private readonly DataCheckVM owner;
            public StateMarker(DataCheckVM owner) { this.owner = owner; }
            public ItemState StatementState
            {
                get { return owner.SelectItemState; }
                set { owner.SelectItemState = value; }
            }
        }

        private StateMarker ufomarker { get { return new StateMarker(this); } }

        /// <summary>the commodity-code flyout's save button (btnCommodityCodeSave): .ConfirmationSave SaveData, which saves the corrected codes and goes on with the check</summary>
        public System.Windows.Input.ICommand btnCommodityCodeSave_Click
        {
            get { return new ElraDor.Helper.RelayCommand(SaveData); }
        }

        /// <summary>the saved check results leave their list once written</summary>
        private static void ProcessCollection(ObservableCollection<CustomsDeclarationForCheckCmcode> collection)
        {
            if (collection != null)
                collection.Clear();
        }

        /// <summary>the check starts only when declarations were handed to it</summary>
        private bool CheckCkmx()
        {
            return _customsDeclarationCopy != null && _customsDeclarationCopy.Count > 0;
        }

        /// <summary>the focus-day filter just set is shown again</summary>
        private void RefreshDeclarationNo()
        {
            RaisePropertyChanged("YearMonth");
        }

        /// <summary>after grouping, the declarations already filed under the same numbers are looked up again</summary>
        private void AddConfirmationData()
        {
            RebuildDuplicates();
        }

        /// <summary>nothing left to send: the confirmation and duplicate lists are refreshed on the screen</summary>
        private void UpdateUIOperation()
        {
            RaisePropertyChanged("ConfirmationData");
            RaisePropertyChanged("DuplicateData");
        }

        /// <summary>
        /// stage 所属年月: the filing month must be chosen; without it the month flyout opens and the stage stops as
        /// failed, so that the flyout's 确定 (btnSbYmOk_Click, which starts the confirmation again) reruns it
        /// (DataDataConfirmation reruns a failed stage; a stage left in Proceed is never taken up again)
        /// </summary>
        public void BelongsYears()
        {
            CheckBgdItem = CheckBgdItem.所属年月;
            if (string.IsNullOrEmpty(DeclarationYearMonth))
            {
                IsOpen_FlyBelongYearMonth = true;
                CheckBgdStatus = CheckBgdStatus.Error;
                return;
            }
            IsOpen_FlyBelongYearMonth = false;
            CheckBgdStatus = CheckBgdStatus.Succeed;
        }

        /// <summary>
        /// coverage step: the declarations already filed for the month are looked up; when there are any, the
        /// processing flyout opens and the stage waits for the user's choice (IsDataCoverage)
        /// </summary>
        public void DataCoverage()
        {
            try
            {
                RebuildDuplicates();
                if (DuplicateData.Count > 0)
                {
                    IsOpen_FlyDataProcessing = true;
                    isSetDataCoverage = true;
                    CheckBgdStatus = CheckBgdStatus.Proceed;
                }
            }
            catch (Exception ex)
            {
                Common.SaveLog(ex, "数据覆盖检查出错");
                CheckBgdStatus = CheckBgdStatus.Error;
            }
        }

        /// <summary>a record that overwrites a filed one leaves the duplicate list</summary>
        private void UpdateDataConfirmLogic(CustomsDeclarationForExportDataConfirm item, bool isCoverage)
        {
            if (!isCoverage)
                return;
            var filed = DuplicateData.Where(x => x.EmsNo == item.EmsNo).ToList();
            Action remove = () => { foreach (var f in filed) DuplicateData.Remove(f); };
            newDispatcher.Invoke(remove);
        }

        /// <summary>after the inserts the confirmation is shown as done</summary>
        private void InsertDataAction()
        {
            IsOpen_FlyOperationAchieve = true;
            RaisePropertyChanged("ConfirmationData");
        }

        /// <summary>the current maximum filing number of the data confirmation (the option file's node), 0 when unset</summary>
        private int GetContent(string name)
        {
            int value;
            int.TryParse(Convert.ToString(RM.GetValue(name)), out value);
            return value;
        }

        /// <summary>values of the data confirmation kept in the option file</summary>
        private static class RM
        {
            public static object GetValue(string name)
            {
                return new ElraDor.Model.OptionXmlCommon().GetXmlElementValue(name) ?? string.Empty;
            }
        }

        /// <summary>the declarations already filed for the month under the entry's operator and port</summary>
        private static object QueryDuplicateDeclarations(CustomerDeclarationQuery query, object operatorCode, object portCode, string yearMonth, string id)
        {
            return query.QueryDuplicateDeclarations(Convert.ToString(operatorCode), Convert.ToString(portCode), yearMonth, id);
        }

        /// <summary>the status pass of the first batches of the background check</summary>
        private sealed class ExistCheckContext
        {
            public DataCheckRow row;
            public StringBuilder errorList;
            public string pendingNo;

            /// <summary>declared (220) join the success list, stored (101/102) the error list and the CIQ2000 status list</summary>
            public void CheckBgdNoExists(Entities.BgdExistCheckEntity e)
            {
                SortStatus(row, e, errorList);
            }

            /// <summary>numbers the service does not know are reset (their status flags cleared)</summary>
            public void AppendBgdNo(Entities.BgdExistCheckEntity e)
            {
                if (!IsKnownStatus(e))
                    pendingNo += e.BGD_NO + ",";
            }
        }

        /// <summary>the status pass of the last batch of the background check</summary>
        private sealed class SecondExistCheckContext
        {
            public DataCheckRow row;
            public StringBuilder builder;
            public string pendingNo;

            public void CheckBgdNoExistsSecond(Entities.BgdExistCheckEntity e)
            {
                SortStatus(row, e, builder);
            }

            public void AppendPendingNo(Entities.BgdExistCheckEntity e)
            {
                if (!IsKnownStatus(e))
                    pendingNo += e.BGD_NO + ",";
            }
        }

        // the statuses sort by the flag 011's UpdateBgdXXJC marks them with (MxDataBackstageLogic.GetXXJCFlag)
        private static bool IsKnownStatus(Entities.BgdExistCheckEntity e)
        {
            return DradaZo.YearEndSettlement.MxDataBackstageLogic.GetXXJCFlag(e.RTN_STATUS) != null;
        }

        private static void SortStatus(DataCheckRow row, Entities.BgdExistCheckEntity e, StringBuilder stored)
        {
            switch (DradaZo.YearEndSettlement.MxDataBackstageLogic.GetXXJCFlag(e.RTN_STATUS))
            {
                case "1":
                    row.Key += e.BGD_NO + ",";
                    break;
                case "3":
                    row.Value += e.BGD_NO + ",";
                    stored.Append(e.BGD_NO + ",");
                    break;
            }
        }
            /// <summary>
        /// the rate check (ckyzinfo: the export lines) and stock check (rkyzinfo: the import lines) lists:
        /// Inquiry lists the owner's lines whose declaration number holds the search text
        /// </summary>
        private sealed class CheckInfoView
        {
            private readonly Func<IEnumerable<object>> source;
            private readonly Func<string> search;
            public ObservableCollection<object> Rows = new ObservableCollection<object>();
            public bool IsAdd;

            public CheckInfoView(Func<IEnumerable<object>> source, Func<string> search)
            {
                this.source = source;
                this.search = search;
            }

            public void Clear()
            {
                Rows.Clear();
                IsAdd = false;
            }

            public void Inquiry()
            {
                Rows.Clear();
                string text = search() ?? string.Empty;
                foreach (object row in source() ?? Enumerable.Empty<object>())
                {
                    if (text.Length == 0 || Convert.ToString(ReadMember(row, "bgd_no")).Contains(text))
                        Rows.Add(row);
                }
                IsAdd = Rows.Count > 0;
            }
        }

        private CheckInfoView _ckyzinfo;
        private CheckInfoView _rkyzinfo;
        private CheckInfoView ckyzinfo
        {
            get { return _ckyzinfo ?? (_ckyzinfo = new CheckInfoView(() => CustomsDeclarationForExportCollection, () => SearchTxt)); }
        }
        private CheckInfoView rkyzinfo
        {
            get { return _rkyzinfo ?? (_rkyzinfo = new CheckInfoView(() => CustomsDeclarationForImportCollection, () => SearchTxt)); }
        }
            /// <summary>the completion flyouts close on OK</summary>
        private void Closeinit()
        {
            IsOpen_FlyAchieve = false;
            IsOpen_FlyOperationAchieve = false;
        }

        /// <summary>single-window mode: the confirmed lines get the last day of the filing month as declaration date</summary>
        private void dtbgddatetohwckadd_wm()
        {
            StampDeclarationDate();
        }

        /// <summary>other declaration systems: the same stamp of the declaration date</summary>
        private void dtbgddatetohwckadd_sc()
        {
            StampDeclarationDate();
        }

        private void StampDeclarationDate()
        {
            if (string.IsNullOrEmpty(yearMonth) || yearMonth.Length < 6)
                return;
            DateTime lastDay = Convert.ToDateTime(yearMonth.Substring(0, 4) + "-" + yearMonth.Substring(4, 2) + "-01").AddMonths(1).AddDays(-1);
            declarationQuery.UpdateSbDate(confirmExports.Select(x => x.Cdid), lastDay.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// the online check's rows (cmcode, cmname, tsl) become the entry's effective codes (code -> {name, rate, tag})
        /// </summary>
        private void AlgorithmMatchAction(ref object rows, DataSet ds, CustomsDeclarationForCheckCmcode q, ref DataCheckVM dm)
        {
            if (ds.Tables.Count == 0)
                return;
            if (q.cmcode_Effective == null)
                q.cmcode_Effective = new Dictionary<string, string[]>();
            DataTable table = ds.Tables[0];
            foreach (DataRow r in table.Rows)
            {
                string code = table.Columns.Contains("cmcode") ? Convert.ToString(r["cmcode"]) : string.Empty;
                if (string.IsNullOrEmpty(code) || q.cmcode_Effective.ContainsKey(code))
                    continue;
                string name = table.Columns.Contains("cmname") ? Convert.ToString(r["cmname"]) : string.Empty;
                string rate = table.Columns.Contains("tsl") ? Convert.ToString(r["tsl"]) : "0";
                q.cmcode_Effective[code] = new[] { name, string.IsNullOrEmpty(rate) ? "0" : rate, string.Empty };
            }
        }
    }
}
