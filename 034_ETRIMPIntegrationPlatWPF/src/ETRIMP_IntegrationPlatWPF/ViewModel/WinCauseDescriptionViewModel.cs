/*
 * A dialog view model that attaches a description text to each record in a bound list of
 * ExportDetailDeclarationEntity items and saves one row string per record. IsTheSame picks the
 * mode: one shared HhcbQkshText for all records, or each record's own qksm. In per-record mode,
 * SelectionChangedCommand loads the selected record's text into HhcbQkshText, and LostFocusCommand
 * writes the edited text back into that record. BtnOkCommand checks for empty text, calls
 * InsertDataQksmTable, then closes the dialog with a true result. The caller must set sb_ym and
 * sb_pc before OK, because both go into every row and into the sequence-number lookup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using DetailEntities.WM;
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class WinCauseDescriptionViewModel : ObservableObject
    {
        /// <summary>
        /// One static instance shared by every view model instance; here it is used only for the
        /// final InsertQkshHhcbData call.
        /// </summary>
        private static readonly IntelligentBussinessInformationCheckScore DispatchClass = new IntelligentBussinessInformationCheckScore();
        /// <summary>
        /// 绑定的DataSource
        /// </summary>
        public ObservableCollection<ExportDetailDeclarationEntity> WinCauseDescriptionList
        {
            get { return _winCauseDescriptionList; }
            set { _winCauseDescriptionList = value; RaisePropertyChanged("WinCauseDescriptionList"); }
        }

        public string HhcbQkshText
        {
            get { return _hhcbQKSMText; }
            set { _hhcbQKSMText = value; RaisePropertyChanged("HhcbQkshText"); }
        }


        /// <summary>
        /// 是否沿用申报舱口说明
        /// </summary>
        public bool IsTheSame { get { return _isTheSame; } set { _isTheSame = value; RaisePropertyChanged("IsTheSame"); } }
        /// <summary>
        /// 选择的元素对象
        /// </summary>
        public ExportDetailDeclarationEntity SelectItem { get { return _selectitem; } set { _selectitem = value; RaisePropertyChanged("SelectItem"); } }
        /// <summary>
        /// 下拉框选择的下标
        /// </summary>
        public int SelectIndex { get { return _selectIndex; } set { _selectIndex = value; RaisePropertyChanged("SelectIndex"); } }
        #region 字段


        private ObservableCollection<ExportDetailDeclarationEntity> _winCauseDescriptionList;
        private string _hhcbQKSMText = "";
        /// <summary>
        /// Defaults to true, so the dialog starts in shared-text mode.
        /// </summary>
        private bool _isTheSame = true;
        private ExportDetailDeclarationEntity _selectitem;
        private int _selectIndex;
        /// <summary>
        /// Public fields set by the caller. Each row includes them, and they also form the lookup
        /// key "{sb_ym}_{sb_pc}" passed to Get_maxsbno.
        /// </summary>
        public string sb_ym = "";
        public string sb_pc = "";

        #endregion

        #region Method
        /// <summary>
        /// 操作当月货物申报舱口说明表
        /// </summary>
        public void InsertDataQksmTable()
        {
            // A fresh instance for each call, separate from the static DispatchClass. It supplies
            // the sequence-number helpers.
            var dispatchClass = new IntelligentReportDataCheckLogic();
            List<string> totalStrings = new List<string>();
            StringBuilder builder;
            //前置单据编号
            string sb_no = dispatchClass.Get_maxsbno("MergeSelectImport", String.Format("{0}_{1}", sb_ym, sb_pc)).PadLeft(4, '0');
            // The two branches differ only in where the last field's text comes from.
            if (IsTheSame)
            {
                //沿用申报舱口说明
                foreach (var item in WinCauseDescriptionList)
                {
                    // The number is advanced before each row is built. The first row therefore
                    // gets the value Calculation_sbno derives from the fetched maximum, not the
                    // maximum itself, and each later row chains from the one before.
                    sb_no = dispatchClass.Calculation_sbno(sb_no);
                    builder = new StringBuilder();
                    // Each row is seven single-quoted, comma-separated fields inside braces: a new
                    // GUID, sb_ym, sb_no, sb_pc, the record's ldlp_no, the literal _SHIP.DL000,
                    // and the description. Embedded single quotes are doubled.
                    builder.Append("{");
                    builder.Append("'" + Guid.NewGuid() + "',");
                    builder.Append("'" + QuoteValue(sb_ym) + "',");
                    builder.Append("'" + QuoteValue(sb_no) + "',");
                    builder.Append("'" + QuoteValue(sb_pc) + "',");
                    builder.Append("'" + QuoteValue(item.ldlp_no) + "',");
                    builder.Append("'_SHIP.DL000'");
                    builder.Append(",");
                    // Every row gets the same shared text, with its single quotes doubled inline.
                    builder.Append("'" + HhcbQkshText.Replace("'", "''") + "'");
                    builder.Append("}");
                    totalStrings.Add(builder.ToString());
                }
            }
            else
            {
                //每个舱口使用各自的舱口说明
                foreach (var item in WinCauseDescriptionList)
                {
                    sb_no = dispatchClass.Calculation_sbno(sb_no);
                    builder = new StringBuilder();
                    builder.Append("{");
                    builder.Append("'" + Guid.NewGuid() + "',");
                    builder.Append("'" + QuoteValue(sb_ym) + "',");
                    builder.Append("'" + QuoteValue(sb_no) + "',");
                    builder.Append("'" + QuoteValue(sb_pc) + "',");
                    builder.Append("'" + QuoteValue(item.ldlp_no) + "',");
                    builder.Append("'_SHIP.DL000'");
                    builder.Append(",");
                    // The record's own text is used; BtnOkCommand has already rejected records
                    // whose qksm is empty.
                    builder.Append("'" + item.qksm.Replace("'", "''") + "'");
                    builder.Append("}");
                    totalStrings.Add(builder.ToString());
                }
            }


            // An empty list produces no rows, and then InsertQkshHhcbData is not called at all.
            if (totalStrings.Count > 0)
            {
                DispatchClass.InsertQkshHhcbData(totalStrings);
            }
        }

        /// <summary>
        /// Convert.ToString turns a null object into an empty string, and then single quotes are
        /// doubled, so O'K becomes O''K.
        /// </summary>
        private static string QuoteValue(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        #endregion
        #region "commands"

        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Each read of the property builds a new command instance.
                return new RelayCommand<Window>(
                 (w) =>
                 {
                     try
                     {
                         // A null window parameter does nothing.
                         if (w != null)
                         {
                             // Setting DialogResult to false closes a window shown with ShowDialog
                             // and reports cancel to the caller.
                             w.DialogResult = false;
                         }
                     }
                     catch (Exception ex)
                     {
                         CommonFunctions.WriteExceptionLog(ex, "Exception in Execute Method of OKCommand");
                     }
                 }
                 );
            }
        }
        /// <summary>
        /// 确认命令
        /// </summary>
        public ICommand BtnOkCommand
        {
            get
            {
                return new RelayCommand<Window>(
                // Method to be executed
                    (w) =>
                    {
                        try
                        {
                            ///如果标识为沿用申报舱口说明，那么只有舱口说明为空时，不允许操作
                            if (IsTheSame)
                            {
                                // Empty shared text returns silently: nothing is inserted and the
                                // dialog stays open.
                                if (string.IsNullOrEmpty(HhcbQkshText)) return;
                                InsertDataQksmTable();
                                // The dialog closes only after the insert returns. If the insert
                                // throws, the catch logs the exception and the window stays open.
                                w.DialogResult = true;
                            }
                            else
                            {
                                //标记未填写舱口说明的记录，存在未填写的记录时不允许操作
                                bool hasEmptyQksm = false;
                                // Every record is checked, not just up to the first empty one, so
                                // all empty records get ldlp_no_color "1" and filled ones are
                                // reset to "0" from any earlier attempt. For example, with three
                                // records where the second is empty, the colors become "0", "1",
                                // "0", nothing is inserted, and the dialog stays open.
                                WinCauseDescriptionList.ToList().ForEach(q =>
                                {
                                    if (string.IsNullOrEmpty(q.qksm))
                                    {
                                        q.ldlp_no_color = "1";
                                        hasEmptyQksm = true;
                                    }
                                    else
                                    {
                                        q.ldlp_no_color = "0";
                                    }
                                });
                                // Rows are inserted only when no record is empty, so a partly
                                // filled list never reaches InsertDataQksmTable.
                                if (!hasEmptyQksm)
                                {
                                    InsertDataQksmTable();
                                    w.DialogResult = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            CommonFunctions.WriteExceptionLog(ex, "Exception in Execute Method of OKCommand");
                        }
                    }
                );
            }
        }

        /// <summary>
        /// 刷舱口说明失去焦点
        /// </summary>
        public ICommand LostFocusCommand
        {
            get
            {
                return new RelayCommand(
                () =>
                {
                    if (SelectItem != null)
                    {
                        // Per-record text reaches item.qksm only through this write-back. It runs
                        // in both modes, so in shared mode the selected record also receives the
                        // shared text.
                        SelectItem.qksm = HhcbQkshText;
                    }
                }
                );
            }
        }

        public ICommand SelectionChangedCommand
        {
            get
            {
                return new RelayCommand(
                // Method to be executed
                    () =>
                    {
                        try
                        {

                            // Only per-record mode reloads the text box. In shared mode, changing
                            // the selection keeps the shared text unchanged.
                            if (IsTheSame == false)
                            {
                                // A null selection or a record with empty qksm both clear the box,
                                // so text from the previously selected record is not carried over.
                                if (SelectItem != null && string.IsNullOrEmpty(SelectItem.qksm))
                                {
                                    HhcbQkshText = "";
                                }
                                else
                                {
                                    if (SelectItem != null) HhcbQkshText = SelectItem.qksm;
                                    else
                                        HhcbQkshText = "";
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception is logged and swallowed, leaving HhcbQkshText as it
                            // was before the failing step.
                            CommonFunctions.WriteExceptionLog(ex, "Exception in Execute Method of SelectionChangedCommand");
                        }
                    }
                );
            }
        }
        #endregion



    }
}
