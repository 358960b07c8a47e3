/*
 * Builds SQL condition fragments for year-based feedback queries, opens the data import dialog,
 * reports the import result, and seeds the feedback grid. The two builder methods only concatenate
 * strings; they choose a join and a date condition by table name and wrap the year in @@ markers
 * instead of writing a literal date. The import command and the result popup share state through
 * AuditingFeedbackViewModel.instance: the command resets its flags before the dialog opens, and
 * the popup reads them afterwards and sets the success flag.
 */
using System.ServiceModel;

using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using EvmeBex;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.Overdue.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class CertificationFeedbackViewModel : ObservableObject
    {
        public string FkWm_cl_year(string tabName, string fkTabName, string col_sb_ym, string fklx)
        {
            string strTabName = string.Empty;
            // This is the only branch that bounds both ends of the year, from January 1 to
            // December 31. The other branches give only an upper bound.
            if (tabName == "ds_38_04" || tabName == "ds_38_05" || tabName == "ds_38_06" || tabName == "ds_38_07" || tabName == "ds_38_08" || tabName == "ds_38_09")//特色优势产业企业数据
            {
                strTabName = " " + tabName + "." + "五险一金缴纳时间 " + " >= '@@" + col_sb_ym + "@@-01-01" + "' and " + "五险一金缴纳时间" + " <= '@@" + col_sb_ym + "@@-12-31' and " + tabName + ".企业统一社会信用代码 " + " = " + fkTabName + ".企业统一社会信用代码 ";//企业名称

            }
            else if (fklx.Equals("企业新建") || tabName.Equals("ds_15_02"))
            {
                // Any table whose fklx is 企业新建 lands here unless it is one of the ds_38 tables.
                // fklx must not be null, because Equals is called on it.
                strTabName = tabName + "." + "申报月份 " + " <= '@@" + col_sb_ym + "@@-12-31' and " + tabName + ".组织机构代码 " + " = " + fkTabName + ".组织机构代码 ";

            }
            else if (tabName == "ds_10_12"||  tabName == "ds_10_09" )
            {
                // Matches the employment year exactly rather than with a range, and joins the
                // 企业组织机构代码 column to the feedback table's 组织机构代码.
                strTabName = " " + tabName + "." + "人员就业年" + " = '@@" + col_sb_ym + "@@' and " + tabName + ".企业组织机构代码 " + " = " + fkTabName + ".组织机构代码 " ;
                strTabName += " and " + fkTabName + "." + "职工类型代码 " + " = '3'";//企业名称
            }
            else if (tabName == "ds_11_11" || tabName == "ds_11_02")
            {
                // The bound has no hyphen. For year "2021" it becomes '@@2021@@12', which is
                // compared against 社保起始年月. The clause also requires the feedback table's 缴险确认状态 to
                // be '1'.
                strTabName = " " + tabName + "." + "社保起始年月 " + " <= '@@" + col_sb_ym + "@@12' and " + tabName + ".企业组织机构代码 " + " = " + fkTabName + ".组织机构代码 " + " and " + fkTabName + ".缴险确认状态 = '1' ";//企业名称

            }
            else if (tabName == "ds_15_01")//创业企业
            {
                strTabName = tabName + "." + "申报月份 " + " <= '@@" + col_sb_ym + "@@-12-31' and " + tabName + ".组织机构代码 " + " = " + fkTabName + ".组织机构代码 ";

            }
            else if (tabName == "ds_58_01")//科技企业
            {
                strTabName = tabName + "." + "申报日期 " + " <= '@@" + col_sb_ym + "@@-12-31' and " + tabName + ".组织机构代码 " + " = " + fkTabName + ".组织机构代码 ";

            }
            else
            {
                strTabName = tabName + "." + "申报月份 " + " <= '@@" + col_sb_ym + "@@-12' and " + tabName + ".组织机构代码 " + " = " + fkTabName + ".组织机构代码 ";
            }
            return strTabName;
        }

        /// <summary>
        /// The join fk is built first, then replaced for specific tables, and finally prefixed with
        /// the year condition. If sb_ym is empty, the result is an empty string even when fk was
        /// built. None of the string arguments may be null, because their Length is read.
        /// </summary>
        public string FkDZ_cl_year(string sb_ym, string tabName, string fkTabName, string col_no, string col_item_no)
        {
            string strTabName = string.Empty;
            string fk = string.Empty;
            // col_item_no takes precedence. The feedback table's col_item_no column is then
            // matched against the source table's col_no column.
            if (col_item_no.Length > 0)
            {
                fk = fkTabName + "." + col_item_no + " = " + tabName + "." + col_no;
            }
            else if (col_no.Length != 0)
            {
                fk = fkTabName + "." + col_no + " = " + tabName + "." + col_no;
            }
            switch (tabName)
            {
                // For these tables the generic join is discarded, and a match on either the
                // current or the original organization code is used instead.
                case "ds_10_11":
                    fk = "";
                    fk = fkTabName + "." + "企业组织机构代码" + " = " + tabName + "." + "企业组织机构代码" + " or " + fkTabName + "." + "企业原组织机构代码" + " = " + tabName + "." + "企业组织机构代码";
                    break;
                case "ds_11_10":
                case "ds_11_19":
                case "ds_43_21":
                    fk = "";
                    fk = fkTabName + "." + "企业组织机构代码" + " = " + tabName + "." + "企业组织机构代码" + " or " + fkTabName + "." + "企业原组织机构代码" + " = " + tabName + "." + "企业组织机构代码";
                    fk += " and " + fkTabName + "." + "" + " = " + tabName + "." + "职工个人社会保障号码";
                    break;
                case "ds_43_071":
                case "ds_43_072":
                    fk = "";
                    fk = fkTabName + "." + "企业组织机构代码" + " = " + tabName + "." + "企业组织机构代码" + " or " + fkTabName + "." + "企业原组织机构代码" + " = " + tabName + "." + "企业组织机构代码";
                    fk += " and " + fkTabName + "." + "报销费用编号" + " = " + tabName + "." + "报销费用编号";
                    break;
                case "ds_45_01":
                case "ds_45_02":
                    fk = "";
                    // The two card-number conditions are grouped in parentheses, so the whole
                    // expression stays together when it is appended after "and".
                    fk = "(" + fkTabName + "." + "卡折号" + " = " + tabName + "." + "卡折号" + " and " + fkTabName + "." + "证件号" + " = " + tabName + "." + "证件号"
                        + " or ( " + fkTabName + "." + "卡折号" + " = " + tabName + "." + "卡折号" + "))";
                    break;
                default:
                    break;
            }
            if (sb_ym.Length > 0)
            {
                // These tables compare 起始年份 against the bare year. The rest compare 起始年月 against
                // the year plus "12", so "2022" becomes '@@2022@@12'.
                if (tabName == "ds_43_02" || tabName == "ds_43_08" || tabName == "ds_43_09" || tabName == "ds_43_10"
                    || tabName == "ds_43_11" || tabName == "ds_43_07")
                {
                    strTabName = fkTabName + "." + "起始年份" + " <= '@@" + sb_ym + "@@" + "' and " + fk;
                }
                else
                {
                    strTabName = fkTabName + "." + "起始年月" + " <= '@@" + sb_ym + "@@12" + "' and " + fk;
                }
            }
            return strTabName;
        }



        /// <summary>
        /// Each get creates a new RelayCommand. Running it opens ReadIn modally over the main
        /// window, bound to the shared AuditingFeedbackViewModel instance. The output path and the
        /// flags are cleared first, so values from an earlier import are not carried over.
        /// </summary>
        public ICommand ReadInCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ReadIn readIn = new ReadIn();
                    readIn.Owner = Application.Current.MainWindow;
                    readIn.DataContext = AuditingFeedbackViewModel.instance;
                    AuditingFeedbackViewModel.instance._outputPath = "";
                    AuditingFeedbackViewModel.instance._isImport = false;
                    AuditingFeedbackViewModel.instance._isSuccess = false;
                    AuditingFeedbackViewModel.instance.IndexOfFeedBack = 2;
                    readIn.ShowDialog();
                });
            }
        }

        /// <summary>
        /// Shows a non-modal popup in the lower right, with no close button. It lists the import
        /// flag, the error count and the error file path from the shared instance, then marks
        /// _isSuccess true.
        /// </summary>
        private static void ShowImportResult()
        {
            WinLowerRightMsg pWinLowerRightMsg = null;
            pWinLowerRightMsg = new WinLowerRightMsg(true);
            string mess = "数据导入结果：" + AuditingFeedbackViewModel.instance._isImport + "\r\n" + "导入错误个数：" + AuditingFeedbackViewModel.instance._errCount + "\r\n" + "导出错误文件路径：" + AuditingFeedbackViewModel.instance._outputPath;
            LowerRightMsgViewModel vm = new LowerRightMsgViewModel();
            vm.Message = mess;
            vm.CurState = ShowState.None;
            vm.ShowWithCloseButton = false;
            pWinLowerRightMsg.DataContext = vm;
            pWinLowerRightMsg.Show();
            AuditingFeedbackViewModel.instance._isSuccess = true;
        }



        /// <summary>
        /// Appends one header row to FkDataTableText with the value "0". The label is eight
        /// characters long, so PadRight(6) leaves it unchanged before the colon is added.
        /// </summary>
        private void InitializeFeedBackGrid()
        {
            string itemText = "审核反馈错误结果";
            ObservableCollection<CertificationFeedBackEnties> table = this.FkDataTableText;
            CertificationFeedBackEnties entitiy = new CertificationFeedBackEnties();
            entitiy.ItemName1 = "序号";
            entitiy.ItemValue1 = itemText.PadRight(6, ' ') + " ：   ";
            entitiy.ItemValue2 = "0";
            table.Add(entitiy);
        }
    }
}
