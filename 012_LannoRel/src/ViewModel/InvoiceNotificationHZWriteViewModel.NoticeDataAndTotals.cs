/*
 * Loads, selects and totals the red-letter notice detail lines on the write screen. GetTzdData
 * fills the detail grid for one notice and then selects every line. IfAllhzdSelectMethod keeps
 * each row's SelectState and the SelectedhzdDC dictionary in step, re-querying the details with a
 * condition built by InputhzdCollection. SelectDataAgian reloads the lines for the summary view
 * and fills in missing tax. CalcAmt then totals amount, tax and the price-plus-tax sum, and also
 * converts that sum to text with MoneyTransferHelper.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using ElraDor.Helper;
using ETRIMP_ControlLibrary;
using LannoRel.View;


using ETRIMP_Common;
using LannoRel.Model;
using System.Data.SqlClient;
using WelveLio;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_BusinessLogic;
using System.Windows.Interop;
using EvmeBex;
using CylaVio;
using ElraDor.Interactivity;
namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZWriteViewModel : ObservableObject
    {
        /// <summary>
        /// 红字汇总单列表标签
        /// </summary>
        private const string HzdListTag = "HZD_LIST_TAG";
        /// <summary>
        /// 查询条件前缀
        /// </summary>
        private const string ConditionPrefix = "HZD_CONDITION_PREFIX";
        /// <summary>
        /// 查询条件格式
        /// </summary>
        private const string ConditionFormat = "HZD_CONDITION {0} {1}";
        /// <summary>
        /// 红字汇总单查询参数
        /// </summary>
        private const string HzdQueryArgument = "HZD_QUERY_ARGUMENT";

        #region 查询红字通知单选择表体数据
        /// <summary>
        /// 将查询条件传入，并按照条件查询红字通知单列表，完成数据绑定
        /// </summary>
        /// <param name="kp_tzd_id">传入的通知单ID</param>
        public void GetTzdData(string kp_tzd_id)
        {
            // Single quotes in kp_tzd_id are doubled before the id is formatted into the SQL; a
            // null id passes through as null. Any exception is logged and swallowed, so a failed
            // load leaves the grid as it was and skips the select-all.
            try
            {
                //查询红字通知单表头数据
                
                if (SelectTag.ToString().Equals(CommonOutput.CommonCaption.Caption_Tag7_2))
                {
                    ////动态拼接SQL
                    DeclarationsCollectionBgd = new ObservableCollection<kp_tzd_glxx>(_bizDataLogic.QueryData<kp_tzd_glxx>("",
                        string.Format(CommonSqls.CreateInvoiceDataDetailsSearchSql, kp_tzd_id?.Replace("'", "''"))));
                }             
                // Select-all runs even when the tag did not match and the grid was not reloaded.
                IshzdAllSelected = true;
                IfAllhzdSelectMethod(true);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(ex, "InvoiceApp");
            }
        }
        #endregion
        
        /// <summary>
        /// 全选的事件
        /// </summary>
        /// <param name="bl">是否全选</param>
        public void IfAllhzdSelectMethod(bool bl)
        {
            try
            {
                // Every row's SelectState is set first. When selecting, SelectedhzdDC is rebuilt
                // from a fresh query for page 1 with up to NMax rows, keyed by tzd_id, rather than
                // from the grid rows themselves.
                DeclarationsCollectionBgd.ToList().ForEach(k => k.SelectState = bl);
                if (bl)
                {
                    int displayCount;
                    ObservableCollection<kp_tzd_glxx> items = QueryhzdExecuteData(InputhzdCollection(), NMax, 1, out displayCount);
                    SelectedhzdDC.Clear();
                    foreach (kp_tzd_glxx data in items)
                    {
                        // A repeated tzd_id makes Add throw. The catch below logs it, leaving the
                        // dictionary partly filled.
                        SelectedhzdDC.Add(data.tzd_id, (ParentClass)data);
                    }
                }
                else
                {
                    SelectedhzdDC.Clear();
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Error(ex, "InvoiceApp");
            }
        }
        /// <summary>
        /// 相关性
        /// </summary>
        private void UpdateHzdAllSelectedState()
        {
            // When every row is selected and there is at least one row, the flag becomes true.
            // When some but not all rows are selected, it becomes false; for example, 2 of 3
            // selected gives false. When no row is selected, the flag keeps its previous value.
            if (DeclarationsCollectionBgd.Count(k => k.SelectState == false) == 0 && DeclarationsCollectionBgd.Count > 0)
            {
                IshzdAllSelected = true;
                return;
            }

            if (DeclarationsCollectionBgd.Count(k => k.SelectState == true) > 0)
            {
                IshzdAllSelected = false;
            }
        }

        #region 全选
        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand CheckhzdAll => new RelayCommand(SelectAllHzdByFlag);

        /// <summary>
        /// 报关单列表数据源更新
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclarationSourceUpdatedBgd => new RelayCommand<ExCommandParameter>(CallUpdateHzdAllSelectedState);

        /// <summary>
        /// 在界面线程上执行全选
        /// </summary>
        private void InvokeCheckhzdAll()
        {
            // BeginInvoke queues the select-all on the current thread's dispatcher instead of
            // running it now, so it happens after the current handler returns.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(CallSelectAllHzdByFlag));
        }
        #endregion

        /// <summary>
        /// 输入查询数据列表
        /// </summary>       
        public string InputhzdCollection()
        {
            StringBuilder SbInputData = new StringBuilder();

            // A new builder is always empty, so every condition starts with ConditionPrefix. One
            // formatted pair is then added per query argument; for example, key k with value v
            // adds HZD_CONDITION k v.
            if (SbInputData.Length == 0)
            {
                SbInputData.Append(ConditionPrefix);
            }
            foreach (var dataDic in redLetterQueryArguments)
            {
                SbInputData.AppendFormat(ConditionFormat,
                            dataDic.Key, dataDic.Value);
            }
            return SbInputData.ToString();
        }
        #region 查询明细列表     
        #region 查询报关单对应的发票列表
        /// <summary>
        /// 查询报关单对应的发票列表
        /// </summary>
        public ObservableCollection<kp_hzd> QueryYscHzdExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            var Result = new ObservableCollection<kp_hzd>();
            // Only HzdListTag produces rows. Any other tag returns an empty collection with
            // displayCount 0.
            var xfes = SelectTag.ToString();
            switch (xfes)
            {
                case HzdListTag:
                    Result =
                        new ObservableCollection<kp_hzd>(_bizDataLogic.GetBgdDataOnConditionGroupby<kp_hzd>(CommonSqls.CreateInvoiceWriteHzdListSql, condition, null, pageSize, currentPage, out displayCount, null));
                    break;
            }
            return Result;
        }
        #endregion
        #endregion
        #region 查询Tzd数据显示在蓝字发票界面-获得红字汇总单全选的tzd数据
        public void SelectDataAgian()
        {
            // The query is formatted with sqlWhere, which WriteHzfpAction sets, so that method has
            // to run first. Each loaded line is then passed to CallAddMarkTotal.
            DeclarationsHzdCollection = new ObservableCollection<kp_tzd_glxx>(_bizDataLogic.QueryData<kp_tzd_glxx>("",
                string.Format(CommonSqls.CreateInvoiceWriteHzdSql, sqlWhere, HzdQueryArgument)));
            DeclarationsHzdCollection.ToList().ForEach(CallAddMarkTotal);
            //选择发票明细数据
            if (DeclarationsHzdCollection != null && DeclarationsHzdCollection.Count > 0)
            {
                // The first line becomes the current item before the invoice info is grouped.
                SelectItemKp_tzd = DeclarationsHzdCollection[0];
                CallGroupFPInfo();
                foreach (var data in DeclarationsHzdCollection)
                {
                    // A line with zero tax but a non-zero amount gets tax equal to amount × slv /
                    // 100, rounded to two places with banker's rounding; for example, 1000.00 at
                    // slv 13 gives 130.00. Lines that already carry tax are kept as they are.
                    if (data.slgl_se == new decimal(0) && data.slgl_je != new decimal(0))
                    {
                        data.slgl_se = Math.Round(data.slgl_je * data.slv / new decimal(100), 2);
                    }
                }
            }

            // These DataEntity fields are cleared before the totals are recomputed, so the
            // computed tax above is included in the totals.
            DataEntity.yfp_hm = "";
            DataEntity.gfmc = "";
            DataEntity.gfsh = "";
            DataEntity.gflxdh = "";
            CalcAmt();
        }
        #endregion
        #region 初始化数据

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            DeclarationsHzdCollection = new ObservableCollection<kp_tzd_glxx>();
            DeclarationsFpDetailCollection = new ObservableCollection<FpDetailInfo>();
            DataEntity = new zzsfp();
            ErrorEntity = new AddedValueTaxInvoiceEntity();
            noticeIdsForDetail = string.Empty;
        }
        #endregion
        #region 计算发票总额
        /// <summary>
        /// 计算发票总额
        /// </summary>
        public void CalcAmt()
        {
            if (DeclarationsHzdCollection != null && DeclarationsHzdCollection.Count > 0)
            {
                // The three totals are summed from separate line fields, so Sum_je plus Sum_se is
                // not forced to equal JshjXx. A null or empty collection resets every total to
                // zero and the text form to empty.
                Sum_je = DeclarationsHzdCollection.Sum(k => k.slgl_je);
                Sum_se = DeclarationsHzdCollection.Sum(k => k.slgl_se);
                JshjXx = DeclarationsHzdCollection.Sum(k => k.slgl_jshj);
                JshjDx = MoneyTransferHelper.MoneyTransform(JshjXx.ToString()).ToString();
            }
            else
            {
                ClearAmt();
            }
        }

        private void ClearAmt()
        {
            Sum_je = new decimal(0);
            JshjDx = "";
            Sum_se = new decimal(0);
            JshjXx = new decimal(0);
        }
        #endregion
    }
}
