/*
 * A view model for a form that adds kp_hzd records. It loads, filters and deletes them and fills a
 * child AddedValueTaxInvoiceVM with kp_tzd_glxx rows. Each query is built by joining resource
 * strings from GetText with quote-escaped ids. Every SQL text branches on MenuTag matching one of
 * two resource strings, and if it matches neither the SQL stays empty. Initial computes the next
 * kphzd_no, loads the list, then calls SelectDataAgian to reset the child's entry fields.
 * addedValueTaxInvoiceVM must be set before Initial, GetData, CheckAllValue or Submit, since all
 * of them use it directly. Query and reset rebuild the filter by calling GetQueryDics, then
 * InputfPCollection, then GetQueryCondi.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common;
using DradaZo;
using Entities;
using Entities.WM.RiskControlEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    public class ModifyOrAddInvoiceNotificationReceiptVM : RCAddUpdBaseViewModel
    {
        public static ModifyOrAddInvoiceNotificationReceiptVM instance;

        private string _kptzs;

        public string kptzs
        {
            get { return _kptzs; }
            set { _kptzs = value; RaisePropertyChanged("kptzs"); }
        }

        private string _kphzd_no;

        public string kphzd_no
        {
            get { return _kphzd_no; }
            set { _kphzd_no = value; RaisePropertyChanged("kphzd_no"); }
        }

        private AddedValueTaxInvoiceVM _addedValueTaxInvoiceVM;

        public AddedValueTaxInvoiceVM addedValueTaxInvoiceVM
        {
            get { return _addedValueTaxInvoiceVM; }
            set { _addedValueTaxInvoiceVM = value; RaisePropertyChanged("addedValueTaxInvoiceVM"); }
        }

        /// <summary>
        /// Every query method compares this against GetText(65914) and GetText(66026) to choose
        /// between two SQL variants.
        /// </summary>
        public String MenuTag = "";
        /// <summary>
        /// Holds the " and ... like ..." clauses built by InputfPCollection, which GetQueryCondi
        /// appends to the kp_hzd list query.
        /// </summary>
        public String fpsqlWhere = "";

        private bool isInital = false;
        public bool _isInital { get { return isInital; } set { isInital = value; } }

        /// <summary>
        /// Passed through EscapeSql before it is placed inside a quoted literal in each query.
        /// </summary>
        private string _kp_tzd_id = "";
        public string kp_tzd_id { get { return _kp_tzd_id; } set { _kp_tzd_id = value; } }

        /// <summary>
        /// Inserted as it stands between two resource strings in the first MenuTag branch of
        /// SelectDataAgian.
        /// </summary>
        private string _sqlWhere="";
        public string sqlWhere { get { return _sqlWhere; } set { _sqlWhere = value; } }

        /// <summary>
        /// Search text; GetQueryDics turns a non-empty value into the "sbno" filter.
        /// </summary>
        private string _Name = "";

        public string Name
        {
            get { return _Name; }
            set { _Name = value; RaisePropertyChanged("Name"); }
        }


        #region Command

        /// <summary>
        /// Each command getter builds a new RelayCommand every time it is read.
        /// </summary>
        public ICommand BtnAddCommand
        {
            get
            {
                return new RelayCommand(AddCommand);
            }
        }
        public ICommand BtnDeleteCommand
        {
            get
            {
                return new RelayCommand(DeleteCommand);
            }
        }
        public ICommand BtnResetCommand
        {
            get
            {
                return new RelayCommand(ResetCommand);
            }
        }
        public ICommand BtnQueryCommand
        {
            get
            {
                return new RelayCommand(QueryCommand);
            }
        }

        public ICommand TabHzdSelectionChangedCommand
        {
            get
            {
                return new RelayCommand(TabHzdSelectionChangedExecute);
            }
        }

        #endregion Command
        /// <summary>
        /// 获取查询条件
        /// </summary>
        private void GetQueryDics()
        {
            // Cleared first so filters from an earlier query do not carry over; an empty Name
            // leaves it empty, which makes fpsqlWhere "" and the list unfiltered.
            QueryDic.Clear();
            if (!string.IsNullOrEmpty(Name))
            {
                QueryDic.Add("sbno", Name);
            }
            if (QueryDic != null && QueryDic.Count > 0)
            {
                // The keys are copied to a list because writing to the dictionary while
                // enumerating its Keys collection would throw; each value has its quotes doubled,
                // e.g. O'Neil becomes O''Neil.
                List<string> keyList = new List<string>(QueryDic.Keys);
                for (int i = 0; i < QueryDic.Count; i++)
                {
                    QueryDic[keyList[i]] = QueryDic[keyList[i]].Replace("'", "''");
                }
            }
        }
        /// <summary>
        /// 获取查询语句
        /// </summary>
        /// <returns></returns>
        public string InputfPCollection()
        {
            // Each entry becomes " and key like '%value%' ", e.g. {sbno: 0003} gives " and sbno
            // like '%0003%' "; an empty dictionary returns "".
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, string> item in QueryDic)
            {
                builder.AppendFormat(" and {0} like '%{1}%' ", item.Key, item.Value);

            }
            return builder.ToString();
        }

        #region init
        /// <summary>
        /// 初始界面载入
        /// </summary>
        public override void Initial()
        {
            try
            {
                DateTime now = DateTime.Now;
                int nowYear = now.Year;
                string countSql = "";
                string hzd_str = "";

                // Year followed by a two-digit month, e.g. March 2024 gives "202403"; one-digit
                // months are left-padded with '0'.
                string billno = nowYear.ToString() + ((now.Month.ToString().Length < 2 ? now.Month.ToString().PadLeft(2, '0') : now.Month.ToString()));

                // Picks both the count query and the list query; if MenuTag matches neither
                // branch, both strings stay empty and are still executed.
                if (MenuTag == GetText(65914))
                {
                    countSql = GetText(206320) + billno + GetText(63646);
                    hzd_str = "select * from kp_hzd where sftzd = 1 and isnull(unchecked,0)<>1 and kp_hzd_id  = '" + EscapeSql(kp_tzd_id) + GetText(18492);
                }
                else if (MenuTag == GetText(66026))
                {
                    countSql = GetText(206600) + billno + GetText(63646);
                    hzd_str = "select * from kp_hzd where sftzd = 1 and isnull(unchecked,0)<>1 and kp_hzd_id in (select kphzd_id from kp_hzd_tzd_gl where kp_tzd_id = '" + EscapeSql(kp_tzd_id) + GetText(18492);
                }

                // The scalar's last four characters become the sequence part when the text is
                // longer than four, e.g. "2024030017" gives "0017". Shorter results use a fixed
                // resource string instead. The part then goes through Calculation_sbno before
                // being joined as prefix + billno + part.
                object hzdCnt = _bizLogic.GetSclareData(countSql);

                if (hzdCnt != null)
                {
                    string hzd_no;
                    if (hzdCnt.ToString().Length > 4)
                    {
                        hzd_no = hzdCnt.ToString().Substring(hzdCnt.ToString().Length - 4, 4).ToString();
                    }
                    else
                    {
                        hzd_no = GetText(17446);
                    }
                    hzd_no = _bizLogic.Calculation_sbno(hzd_no);
                    kphzd_no = GetText(206892) + billno + hzd_no;
                }
                else
                {
                    // With no scalar result, the number ends in a fixed resource suffix after
                    // billno.
                    kphzd_no = GetText(206892) + billno + GetText(63664);
                }

                // Copies the number into the child view model so both hold the same kp_hzd_no.
                addedValueTaxInvoiceVM.kp_hzd_no = kphzd_no;

                // Replaces the list with a new collection of the queried kp_hzd rows, typed as
                // ParentClass.
                DeclarationsCollection = new ObservableCollection<ParentClass>(_bizLogic.QueryData<kp_hzd>(hzd_str));

                // Reloads the child rows and blanks its fp_dm, fp_no and sets kprq to now.
                SelectDataAgian();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so kphzd_no and the lists keep whatever
                // was set before the failure.
                CommonFunctions.WriteExceptionLog(ex, GetText(123856));
            }
        }


        private void GetQueryCondi()
        {
            // Same list query as Initial, with fpsqlWhere appended after the closing resource
            // text; stays empty if MenuTag matches neither branch.
            string hdzSql = "";
            if (MenuTag == GetText(65914))
            {
                hdzSql = "select * from kp_hzd where sftzd = 1 and isnull(unchecked,0)<>1 and kp_hzd_id  = '" + EscapeSql(kp_tzd_id) + GetText(18492) + fpsqlWhere;

            }
            else if (MenuTag == GetText(66026))
            {
                hdzSql = "select * from kp_hzd where sftzd = 1 and isnull(unchecked,0)<>1 and kp_hzd_id in (select kphzd_id from kp_hzd_tzd_gl where kp_tzd_id = '" + EscapeSql(kp_tzd_id) + GetText(18492) + fpsqlWhere;
            }
            DeclarationsCollection = new ObservableCollection<ParentClass>(_bizLogic.QueryData<kp_hzd>(hdzSql));
        }
        /// <summary>
        /// 提交
        /// </summary>
        protected override void Submit()
        {
            // KeyValue is read before SaveSubmit runs and is the key sent with the change event.
            string keyValue = KeyValue;
            addedValueTaxInvoiceVM.SaveSubmit();
            // The object added to ChangedDatas and passed in the event is the result of
            // CommonFunctions.GetCopyObject on the child's DataEntity, not the DataEntity
            // reference itself.
            zzsfp copyEntity = ETRIMP_Common.CommonFunctions.GetCopyObject<zzsfp>((zzsfp)addedValueTaxInvoiceVM.DataEntity);
            this.ChangedDatas.Add(copyEntity);
            this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(copyEntity, keyValue));
        }
        #endregion

        #region 校验
        /// <summary>
        /// 检验输入
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh ErrorEntity clears the flags from the previous check; each failed check
            // below sets its field's flag to true.
            addedValueTaxInvoiceVM.ErrorEntity = new AddedValueTaxInvoiceEntity();

            // The child's own check result, if any, is added as one message before the field
            // checks.
            string checkResult = addedValueTaxInvoiceVM.ChecktzdAllValue();
            if (!string.IsNullOrEmpty(checkResult))
            {
                DataGridOneItemsSource.Add(checkResult);
            }

            // fp_dm must be exactly 10 characters; an empty value and a wrong length give
            // different messages.
            if (string.IsNullOrEmpty(addedValueTaxInvoiceVM.DataEntity.fp_dm))
            {
                DataGridOneItemsSource.Add(GetText(229886));
                addedValueTaxInvoiceVM.ErrorEntity.fp_dm = true;
            }
            else if (addedValueTaxInvoiceVM.DataEntity.fp_dm.Length != 10)
            {
                DataGridOneItemsSource.Add(GetText(229920));
                addedValueTaxInvoiceVM.ErrorEntity.fp_dm = true;
            }

            // fp_no must be exactly 8 characters, with the same two-message split as fp_dm.
            if (string.IsNullOrEmpty(addedValueTaxInvoiceVM.DataEntity.fp_no))
            {
                DataGridOneItemsSource.Add(GetText(229954));
                addedValueTaxInvoiceVM.ErrorEntity.fp_no = true;
            }
            else if (addedValueTaxInvoiceVM.DataEntity.fp_no.Length != 8)
            {
                DataGridOneItemsSource.Add(GetText(229988));
                addedValueTaxInvoiceVM.ErrorEntity.fp_no = true;
            }

            // The duplicate lookup runs only when no message has been added so far, including the
            // child's. The key is fp_dm followed by fp_no, 18 characters when both lengths pass.
            if (DataGridOneItemsSource.Count == 0)
            {
                string fpKey = EscapeSql(addedValueTaxInvoiceVM.DataEntity.fp_dm + addedValueTaxInvoiceVM.DataEntity.fp_no);
                string otherNum = "";
                if (MenuTag == GetText(65914))
                {
                    otherNum = GetText(230020) + fpKey + GetText(18492);
                }
                else if (MenuTag == GetText(66026))
                {
                    otherNum = GetText(230134) + fpKey + GetText(18492);
                }

                object count = _bizLogic.GetSclareData(otherNum);
                // Any count above zero flags both fp_dm and fp_no; a null scalar counts as no
                // duplicate.
                if (count != null && Convert.ToInt32(count.ToString()) > 0)
                {
                    DataGridOneItemsSource.Add(GetText(230254));
                    addedValueTaxInvoiceVM.ErrorEntity.fp_dm = true;
                    addedValueTaxInvoiceVM.ErrorEntity.fp_no = true;
                }
            }

            // A kprq later than the current time is rejected; equal or earlier dates pass.
            if (DateTime.Now.CompareTo(addedValueTaxInvoiceVM.DataEntity.kprq) < 0)
            {
                DataGridOneItemsSource.Add(GetText(230284));
                addedValueTaxInvoiceVM.ErrorEntity.kprq = true;
            }
        }
        #endregion


        #region Funtion

            #region Method
        /// <summary>
        /// 添加方法
        /// </summary>
        private void AddCommand()
        {
            // Shows the child's modify button again, clears check boxes, reloads the child rows,
            // and drops the current list selection.
            addedValueTaxInvoiceVM.BtnModifyVisibility = System.Windows.Visibility.Visible;
            ClearCheckBox();
            SelectDataAgian();
            SelectItem = null;
            addedValueTaxInvoiceVM.CalcAmt();
        }

        /// <summary>
        /// 删除方法
        /// </summary>
        private void DeleteCommand()
        {
            try
            {
                // With nothing selected, only an information box is shown.
                if (null != SelectItem)
                {
                    bool? result = ETRIMP_MessageBoxWPF.Show(null, GetText(232398), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);

                    // Answering No to the YesNo prompt returns before any SQL runs.
                    if (!result.Value)
                    {
                        return;
                    }

                    string str = "";
                    if (MenuTag == GetText(65914))
                    {
                        // The statement is built from five parts: resource text, the escaped
                        // kp_hzd_id, resource text, the same id again, then closing text.
                        string[] strs = new string[5];
                        strs[0] = GetText(232424);
                        strs[1] = EscapeSql((SelectItem as kp_hzd).kp_hzd_id);
                        strs[2] = GetText(232514);
                        strs[3] = EscapeSql((SelectItem as kp_hzd).kp_hzd_id);
                        strs[4] = GetText(18356);
                        str = string.Concat(strs);
                    }
                    else if (MenuTag == GetText(66026))
                    {
                        string[] strs = new string[5];
                        strs[0] = GetText(232618);
                        strs[1] = EscapeSql((SelectItem as kp_hzd).kp_hzd_id);
                        strs[2] = GetText(232714);
                        strs[3] = EscapeSql((SelectItem as kp_hzd).kp_hzd_id);
                        strs[4] = GetText(18356);
                        str = string.Concat(strs);
                    }

                    // If MenuTag matches neither branch, str is still "" when it is executed.
                    _bizLogic.ExecuteSql(str);

                    // After the delete, Initial recomputes the number and list. The child rows are
                    // then replaced by GetKpData, totals are recalculated and the modify button is
                    // shown.
                    Initial();
                    addedValueTaxInvoiceVM.DeclarationsCollection = GetKpData();
                    addedValueTaxInvoiceVM.CalcAmt();
                    addedValueTaxInvoiceVM.BtnModifyVisibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, GetText(232824), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetText(123856));
            }
        }

        /// <summary>
        /// 重置方法
        /// </summary>
        private void ResetCommand()
        {
            try
            {
                ClearName();
                GetQueryDics();
                fpsqlWhere = InputfPCollection();
                GetQueryCondi();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetText(40374));
            }
        }

        /// <summary>
        /// 查询方法
        /// </summary>
        private void QueryCommand()
        {
            try
            {
                GetQueryDics();
                fpsqlWhere = InputfPCollection();
                GetQueryCondi();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetText(40374));
            }
        }
        /// <summary>
        /// 选项卡切换事件
        /// </summary>
        private void TabHzdSelectionChangedExecute()
        {
            // Acts only when a kp_hzd row is selected; it hides the child's modify button and
            // loads that row's data. AddCommand and DeleteCommand make the button visible again.
            if (SelectItem != null)
            {
                addedValueTaxInvoiceVM.BtnModifyVisibility = System.Windows.Visibility.Collapsed;
                GetData();
            }
        }

        /// <summary>
        /// 获取子表数据
        /// </summary>
        public ObservableCollection<kp_tzd_glxx> GetKpData()
        {
            // Returned empty when MenuTag matches neither branch, or in the first branch when no
            // rows are selected.
            ObservableCollection<kp_tzd_glxx> kpsj = new ObservableCollection<kp_tzd_glxx>();
            if (MenuTag == GetText(65914))
            {
                StringBuilder Strinbuilder = new StringBuilder();

                // Reads the selected rows from the InvoiceNotificationViewModel held in
                // RiskControlViewModel.Instence.BaseViewModel; the cast throws if that view model
                // is of another type.
                foreach (kp_tzd_glxx item in ((InvoiceNotificationViewModel)RiskControlViewModel.Instence.BaseViewModel).DeclarationsSelectedhzdDC)
                {

                    Strinbuilder.Append(string.Format(" uuid ='{0}' or ", EscapeSql(Convert.ToString(item.uuid))));
                }
                // Removes the trailing " or " (4 characters), e.g. two items give " uuid ='a' or
                // uuid ='b'" before the closing text is appended.
                if (Strinbuilder.Length > 0)
                {
                    kpsj = new ObservableCollection<kp_tzd_glxx>(_bizLogic.QueryData<kp_tzd_glxx>(GetText(230324) + Strinbuilder.Remove(Strinbuilder.Length - 4, 4).ToString() + GetText(205376)));
                }

            }
            else if (MenuTag == GetText(66026))
            {
                // In this branch the rows come from kp_tzd_id rather than the other view model's
                // selection.
                string sqlStr = GetText(230964) + EscapeSql(kp_tzd_id) + GetText(206050);
                kpsj = new ObservableCollection<kp_tzd_glxx>(_bizLogic.QueryData<kp_tzd_glxx>(sqlStr));
            }



            return kpsj;
        }



        /// <summary>
        /// 获取子表数据
        /// </summary>
        public void GetData()
        {
            string kp_sql = "";
            // Both branches query by the selected row's kp_hzd_id; GetData is only reached with a
            // non-null SelectItem from TabHzdSelectionChangedExecute.
            if (MenuTag == GetText(65914))
            {
                kp_sql = GetText(231602) + EscapeSql((SelectItem as kp_hzd).kp_hzd_id) + GetText(18492);
            }
            else if (MenuTag == GetText(66026))
            {
                kp_sql = GetText(231994) + EscapeSql((SelectItem as kp_hzd).kp_hzd_id) + GetText(18492);
            }
            addedValueTaxInvoiceVM.DeclarationsCollection = new ObservableCollection<kp_tzd_glxx>(_bizLogic.QueryData<kp_tzd_glxx>(kp_sql));
            // Copies the selected kp_hzd's code, number and kp_date into the child entry; kp_date
            // goes through Convert.ToDateTime.
            addedValueTaxInvoiceVM.DataEntity.fp_dm = (SelectItem as kp_hzd).fp_dm;
            addedValueTaxInvoiceVM.DataEntity.fp_no = (SelectItem as kp_hzd).fp_no;
            addedValueTaxInvoiceVM.DataEntity.kprq = Convert.ToDateTime((SelectItem as kp_hzd).kp_date);
            addedValueTaxInvoiceVM.CalcAmt();
            addedValueTaxInvoiceVM.ClearCheckBox();
        }
        /// <summary>
        /// 重新载入界面显示数据
        /// </summary>
        public void SelectDataAgian()
        {
            string fp_sql = "";

            // The first branch filters by sqlWhere, the second by kp_tzd_id.
            if (MenuTag == GetText(65914))
            {
                fp_sql = GetText(204758) + sqlWhere + GetText(205376);
            }
            else if (MenuTag == GetText(66026))
            {
                fp_sql = GetText(205412) + EscapeSql(kp_tzd_id) + GetText(206050);
            }

            addedValueTaxInvoiceVM.DeclarationsCollection = new ObservableCollection<kp_tzd_glxx>(_bizLogic.QueryData<kp_tzd_glxx>(fp_sql));

            // Fills tse only where it is zero or negative and je is positive, as je × tsl / 100
            // rounded to 2 places. For example je 1000 and tsl 13 give 130.00, and je 123.45 and
            // tsl 6 give 7.41.
            foreach (kp_tzd_glxx item in addedValueTaxInvoiceVM.DeclarationsCollection)
            {
                if (item.tse <= 0 && item.je > 0)
                {
                    item.tse = Math.Round(item.je * item.tsl / 100, 2);
                }
            }

            // Blanks the entry fields and sets kprq to now, which passes the future-date check in
            // CheckAllValue.
            addedValueTaxInvoiceVM.DataEntity.fp_dm = "";
            addedValueTaxInvoiceVM.DataEntity.fp_no = "";
            addedValueTaxInvoiceVM.DataEntity.kprq = DateTime.Now;
            addedValueTaxInvoiceVM.CalcAmt();
            addedValueTaxInvoiceVM.ClearCheckBox();
        }



            #endregion

            #region updateStatus

        #region 清除名称
        /// <summary>
        /// 清除名称
        /// </summary>
        private void ClearName()
        {
            Name = "";
        }
        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Returns the text that StringResources.HiddenStrings holds for the numeric id; every SQL
        /// fragment and message in this class comes from here.
        /// </summary>
        private static string GetText(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside a '...' SQL literal, e.g. a'b becomes
        /// a''b; null is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
