/*
 * Backs an add/edit form for one bnsh_info record. The constructor loads the table's column names,
 * a field dictionary and two lookup tables (currency codes and bnsh reason codes) once. Initial
 * then picks or creates the entity. Text boxes and combo boxes report lost focus or Enter through
 * LostFocusCommond, which formats and validates the value and then dispatches by control name to
 * fill derived fields such as currency names, rates, the RMB amount and the converted ratio.
 * CheckAllValue re-checks the whole record, and Submit inserts or updates the row and refreshes
 * the DBTS list or the detail-collecting list according to IsDBTS.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ResourceDic.Combobox;
using ElraDor.WPFWindow;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using DetailEntities.WM;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
	public partial class AddUpdBnshInfoViewModel : AddUpdBaseVM
	{
		/// <summary>
		/// Column names of bnsh_info read in the constructor. Submit passes them to GetDataDic, so
		/// only real columns go into the insert or update.
		/// </summary>
		private List<string> fieldsInfo;
		private DataBizLogic dataBizLogic = new DataBizLogic();
		private DetailCollectionBizLogic detailCSBizLogic = new DetailCollectionBizLogic();


		private bnsh_info _dataEntity;

		/// <summary>
		/// Selects the DBTS path: the shorter bgd_no lookup in CheckRmb_amt, flag "2" on submit,
		/// and DBTSViewModel as the list to refresh.
		/// </summary>
		public bool IsDBTS = false;

		/// <summary>
		/// True only while Initial runs, so code that reads it can tell loading apart from user
		/// edits.
		/// </summary>
		public bool _isInital { get; set; }

        /// <summary>
        /// 判断是否是申报环节
        /// </summary>
        public bool isDeclare { get; set; }

		/// <summary>
		/// 当前集合中显示的对象
		/// </summary>
		public bnsh_info DataEntity
		{
			get
			{
				return _dataEntity;
			}
			set
			{
				_dataEntity = value;
				RaisePropertyChanged("DataEntity");
			}
		}

		private WMBnshInfoIsErrorEntity _ErroEntiry;
		public WMBnshInfoIsErrorEntity ErroEntity
		{
			get { return _ErroEntiry; }
			set
			{
				_ErroEntiry = value;
				RaisePropertyChanged("ErroEntity");
			}
		}

		#region 币制，运抵国，用于下方下拉列表

		private ObservableCollection<CurrencyType> _bottomCollectionBicode;

		public ObservableCollection<CurrencyType> BottomCollectionBicode
		{
			get { return _bottomCollectionBicode; }
			set
			{
				_bottomCollectionBicode = value;
				RaisePropertyChanged("BottomCollectionBicode");
			}
		}

		private CurrencyType _currencyTypeSelectedItem;

		public CurrencyType BottomCollectionSelectedItemBicode
		{
			get { return this._currencyTypeSelectedItem; }
			set
			{
				this._currencyTypeSelectedItem = value;
				if (value == null)
				{
					// Clearing the currency also zeroes the rate, so LoadBicodeInfo looks the rate
					// up again when a currency is chosen later.
					this.DataEntity.biname = string.Empty;
					this.DataEntity.yb_hl = 0;
				}
				RaisePropertyChanged("BottomCollectionSelectedItemBicode");
			}
		}

		private ObservableCollection<CurrencyType> _bottomCollectionShBicode;

		public ObservableCollection<CurrencyType> BottomCollectionShBicode
		{
			get { return _bottomCollectionShBicode; }
			set
			{
				_bottomCollectionShBicode = value;
				RaisePropertyChanged("BottomCollectionShBicode");
			}
		}

		private CurrencyType _currencyTypeShSelectedItem;

		public CurrencyType BottomCollectionSelectedItemShBicode
		{
			get { return this._currencyTypeShSelectedItem; }
			set
			{
				this._currencyTypeShSelectedItem = value;
				if (value == null)
				{
					this.DataEntity.sh_biname = string.Empty;
				}

				RaisePropertyChanged("BottomCollectionSelectedItemShBicode");
			}
		}

		private ObservableCollection<CantExchangeCode> _bottomCollectionBnshcode;

		public ObservableCollection<CantExchangeCode> BottomCollectionBnshcode
		{
			get { return _bottomCollectionBnshcode; }
			set
			{
				_bottomCollectionBnshcode = value;
				RaisePropertyChanged("BottomCollectionBnshcode");
			}
		}

		private CantExchangeCode _cantExchangeCodeSelectedItem;

		public CantExchangeCode BottomCollectionSelectedItemBnshcode
		{
			get { return this._cantExchangeCodeSelectedItem; }
			set
			{
				this._cantExchangeCodeSelectedItem = value;
				if (value == null)
				{
					// A cleared reason only empties zm_type. A chosen reason copies its code into
					// bnsh_yycd and refills bnsh_yy and zm_type from bnshTableInfo.
					this.DataEntity.zm_type = string.Empty;
				}
				else
				{
					this.DataEntity.bnsh_yycd = value.bnshcode;
					LoadBnshInfo();
				}

				RaisePropertyChanged("BottomCollectionSelectedItemBnshcode");
			}
		}

		#endregion

		private DetailCollectionBizLogic detailCollectionBizLogic = new DetailCollectionBizLogic();

		/// <summary>
		/// Currency rows cached at construction. They give biname, def_hl and the bot_hl/top_hl
		/// limits used by LoadBicodeInfo, LoadShBicodeInfo and CheckYb_hl.
		/// </summary>
		private DataTable EqualBicodeTableInfo;

		private DataTable bnshTableInfo;

		private DateTime? _TextHtshDate;

		public DateTime? TextHtshDate
		{
			get { return _TextHtshDate; }
			set {
				// The entity always receives a concrete date: a null picker value is stored as 1
				// Jan 1900. A picker year of 1900 or earlier leaves the bound property empty.
				_TextHtshDate = value;
				if (value != null) { 
					//datapicker没有清空处理，会默认取系统时间
					if (value.Value.Year <= 1900)
						_TextHtshDate = null;
					DataEntity.htsh_date = value.Value; }
				else
				{ DataEntity.htsh_date = new DateTime(1900, 1, 1); }
				RaisePropertyChanged("TextHtshDate");
			}
		}

		private DateTime? _TextJxsDate;


		public DateTime? TextJxsDate
		{
			get { return _TextJxsDate; }
			set
			{
				_TextJxsDate = value;
                // As with the contract date, an empty picker is stored in jxs_date as 1 Jan 1900.
                // LoadBicodeInfo uses the month of jxs_date to find the rate.
                if (value == null)
                { DataEntity.jxs_date = new DateTime(1900, 1, 1); }
				else
				DataEntity.jxs_date = value.Value;
				RaisePropertyChanged("TextJxsDate");
			}
		}

		public AddUpdBnshInfoViewModel()
		{
			TableName = "bnsh_info";
			EntityName = "BnshInfo";
			KeyFiled = "bnsh_ID";
			// Field names handed to ResetDataEntiyValue when a new record starts from the last
			// saved one (see Initial).
			continueFields = new string[] { "jxs_date", "sb_pc", "sb_no", "inv_no", "bgd_no", "bicode",
				"biname", "yb_amt", "sh_bicode", "sh_biname", "bnsh_yy", "bnsh_yycd", "jg_cd", "bnsh_no",
				"zm_type", "htsh_no" };
			fieldsInfo = dataBizLogic.GetTableColNames(TableName);
			DetailCollectionBizLogic entityBizLogic = new DetailCollectionBizLogic();
			_filedsInfo = entityBizLogic.LoadEntitiesDictionary(EntityName, "WM");
			EqualBicodeTableInfo = (DataTable)dataBizLogic.SelectFromTableName("ciqDetailCollecting_EqualBicode", "", "");

			BottomCollectionBicode = new ObservableCollection<CurrencyType>(dataBizLogic.DataTableToList<CurrencyType>(EqualBicodeTableInfo));
			// The ObservableCollection constructor copies the items, so the two currency combos
			// share rows but not list instances.
			BottomCollectionShBicode = new ObservableCollection<CurrencyType>(BottomCollectionBicode);
			bnshTableInfo = (DataTable)dataBizLogic.SelectFromTableName("ciqDetailCollecting_CantExchangeCode", "", "");
			BottomCollectionBnshcode = new ObservableCollection<CantExchangeCode>(dataBizLogic.DataTableToList<CantExchangeCode>(bnshTableInfo));
		}
		
		/// <summary>
		/// With KeyValue set, the existing row is loaded for editing and the first query result is
		/// used. Otherwise a new record is prepared, either seeded from the record keyed by
		/// LastKeyValue or blank with sb_ym set to the current month. In both new-record cases
		/// bnsh_ID gets a fresh 32-character GUID, which Submit uses as the key on insert.
		/// </summary>
		public override void Initial()
		{
			_isInital = true;
			IsAllEnabled = true;
			//初始化用于验证的实体
			ErroEntity = new WMBnshInfoIsErrorEntity();
			if (!string.IsNullOrWhiteSpace(KeyValue))
			{
				DataEntity = dataBizLogic.QueryEntityByColum<bnsh_info>(TableName, KeyFiled, KeyValue)[0];
				TextJxsDate = DataEntity.jxs_date;
				TextHtshDate = DataEntity.htsh_date;
			}
			else
			{
				if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
				{
					DataEntity = dataBizLogic.QueryEntityByColum<bnsh_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
				}
				if (DataEntity == null)
				{
					DataEntity = new bnsh_info();
					DataEntity.sb_ym = DateTime.Now.ToString("yyyy-MM");
					TextJxsDate = null;
					TextHtshDate = null;
				}
				else
				{
					// Seeding from the last record keeps its entity and passes continueFields to
					// ResetDataEntiyValue. The contract date is carried over, while the jxs date
					// starts empty.
					ResetDataEntiyValue(DataEntity, continueFields);
					TextJxsDate = null;
					TextHtshDate = DataEntity.htsh_date;
				}
				DataEntity.bnsh_ID = Guid.NewGuid().ToString("N");
			}
			_isInital = false;
		}

		private void CheckSb_ym()
		{
			if (DataEntity.sb_ym.Length != 6)
				return;

			DateTime sbDate;
			if (!DateTime.TryParseExact(DataEntity.sb_ym, "yyyy-MM", null, DateTimeStyles.None, out sbDate))
			{
				base.DataGridOneItemsSource.Add("*申报年月格式不正确");
				ErroEntity.sb_ym = true;
				return;
			}
			// Both range checks run, so a year outside the range adds a message and sets the sb_ym
			// flag. For example, 1999 fails the lower bound, and a year two past the current one
			// fails the upper bound.
			if (sbDate.Year > DateTime.Now.Year + 1)
			{
				base.DataGridOneItemsSource.Add(string.Format("*申报年月不能晚于{0}年", DateTime.Now.ToString("yyyy")));
				ErroEntity.sb_ym = true;
			}
			if (sbDate.Year < 2000)
			{
				base.DataGridOneItemsSource.Add("*申报年月格式不正确");
				ErroEntity.sb_ym = true;
			}
		}

		/// <summary>
		/// Sets biname from the cached currency rows by exact bicode match. If the name changes,
		/// the rate is reset to 0. When the rate is 0, it is filled from
		/// ciqDetailCollecting_BicodeRate for the jxs_date month, or from the currency's def_hl if
		/// that query returns no row.
		/// </summary>
		private void LoadBicodeInfo()
		{
			var rows = EqualBicodeTableInfo.AsEnumerable().Where(row => row["bicode"].Equals(DataEntity.bicode));
			if (rows.Count() == 0)
			{
				DataEntity.biname = string.Empty;
				DataEntity.yb_hl = 0;
				return;
			}

			string newBiname = rows.First()["biname"].ToString();
			if (!newBiname.Equals(DataEntity.biname))
				DataEntity.yb_hl = 0;
			DataEntity.biname = newBiname;
			// An existing non-zero rate for this currency is kept, so a rate that was typed or loaded
			// is not overwritten. BottomCollectionSelectedItemBicode = null or a different currency
			// resets it to 0, which allows it to be looked up again.
			if (DataEntity.yb_hl != 0)
				return;

			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("jxs_date", DataEntity.jxs_date.ToString("yyyy-MM"));
			parameters.Add("bicode", DataEntity.bicode);
			DataTable rateTable = dataBizLogic.SelectFromTableName("ciqDetailCollecting_BicodeRate", parameters);
			if (rateTable.Rows.Count > 0)
				DataEntity.yb_hl = CommonFunctions.ToDecimal(rateTable.Rows[0]["hl"].ToString());
			else
				DataEntity.yb_hl = CommonFunctions.ToDecimal(rows.First()["def_hl"].ToString());
		}

		private void LoadShBicodeInfo()
		{
			var rows = EqualBicodeTableInfo.AsEnumerable().Where(row => row["bicode"].Equals(DataEntity.sh_bicode));
			if (rows.Count() != 0)
				DataEntity.sh_biname = rows.First()["biname"].ToString();
			else
				DataEntity.sh_biname = string.Empty;
		}

		private void LoadBnshInfo()
		{
			var rows = bnshTableInfo.AsEnumerable().Where(row => row["bnshcode"].Equals(DataEntity.bnsh_yycd));
			if (rows.Count() != 0)
			{
				DataEntity.bnsh_yy = rows.First()["bnshname"].ToString();
				DataEntity.zm_type = rows.First()["zmtype"].ToString();
			}
			else
			{
				DataEntity.bnsh_yy = string.Empty;
				DataEntity.zm_type = string.Empty;
			}
		}

		/// <summary>
		/// A bound of 0 means that side is unchecked. For example, with bot_hl 600, top_hl 700 and
		/// yb_hl 720, a warning is added and the rate is not stored. An in-range rate is saved back
		/// through Set_bicode_new_hl.
		/// </summary>
		private void CheckYb_hl()
		{
			if (BottomCollectionSelectedItemBicode == null)
				return;

			decimal botHl = BottomCollectionSelectedItemBicode.bot_hl;
			decimal topHl = BottomCollectionSelectedItemBicode.top_hl;
			if ((botHl != 0 && botHl > DataEntity.yb_hl) || (topHl != 0 && DataEntity.yb_hl > topHl))
			{
				base.DataGridTwoItemsSource.Add("*汇率超出范围，应在" + CommonFunctions.RoundDecimal(botHl, 5).ToString()
					+ "至" + CommonFunctions.RoundDecimal(topHl, 5).ToString() + "之间");
				return;
			}
			dataBizLogic.Set_bicode_new_hl(DataEntity.bicode, DataEntity.yb_hl.ToString(), "bicode");
		}

		private void CheckRmb_s()
		{
			// The rate is per 100 units of currency. For example, yb_amt 1000 and yb_hl 650.5 give
			// 1000 × 650.5 / 100 = 6505.00.
			DataEntity.rmb_amt = CommonFunctions.RoundDecimal(DataEntity.yb_amt * DataEntity.yb_hl / 100, 2);
		}

		/// <summary>
		/// Starts from a fresh error entity so flags from an earlier check do not persist. Messages
		/// in DataGridOneItemsSource are paired with ErroEntity flags, while those in
		/// DataGridTwoItemsSource set no flag.
		/// </summary>
		protected override void CheckAllValue()
		{
            #region 检查每一个label中的数据是否合法

			ErroEntity = new WMBnshInfoIsErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, false, null);
			detailCSBizLogic.CheckWmShFlag(DataEntity, base.DataGridOneItemsSource, ErroEntity, IsDBTS);
            if (DataEntity.yb_amt <= 0)
            {
				dataGridOneItemsSource.Add("*原币金额：检查项必须大于0");
				ErroEntity.yb_amt = true;
			}
            if (DataEntity.yb_hl <= 0)
            {
				dataGridOneItemsSource.Add("*原币汇率：检查项必须大于0");
				ErroEntity.yb_hl = true;
			}
            if (DataEntity.rmb_amt <= 0)
            {
				dataGridOneItemsSource.Add("*人民币金额：检查项必须大于0");
				ErroEntity.rmb_amt = true;
			}
            if (DataEntity.wsh_yb_amt == 0)
            {
				dataGridOneItemsSource.Add("*转换后美元总价：检查项不能为空 如果没有转换，按抄关里人民币总价 ");
				ErroEntity.wsh_yb_amt = true;
			}
            if (DataEntity.wsh_bl == 0)
            {
				dataGridOneItemsSource.Add("*转换后比例:检查项不能为空 进口:计算方式为【转换后美元比例*计价方式】出口:转换后美元比例 ");
				ErroEntity.wsh_bl = true;
			}

            #endregion

			CheckSb_ym();
			CheckRmb_amt(false, true);
			CheckYb_hl();
			// The sentinel strings make CheckCalculationMethod and CheckStatement compare values
			// rather than overwrite them.
			CheckCalculationMethod("SpecialContent");
			CheckStatement("因为进出口比率");
        }

        /// <summary>
        /// isLoad copies inv_no from the matching bgd record (or clears it when none is found).
        /// isCheck adds the validation messages. The bgd_no field's lost focus passes (true,
        /// false), and CheckAllValue passes (false, true).
        /// </summary>
        private void CheckRmb_amt(bool isLoad, bool isCheck)
        {
			if (isCheck)
			{
				// Index checks on bgd_no: characters 19–20 must not both be "0", and character 18
				// must be "0". For a 21-character number, Substring(19, 2) is its last two
				// characters.
				if (DataEntity.bgd_no.Length < 21)
				{
					base.DataGridOneItemsSource.Add("*关封编号校验:关封编号长度不足21位");
					ErroEntity.bgd_no = true;
				}
				else
				{
					if (DataEntity.bgd_no.Substring(19, 2).Equals("00"))
					{
						base.DataGridOneItemsSource.Add("*运输标志：检查项不能为空（转车/联运 转关前线） 按照文件：标识规则：其中第19位为运输方式第1位:H=海运 A=空运 ，第18位为运输方式第2位:M 表示水运与陆运，S 表示 水运与空运，第20位用于区分境外还是境内");
						ErroEntity.bgd_no = true;
					}
					if (!DataEntity.bgd_no.Substring(18, 1).Equals("0"))
					{
						base.DataGridOneItemsSource.Add("*运输标识校验:关封单的运输标识开头为1，启运国和受灾国必须一致才可以引用");
						ErroEntity.bgd_no = true;
					}
				}
				// A count above zero for the same bgd_no and sb_ym in this table only adds a
				// warning and sets no error flag.
				if (dataBizLogic.Chk_bgd_no_rep(TableName, DataEntity.bgd_no, DataEntity.sb_ym) > 0)
					base.DataGridTwoItemsSource.Add("*表头关封编号重复，车队请检查是否是集中申报，是否已经引用关封申报单");
			}

			// In DBTS mode only the check pass runs the DBTS lookup. An empty result is an error,
			// and inv_no is never loaded.
			if (IsDBTS)
			{
				if (!isCheck)
					return;
				using (DataSet ds = (DataSet)dataBizLogic.Sel_ds_shhx_data_bgdDbts(DataEntity.bgd_no, isDeclare))
				{
					if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
					{
						base.DataGridOneItemsSource.Add("*DBTS的关封单仅允许撤销后才能再次引用");
						ErroEntity.bgd_no = true;
					}
				}
				return;
			}

			using (DataSet dsinfo = (DataSet)dataBizLogic.Sel_ds_shhx_data_bgd(DataEntity.bgd_no, isDeclare))
			{
				if (dsinfo != null && dsinfo.Tables.Count > 0 && dsinfo.Tables[0].Rows.Count > 0)
				{
					string invNo = dsinfo.Tables[0].Rows[0]["inv_no"].ToString();
					if (isLoad && !string.IsNullOrWhiteSpace(invNo))
						DataEntity.inv_no = invNo;
					if (isCheck && !this.detailCollectionBizLogic.is_cksh(DataEntity.sb_ym))
						base.DataGridTwoItemsSource.Add("*关封单校验未通过，请确认关封单信息");
				}
				else
				{
					if (isLoad)
						DataEntity.inv_no = string.Empty;
					if (isCheck)
					{
						base.DataGridOneItemsSource.Add("*关封编号校验:未找到对应的关封单");
						ErroEntity.bgd_no = true;
					}
				}
			}
		}

		/// <summary>
		/// wsh_bl is the converted share of the total as a percentage, rounded to 5 places. For
		/// example, ysh_yb_amt 300 and wsh_yb_amt 100 give 100 / 400 × 100 = 25. From a field edit
		/// the value is written to wsh_bl. With the CheckAllValue sentinel it is only compared, and
		/// a mismatch adds a warning. A zero total yields 0.
		/// </summary>
		private void CheckStatement(string e)
		{
			decimal totalAmt = DataEntity.ysh_yb_amt + DataEntity.wsh_yb_amt;
			decimal wshBl = totalAmt == 0 ? 0 : CommonFunctions.RoundDecimal(DataEntity.wsh_yb_amt / totalAmt * 100, 5);
			if (!e.Equals("因为进出口比率"))
			{
				DataEntity.wsh_bl = wshBl;
				return;
			}
			if (DataEntity.wsh_bl != wshBl)
			{
				base.DataGridTwoItemsSource.Add("*进出口比率与转换后进出口比例不相符，请填写变更说明");
			}
		}

		private void CheckCalculationMethod(string e)
		{
			if (!e.Equals("SpecialContent"))
				return;

			// Recomputes the same formula as CheckRmb_s, so a hand-edited rmb_amt that differs
			// after rounding only draws a warning.
			if (DataEntity.rmb_amt != CommonFunctions.RoundDecimal(DataEntity.yb_amt * DataEntity.yb_hl / 100, 2))
			{
				base.DataGridTwoItemsSource.Add("*人民币总价=美元总额*美元汇率/100 *100是指转换系数");
			}
		}

		/// <summary>
		/// Dispatches by the control's name after a value is accepted. Each name refreshes only the
		/// derived fields that depend on it, and an unmatched name does nothing.
		/// </summary>
		private void Check_bgd_no(string e, string bgdno)
		{
			if (e.Equals("yb_amt") || e.Equals("yb_hl"))
			{
				CheckRmb_s();
			}
			else if (e.Equals("bnsh_yycd"))
			{
				LoadBnshInfo();
			}
			else if (e.Equals("bicode"))
			{
				LoadBicodeInfo();
				CheckRmb_s();
			}
			else if (e.Equals("sh_bicode"))
			{
				LoadShBicodeInfo();
			}
			else if (e.Equals("bgd_no"))
			{
				CheckRmb_amt(true, false);
			}
			else if (e.Equals("wsh_yb_amt") || e.Equals("ysh_yb_amt"))
			{
				CheckStatement(e);
			}
		}

		protected override void Submit()
		{
            try
            {
                // Outside the declare step the record is marked with sb_flag "1", and DBTS records
                // also get flag "2".
                if (!isDeclare)
                {
                    DataEntity.sb_flag = "1";
                    if (IsDBTS)
                        DataEntity.flag = "2";
                }

                Dictionary<string, object> insertOrUpdateParameters = base.GetDataDic(DataEntity, fieldsInfo);
                bool isSucess = false;

                // An empty KeyValue means a new record, keyed by the bnsh_ID made in Initial.
                // Otherwise the row is updated by KeyValue.
                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    insertOrUpdateParameters.Add(this.KeyFiled, DataEntity.bnsh_ID);
                    isSucess = dataBizLogic.InsertData(insertOrUpdateParameters, this.TableName) > 0;
                }
                else
                {
                    insertOrUpdateParameters[this.KeyFiled] = this.KeyValue;
                    isSucess = dataBizLogic.UpdateData(insertOrUpdateParameters, this.TableName, this.KeyFiled);
                }

                // The list is refreshed only after a successful write. Exceptions are logged and
                // shown to the user.
                if (!isSucess)
                    return;

                if (IsDBTS)
                {
                    DBTSViewModel.instance.RefreshCollection(DataEntity, this.KeyValue);
                }
                else
                {
                    DetailCollectingViewModel.instance.RefreshCollection(DataEntity, this.KeyValue);
                }

            }

            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "bnsh_info");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }

		public ICommand LostFocusCommond
		{
			get
			{
				// A new RelayCommand is created on every read of the property.
				return new RelayCommand<ExCommandParameter>(ExecLostFocusCommond);
			}
		}

		/// <summary>
		/// light发消息触发的具体业务
		/// </summary>
		/// <param name="parameter"></param>
		private void ExecLostFocusCommond(ExCommandParameter parameter)
		{
			try
			{
				if (parameter.Sender is TextBox)
				{
					var txtBox = parameter.Sender as TextBox;
					if (parameter.EventArgs is KeyEventArgs)
					{
						var keyArgs = parameter.EventArgs as KeyEventArgs;
						// Key events on the three code boxes are ignored unless the key is Return,
						// so the lookups run on Enter or on the other events bound to this
						// command.
						if (keyArgs.Key != Key.Return
							&& (txtBox.Name.Equals("bnsh_yycd") || txtBox.Name.Equals("sh_bicode") || txtBox.Name.Equals("bicode")))
							return;
					}

					// Text-changed events skip SetFormatValue, so formatting happens on focus loss
					// or key events rather than on every keystroke.
					if (parameter.EventArgs.GetType() != typeof(TextChangedEventArgs))
						SetFormatValue(DataEntity, txtBox, _filedsInfo[txtBox.Name]);

					switch (txtBox.Name)
					{
						case "sb_no":
							{
								// Left-pads with zeros to at least four characters, so "7" becomes
								// "0007".
								if (!string.IsNullOrWhiteSpace(txtBox.Text))
									DataEntity.sb_no = txtBox.Text.PadLeft(4, '0');
							} break;
						case "sb_pc":
                            {
								if (string.IsNullOrWhiteSpace(txtBox.Text)) break;
								// Only digits and upper-case letters are allowed. Any other
								// character, including a lower-case letter, clears sb_pc and
								// leaves without running CheckValue.
								foreach (char ch in txtBox.Text)
								{
									if ((ch < '0' || ch > '9') && (ch < 'A' || ch > 'Z'))
									{
										DataEntity.sb_pc = string.Empty;
										return;
									}
								}

								// A single letter is padded on the right ("A" becomes "A0").
								// Otherwise sb_pc is padded on the left to two characters ("5"
								// becomes "05"). A digit followed by a letter, such as "1A", is
								// then cleared.
								if (txtBox.Text.Length == 1 && !char.IsNumber(txtBox.Text[0]))
								{
									DataEntity.sb_pc = txtBox.Text + "0";
								}
								else
								{
									while (DataEntity.sb_pc.Length < 2)
										DataEntity.sb_pc = "0" + DataEntity.sb_pc;
								}

								if (txtBox.Text.Length == 2 && char.IsNumber(txtBox.Text[0]) && !char.IsNumber(txtBox.Text[1]))
									DataEntity.sb_pc = string.Empty;
                            } break;
						default: break;
					}

					// Derived fields are refreshed only when CheckValue accepts the value.
					if (!CheckValue(txtBox.Name, txtBox.Text, false, null, false))
						return;

					Check_bgd_no(txtBox.Name, txtBox.Text);
				}
				else if (parameter.Sender is DefinedComboBox)
				{
					DefinedComboBox txtBox = (DefinedComboBox)parameter.Sender;

					if (!CheckValue(txtBox.Name, txtBox.Text, false, null, false))
						return;

					Check_bgd_no(txtBox.Name, txtBox.Text);

				}
			}
			catch (Exception ex)
			{
				// Exceptions are only logged, so a failing field update shows no message.
				CommonFunctions.WriteExceptionLog(ex, "AddUpdbn_sh_infoViewModel");
			}
		}
	}
}
