/*
 * Drives the window for adding or changing kp_hzd records under one notice, kp_tzd_id. It lists
 * that notice's records and lets the user filter them by remark. It passes the chosen record's
 * detail rows and invoice header, plus a generated number, into the nested
 * AddedValuetaxKpTzdViewModel. Initial reads kp_tzd_id and sqlWhere, so both must be set before it
 * runs. Picking a record loads its details through GetData, while the Add button reloads
 * unassigned rows for a new record. CheckAllValue checks the nested model's header, and Submit
 * hands saving to that model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using EvmeBex;
using LannoRel.Model;
using LannoRel.View;
using SeldaLix;
using System.Linq;
using ETRIMP_BusinessLogic;
using System.Text;
using ElraDor;
using Entities;
using RiskControlEntities = Entities.WM.RiskControlEntities;

namespace LannoRel.ViewModel
{
    public class ModifyOrAddInvoiceNotificationReceiptVM : AddUpdBaseVM
    {
        /// <summary>
        /// Holds the most recently constructed instance so other view models can reach it without a
        /// reference; each new instance replaces it.
        /// </summary>
        public static ModifyOrAddInvoiceNotificationReceiptVM instance;
        protected readonly InvoiceDataLogic _bizLogic;

        protected List<String> listColNames;

        private string _kptzs;
        public string kptzs
        {
            get
            {
                return _kptzs;
            }
            set
            {
                _kptzs = value;
                RaisePropertyChanged("kptzs");
            }
        }

        /// <summary>
        /// Holds the yyyyMM prefix plus the serial part worked out in Initial; Initial copies it to
        /// the nested model's kp_hzd_no.
        /// </summary>
        private string _kphzd_no;
        public string kphzd_no
        {
            get
            {
                return _kphzd_no;
            }
            set
            {
                _kphzd_no = value;
                RaisePropertyChanged("kphzd_no");
            }
        }

        /// <summary>
        /// Created once in the constructor; every load method writes rows and header fields into it
        /// without a null check.
        /// </summary>
        private AddedValuetaxKpTzdViewModel _addedValueTaxInvoiceVM;
        /// <summary>
        /// 增值税发票
        /// </summary>
        public AddedValuetaxKpTzdViewModel addedValueTaxInvoiceVM
        {
            get { return _addedValueTaxInvoiceVM; }
            set
            {
                _addedValueTaxInvoiceVM = value;
                RaisePropertyChanged("addedValueTaxInvoiceVM");
            }
        }

        /// <summary>
        /// Every record query filters on b.kp_tzd_id with this value after its quotes are doubled;
        /// a null value concatenates to nothing and so matches an empty id.
        /// </summary>
        public string kp_tzd_id { get; set; }

        /// <summary>
        /// Extra AND clauses from the remark filter, appended after the kp_tzd_id condition in
        /// SelectDataByKp; an empty string means no filtering.
        /// </summary>
        public string fpsqlWhere;

        /// <summary>
        /// Inserted unchanged as the first argument of CreateInvoiceWriteHzdSql in SelectDataAgian,
        /// so it must already be valid SQL text.
        /// </summary>
        public string sqlWhere { get; set; }

        private ObservableCollection<ParentClass> _DeclarationsCollection;
        /// <summary>
        /// The setter reads Count before anything else, so it needs a non-null collection; the
        /// value passed in is what gets stored and announced.
        /// </summary>
        public ObservableCollection<ParentClass> DeclarationsCollection
        {
            get { return _DeclarationsCollection; }
            set
            {
                if (value.Count == 0)
                {
                    _DeclarationsCollection = new ObservableCollection<ParentClass> { new RiskControlEntities.ghs() };
                }
                _DeclarationsCollection = value;
                RaisePropertyChanged("DeclarationsCollection");
            }
        }

        private ParentClass _selectItem;
        /// <summary>
        /// A non-null item loads its details at once through GetData, which casts it to kp_hzd;
        /// setting null, as BtnAddClick does, leaves the detail model untouched.
        /// </summary>
        public ParentClass SelectItem
        {
            get { return _selectItem; }
            set
            {
                _selectItem = value;
                if (value != null)
                {
                    GetData();
                }
                RaisePropertyChanged("kp_tzd_id");
            }
        }

       

        /// <summary>
        /// Replaces SelectedDC with a new dictionary rather than clearing it, so any earlier
        /// reference to the old one keeps its entries.
        /// </summary>
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            SelectedDC = new Dictionary<string, ParentClass>();
        }

        /// <summary>
        /// Column-to-text filter pairs: MainCollection rebuilds them and InputfPCollection turns
        /// them into SQL.
        /// </summary>
        public Dictionary<string, string> QueryDic { get; set; }

        public bool _isInital { get; set; }

        protected Dictionary<string, ParentClass> SelectedDC;

        private bool _isAllSelected;
        public bool IsAllSelected
        {
            get
            {
                return _isAllSelected;
            }
            set
            {
                _isAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
        }

        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
                RaisePropertyChanged("Name");
            }
        }



        public ModifyOrAddInvoiceNotificationReceiptVM()
            : base()
        {
            // Fields are set directly rather than through the properties, so no change notices
            // fire while the object is still being built.
            _bizLogic = new InvoiceDataLogic();

            fpsqlWhere = string.Empty;
            SelectedDC = new Dictionary<string, ParentClass>();
            QueryDic = new Dictionary<string, string>();
            _DeclarationsCollection = new ObservableCollection<ParentClass>();
            _Name = string.Empty;

            _addedValueTaxInvoiceVM = new AddedValuetaxKpTzdViewModel();
            // Published through the static field only as the last step, after every member it
            // exposes is ready.
            instance = this;
        }

        /// <summary>
        /// Each read builds a new RelayCommand around the handler, so the command object differs
        /// between reads but always runs the same method.
        /// </summary>
        public ICommand BtnAddCommand
        {
            get
            {
                return new RelayCommand(BtnAddClick);
            }
        }

        public ICommand BtnDeleteCommand
        {
            get
            {
                return new RelayCommand(BtnDeleteClick);
            }
        }

        public ICommand BtnResetCommand
        {
            get
            {
                return new RelayCommand(BtnResetClick);
            }
        }

        public ICommand BtnQueryCommand
        {
            get { return new RelayCommand(BtnQueryClick); }
        }

        public ICommand TabHzdSelectionChangedCommand
        {
            get { return new RelayCommand(TabHzdSelectionChanged); }
        }

        /// <summary>
        /// 判断表达式
        /// </summary>
        private void MainCollection()
        {
            List<String> Qlist;
            int i;

            // Starts from an empty dictionary so that a cleared Name drops the Remark filter
            // instead of keeping the previous one.
            QueryDic.Clear();

            if (!string.IsNullOrEmpty(Name))
            {
                QueryDic.Add("Remark", Name);
            }

            if (QueryDic != null && QueryDic.Keys.Count > 0)
            {
                // Keys are copied to a list first because writing through the indexer while
                // enumerating Keys would break the enumeration; each value has its quotes doubled,
                // e.g. a'b becomes a''b.
                Qlist = new List<String>(QueryDic.Keys);
                for (i = 0; i < QueryDic.Count; i++)
                {
                    QueryDic[Qlist[i]] = QueryDic[Qlist[i]].Replace("'", "''");
                }
            }
        }

        /// <summary>
        /// Each pair becomes a clause matching rows whose column contains the value and is not
        /// blank, e.g. Remark=abc gives " AND ISNULL(Remark,'') like '%abc%' AND Remark &lt;&gt;
        /// ''". An empty dictionary gives an empty string. Values go in as they stand, so
        /// MainCollection must run first to double their quotes.
        /// </summary>
        public string InputfPCollection()
        {
            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, string> kvp in QueryDic)
            {
                sb.AppendFormat(" AND ISNULL({0},'') like '%{1}%' AND {0} <> ''", kvp.Key, kvp.Value);
            }

            return sb.ToString();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {

            try
            {
                string year = DateTime.Now.Year.ToString();
                // Pads the month to two digits, so month 3 gives 03 and month 11 stays 11, keeping
                // the prefix six characters long.
                string month = DateTime.Now.Month >= 10 ? DateTime.Now.Month.ToString() : "0" + DateTime.Now.Month.ToString();

                // The stored query is completed with the yyyyMM prefix, the SQL wildcard % and a
                // closing quote, so it looks only at numbers starting with this month's prefix.
                string sql = ETRIMP_Common.CommonSqls.HzdMaxNoSql + year + month + "%'";

                var result = _bizLogic.GetSclareData(sql);

                // For a result longer than four characters, only its last four characters (e.g.
                // 0007) go to Calculation_sbno to form the serial. A shorter non-null result is
                // treated as 0000, and no result at all yields the serial 0001 directly.
                if (null != result && result.ToString().Length > 4)
                {
                    kphzd_no = year + month + _bizLogic.Calculation_sbno(result.ToString().Substring(result.ToString().Length - 4, 4).ToString());
                }
                else if (null != result)
                {
                    kphzd_no = year + month + _bizLogic.Calculation_sbno("0000");
                }
                else
                {
                    kphzd_no = year + month + "0001";
                }

                // Gives the nested model the number so the record it saves carries it.
                addedValueTaxInvoiceVM.kp_hzd_no = kphzd_no;

                // Loads this notice's records with no remark filter and then resets the detail
                // side; any exception is only logged, so the view keeps whatever was already
                // updated.
                string tzdid = "WHERE b.kp_tzd_id='" + EscapeSqlLiteral(kp_tzd_id) + "'";

                DeclarationsCollection = new ObservableCollection<ParentClass>(_bizLogic.QueryData<RiskControlEntities.kp_hzd>("", tzdid));

                SelectDataAgian();
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "发生有错误");
            }
        }

        /// <summary>
        /// Runs the same kp_tzd_id query as Initial with the current remark clauses appended;
        /// assigning through the property raises the list's change notice.
        /// </summary>
        private void SelectDataByKp()
        {
            string sql = string.Empty;

            sql = "WHERE b.kp_tzd_id='" + EscapeSqlLiteral(kp_tzd_id) + "'" + fpsqlWhere;

            DeclarationsCollection = new ObservableCollection<ParentClass>(_bizLogic.QueryData<RiskControlEntities.kp_hzd>("", sql));
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. a'b becomes
        /// a''b; null stays null, which concatenation turns into nothing.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Saving is done entirely by the nested model, from the header and rows already loaded
        /// into it.
        /// </summary>
        protected override void Submit()
        {
            addedValueTaxInvoiceVM.SaveSubmit();
        }

        protected override void CheckAllValue()
        {
            // A fresh ErrorEntity clears field flags left by any earlier check before new ones are
            // set.
            addedValueTaxInvoiceVM.ErrorEntity = new AddedValueTaxInvoiceEntity();

            // Each failed rule adds a comma-ended message to DataGridOneItemsSource and flags the
            // matching field in ErrorEntity.
            string tzdResult = addedValueTaxInvoiceVM.ChecktzdAllValue();
            if (!string.IsNullOrEmpty(tzdResult))
            {
                DataGridOneItemsSource.Add(tzdResult);
            }

            /*发票代码为10位*/
            string FpDmResult = addedValueTaxInvoiceVM.DataEntity.fp_dm;
            // Only an fp_dm of exactly 10 characters passes the length test; an empty or null
            // value gets its own message.
            if (!string.IsNullOrEmpty(FpDmResult))
            {
                if (FpDmResult.Length != 10)
                {
                    DataGridOneItemsSource.Add("发票代码应为10位或者12位,");
                    addedValueTaxInvoiceVM.ErrorEntity.fp_dm = true;
                }
            }
            else
            {
                DataGridOneItemsSource.Add("发票代码为空,");
                addedValueTaxInvoiceVM.ErrorEntity.fp_dm = true;
            }

            /*发票号码为8位*/
            string FpNoResult = addedValueTaxInvoiceVM.DataEntity.fp_no;
            // fp_no must be exactly 8 characters; an empty or null value gets its own message.
            if (!string.IsNullOrEmpty(FpNoResult))
            {
                if (FpNoResult.Length != 8)
                {
                    DataGridOneItemsSource.Add("发票号码应为8位,");
                    addedValueTaxInvoiceVM.ErrorEntity.fp_no = true;
                }
            }
            else
            {
                DataGridOneItemsSource.Add("发票号码为空,");
                addedValueTaxInvoiceVM.ErrorEntity.fp_no = true;
            }

            // The duplicate lookup runs only while no message has been collected, so a malformed
            // code or number never reaches the database. Code and number are joined into one
            // literal, e.g. 10 plus 8 characters gives an 18-character value.
            if (DataGridOneItemsSource.Count == 0)
            {
                string sql;
                sql = ETRIMP_Common.CommonSqls.CheckfpNoAndfpDmForAddedValueTaxInvoicSql + (addedValueTaxInvoiceVM.DataEntity.fp_dm + addedValueTaxInvoiceVM.DataEntity.fp_no).Replace("'", "''") + "'";

                var results = _bizLogic.GetSclareData(sql);
                // Any count above zero means an invoice with this code and number is already
                // stored, so both fields are flagged.
                if (results != null && Convert.ToInt32(results.ToString()) > 0)
                {
                    DataGridOneItemsSource.Add("已存在发票代码和发票号码一样的增值税发票,");
                    addedValueTaxInvoiceVM.ErrorEntity.fp_dm = true;
                    addedValueTaxInvoiceVM.ErrorEntity.fp_no = true;
                }
            }

            /*开票日期不能大于当前日期*/
            if (DateTime.Now < addedValueTaxInvoiceVM.DataEntity.kprq)
            {
                // Checked whatever happened before; a date later than now, even by the time of day
                // alone, is rejected.
                DataGridOneItemsSource.Add("开票日期应不大于当前日期,");
                addedValueTaxInvoiceVM.ErrorEntity.kprq = true;
            }
        }

        /// <summary>
        /// 获取开票数据
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<RiskControlEntities.kp_tzd_glxx> GetKpData()
        {
            // Reloads from the database, by uuid, the rows picked in
            // InvoiceNotificationHZWriteViewModel.instance.
            ObservableCollection<RiskControlEntities.kp_tzd_glxx> list = new ObservableCollection<RiskControlEntities.kp_tzd_glxx>();
            string uuids = "";
            StringBuilder sb = new StringBuilder();

            foreach (RiskControlEntities.kp_tzd_glxx entxx in InvoiceNotificationHZWriteViewModel.instance.DeclarationsSelectedhzdDC)
            {
                // Each uuid is escaped, quoted and followed by a comma, so picks a and b build
                // 'a','b',; a null uuid becomes ''.
                sb.Append(string.Format("'{0}',", EscapeSqlLiteral(entxx.uuid == null ? null : entxx.uuid.ToString())));
            }

            // Drops the trailing comma; with no picked rows the builder is empty and Remove
            // throws, so at least one row must be picked.
            uuids = sb.Remove(sb.Length - 1, 1).ToString();

            // The uuid list becomes an IN filter on a.uuid appended to SelectCreateInvoiceDataSql.
            string sql = ETRIMP_Common.CommonSqls.SelectCreateInvoiceDataSql + " d where 1=1 and a.uuid in (" + uuids + ")";

            list = new ObservableCollection<RiskControlEntities.kp_tzd_glxx>(_bizLogic.QueryData<RiskControlEntities.kp_tzd_glxx>("", sql));

            return list;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        public void GetData()
        {
            // SelectItem must be a kp_hzd: its kp_hzd_id fills the details query, and its fp_dm,
            // fp_no and kp_date fill the nested header, with kp_date passed through
            // Convert.ToDateTime.
            addedValueTaxInvoiceVM.DeclarationsCollection = new ObservableCollection<RiskControlEntities.kp_tzd_glxx>(_bizLogic.QueryData<RiskControlEntities.kp_tzd_glxx>("", string.Format(CommonSqls.SelectCreateInvoiceDataDetailsSql, (SelectItem as RiskControlEntities.kp_hzd).kp_hzd_id)));

            addedValueTaxInvoiceVM.DataEntity.fp_dm = ((RiskControlEntities.kp_hzd)SelectItem).fp_dm;
            addedValueTaxInvoiceVM.DataEntity.fp_no = ((RiskControlEntities.kp_hzd)SelectItem).fp_no;
            addedValueTaxInvoiceVM.DataEntity.kprq = Convert.ToDateTime(((RiskControlEntities.kp_hzd)SelectItem).kp_date);

            // Totals and check boxes are reset only after the new rows and header are in place.
            addedValueTaxInvoiceVM.CalcAmt();
            addedValueTaxInvoiceVM.ClearCheckBox();
        }

        public void SelectDataAgian()
        {
            // Loads rows through CreateInvoiceWriteHzdSql, with sqlWhere as the first argument and
            // an empty second one, for starting a new record.
            addedValueTaxInvoiceVM.DeclarationsCollection = new ObservableCollection<RiskControlEntities.kp_tzd_glxx>(_bizLogic.QueryData<RiskControlEntities.kp_tzd_glxx>("", string.Format(CommonSqls.CreateInvoiceWriteHzdSql, sqlWhere, "")));
            foreach (RiskControlEntities.kp_tzd_glxx entxx in addedValueTaxInvoiceVM.DeclarationsCollection)
            {
                //拆分数据时累计金额存在负数情况
                if (entxx.tse <= 0 && entxx.je > 0)
                {
                    // A row with a positive je but no positive tse gets tse rebuilt as je times
                    // tsl percent, rounded to two places, e.g. je 333.33 at tsl 13 gives 43.3329
                    // and then 43.33.
                    entxx.tse = Math.Round((entxx.je * entxx.tsl) / 100, 2);
                }
            }
            // Blanks the header and dates it now so the user can enter a new invoice code, number
            // and date.
            addedValueTaxInvoiceVM.DataEntity.fp_dm = "";
            addedValueTaxInvoiceVM.DataEntity.fp_no = "";
            addedValueTaxInvoiceVM.DataEntity.kprq = DateTime.Now;
            addedValueTaxInvoiceVM.CalcAmt();
            addedValueTaxInvoiceVM.ClearCheckBox();

        }

        private void BtnResetClick()
        {
            try
            {
                // Clearing Name first makes MainCollection build an empty filter, so fpsqlWhere
                // becomes empty and the notice's full list is reloaded.
                CleanValue();
                MainCollection();
                fpsqlWhere = InputfPCollection();
                SelectDataByKp();

            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "发生有错误");
            }
        }

        private void CleanValue()
        {
            Name = "";
        }

        private void BtnAddClick()
        {
            // The detail rows are reloaded before SelectItem is set to null; the setter skips
            // GetData for null, so the fresh rows stay and the list loses its selection.
            addedValueTaxInvoiceVM.BtnModifyVisibility = Visibility.Visible;
            ClearCheckBox();
            SelectDataAgian();
            SelectItem = null;
            addedValueTaxInvoiceVM.CalcAmt();
        }

        private void BtnDeleteClick()
        {
            try
            {
                if (SelectItem != null)
                {
                    // Nothing is deleted unless the user confirms with OK.
                    Nullable<bool> result =
                        ETRIMP_MessageBoxWPF.Show(null, "是否确定删除记录？",
                        ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);

                    if (result.Value == false)
                        return;
                    string sql = "";
                    string[] strarr = new string[5];
                    strarr[0] = "DELETE kp_tzd_glxx WHERE kp_hzd_id='";
                    strarr[1] = EscapeSqlLiteral(((RiskControlEntities.kp_hzd)SelectItem).kp_hzd_id);
                    strarr[2] = "'DELETE kp_tzd_mx WHERE kp_hzd_id='";
                    strarr[3] = EscapeSqlLiteral(((RiskControlEntities.kp_hzd)SelectItem).kp_hzd_id);
                    strarr[4] = "'";
                    // The two DELETE statements are joined into one batch that removes the
                    // kp_tzd_glxx and kp_tzd_mx rows of the selected kp_hzd_id in a single
                    // ExecuteSql call.
                    sql = string.Concat(strarr);
                    _bizLogic.ExecuteSql(sql);

                    // Initial then recomputes the number and the list; after that, the detail rows
                    // are replaced by those picked in the other view model and the totals are
                    // recomputed.
                    Initial();
                    addedValueTaxInvoiceVM.DeclarationsCollection = GetKpData();
                    addedValueTaxInvoiceVM.CalcAmt();
                    addedValueTaxInvoiceVM.BtnModifyVisibility = Visibility.Visible;
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择要删除的数据行！",
                        ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "发生有错误");
            }
        }

        private void BtnQueryClick()
        {
            try
            {
                // MainCollection must run before InputfPCollection so the quotes in Name are
                // doubled before they enter the SQL.
                MainCollection();
                fpsqlWhere = InputfPCollection();

                SelectDataByKp();
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "发生有错误");
            }
        }

        private void TabHzdSelectionChanged()
        {
            if (SelectItem != null)
            {
                // Hides the modify button and reloads the selected record; with no selection
                // nothing changes.
                addedValueTaxInvoiceVM.BtnModifyVisibility = Visibility.Collapsed;
                GetData();
            }
        }
    }
}
