/*
 * View-model state for the customs-declaration adjustment window: bindable flags and collections,
 * a row check, SQL builders and the batch processing in InsertData. The constructor creates every
 * backing field, so the collections and lists start empty but not null. It also captures the
 * Dispatcher of the thread that builds the object. InsertData fills shared lists of declaration
 * numbers and dates, runs Run and CheckCmcode over batches of numbers, and then either opens the
 * rate-check flyout or switches the window to its finish buttons.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using TalviFen;
using DalraRex.Model;
using HtmlAgilityPack;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using DataAccess_CustomsDeclaration;
using Entities.MatchingDocuments;
using Entities;
using MahApps.Metro.Controls;
using System.Windows.Controls;

namespace DalraRex.ViewModel
{
    public partial class AdjustCollectBgdDataViemModel:ObservableObject
    {
        /// <summary>
        /// The setter raises a change notice only when the whole collection is replaced; item
        /// changes rely on ObservableCollection's own events.
        /// </summary>
        public ObservableCollection<DalraRex.Model.AdjustEntity> DataCollection
        {
            get
            {
                return seKJTWBaLi;
            }
            set
            {
                seKJTWBaLi = value;
                base.RaisePropertyChanged("DataCollection");
            }
        }

        public System.Windows.Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set { _progressBarVisibility = value; base.RaisePropertyChanged("ProgressBarVisibility"); }
        }
 
        public System.Windows.Visibility CheckBoxColumnVisibility
        {
            get { return _checkBoxColumnVisibility; }
            set { _checkBoxColumnVisibility = value; base.RaisePropertyChanged("CheckBoxColumnVisibility"); }
        }

        public bool WaitImg
        {
            get { return _waitImg; }
            set { _waitImg = value; base.RaisePropertyChanged("WaitImg"); }
        }

        public bool IsAllSelected
        {
            get { return CfPJI21Cru; }
            set { CfPJI21Cru = value; base.RaisePropertyChanged("IsAllSelected"); }
        }

        /// <summary>
        /// These three setters raise no PropertyChanged, so replacing the instance does not update
        /// bindings; change the contents instead.
        /// </summary>
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsKzm_Cmcode//数据源
        {
            get
            {
                return LZlJKOZsfQ;
            }
            set
            {
                LZlJKOZsfQ = value;
            }
        }
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsSub_Cmcode//数据源
        {
            get
            {
                return eEBJpp5dJT;
            }
            set
            {
                eEBJpp5dJT = value;
            }
        }
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsCmdy_Cmcode//数据源
        {
            get
            {
                return axpJWpEHdi;
            }
            set
            {
                axpJWpEHdi = value;
            }
        }

        /// <summary>
        /// 编码数据库归类
        /// </summary>
        public IList<CommodityCode> Collections_Cmcode
        {
            get {
                // Loaded once from the CommodityCode table through ydUJUUXilC and cached
                // afterwards; assigning null forces a reload on the next read.
                if (_collections_Cmcode == null)
                {
                    _collections_Cmcode = ydUJUUXilC.GetTableInfo<CommodityCode>("CommodityCode");
                }
                return _collections_Cmcode;
            }
            set { _collections_Cmcode = value; }
        }

        /// <summary>
        /// 数据库归类
        /// </summary>
        public IList<AdjustmentCommodityCode> Collections_Cmdy
        {
            get
            {
                if (_collections_Cmdy == null)
                {
                    // Same lazy load and cache as Collections_Cmcode, here over
                    // AdjustmentCommodityCode.
                    _collections_Cmdy = ydUJUUXilC.GetTableInfo<AdjustmentCommodityCode>("AdjustmentCommodityCode");
                }
                return _collections_Cmdy;
            }
            set { _collections_Cmdy = value; }
        }

        public System.Windows.Visibility ProgressBarVisibility2
        {
            get { return _progressBarVisibility2; }
            set { _progressBarVisibility2 = value; base.RaisePropertyChanged("ProgressBarVisibility2"); }
        }

        public AdjustCollectBgdDataViemModel()
        {
            ydUJUUXilC = new BizLogic();
            seKJTWBaLi = new ObservableCollection<DalraRex.Model.AdjustEntity>();
            JT2J5r0ekB = new CustomsDeclarationDataAccess();
            Lx1JAB2inO = new Dictionary<string, DalraRex.Model.AdjustEntity>();
            wgDJqtATgE=string.Empty;
            IIhJ11sStx = new CommonXmlManager();
            LxXJbI6f5I = new List<string>();
            R9tJ2m5uxG = new List<string>();
           ProgressBarVisibility = Visibility.Collapsed;
           CheckBoxColumnVisibility = Visibility.Collapsed;
            LZlJKOZsfQ = new ObservableCollection<DalraRex.Model.CustomsDeclarationForCheckCmcode>();
            eEBJpp5dJT = new ObservableCollection<DalraRex.Model.CustomsDeclarationForCheckCmcode>();
             
            axpJWpEHdi= new ObservableCollection<DalraRex.Model.CustomsDeclarationForCheckCmcode>();
            _importBgdNoList = new List<string>();
            _exportBgdNoList = new List<string>();
            _comboBoxCollections_HL = new ObservableCollection<HLModelEntity>();
            HlDic = new Dictionary<string, decimal>();
            NcwJwr94Rr = "";
            ProgressBarVisibility2 = Visibility.Collapsed;
            // ckeck starts as true; InsertData later clears it when all three cmcode collections
            // come back empty.
            ckeck = true;
            _bgdNoBuilder = new StringBuilder();
            GpRJXhyTNA = new List<DateTime>();
            // Holds the Dispatcher of the constructing thread, not necessarily the application's
            // main one.
            newDispatcher = Dispatcher.CurrentDispatcher;
        }

        public bool IsOpenHlCkeckFlyout
        {
            get { return cqXJ90LUDu; }
            set { cqXJ90LUDu = value; base.RaisePropertyChanged("IsOpenHlCkeckFlyout"); }
        }
        public bool FWaitImg
        {
            get { return HOrJVNmhUZ; }
            set { HOrJVNmhUZ = value; base.RaisePropertyChanged("FWaitImg"); }
        }
        public ObservableCollection<HLModelEntity> ComboBoxCollections_HL
        {
            get
            {
                // The getter recreates a null collection, so bindings never receive null even
                // after the setter assigns null.
                if (_comboBoxCollections_HL == null)
                {
                    _comboBoxCollections_HL = new ObservableCollection<DalraRex.Model.HLModelEntity>();
                }
                return _comboBoxCollections_HL;
            }
            set
            {
                _comboBoxCollections_HL = value;
                base.RaisePropertyChanged("ComboBoxCollections_HL");
            }
        }
        public string HlCheckErrowText
        {
            get { return NcwJwr94Rr; }
            set { NcwJwr94Rr = value; base.RaisePropertyChanged("HlCheckErrowText"); }
        }
        /// <summary>
        /// 查询表体
        /// </summary>
        /// <param name="window">传递控件对象</param>
        public void SelectData(Window window)
        {
            Action aa2 = delegate
            {
            };
            Task.Factory.StartNew(aa2);
        }
        /// <summary>
        /// 报关单检查
        /// </summary>
        /// <returns></returns>
        public bool CkeckData()
        {
            // Every row is checked, and the method returns true only when none failed; an empty
            // DataCollection returns true. Missing LJHXH or PWSL counts as an error but leaves
            // IsCkeckResult false, so only date errors are marked on the row.
            int errorCount = 0;

            foreach (var item in DataCollection)
            {
                // Cleared first so that a mark from an earlier check does not remain on a row that
                // now passes.
                item.IsCkeckResult = false;
                if (string.IsNullOrEmpty(item.LJHXH) || string.IsNullOrEmpty(item.PWSL))
                {
                    errorCount++;
                    continue;
                }
                // A declaration dated after lj_date is an error. For example, bgd_date 2020-03-05
                // with lj_date 2020-03-01 is marked.
                if (item.bgd_date > item.lj_date)
                {
                    item.IsCkeckResult = true;
                    errorCount++;
                    continue;
                }
                DateTime date = item.lj_date;
                // Also catches an unset DateTime (year 1) and any other date before 2000.
                if (date.Year < 2000)
                {
                    item.IsCkeckResult = true;
                    errorCount++;
                    continue;
                }
                item.IsCkeckResult = false;
            }
            if (errorCount > 0)
                return false;
            return true;
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes so a value fits inside a quoted SQL literal. For example, A'1
            // becomes A''1. Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        public string GetSql(string hgdjc_no,string st_date,string end_date)
        {
            hgdjc_no = EscapeSqlValue(hgdjc_no);
            st_date = EscapeSqlValue(st_date);
            end_date = EscapeSqlValue(end_date);
            // Unions three sources tagged SC, HG and AH. Each takes import rows (order_type or
            // IE_FLAG 'I') for the given number, with inclusive bounds on both dates. SC and AH
            // rows are summed per number and date, while HG rows are returned ungrouped. The
            // columns are Source, bgd_no, siglecount, singlepriceall and lj_date.
            string query = @"SELECT 'SC' Source,JCK.bgd_no
,SUM(JCK.REC_QTY) as siglecount
,SUM(JCK.DEC_PRICE) as singlepriceall
,JJD.hgrw_recv_date as lj_date 

FROM 

  [EVBEVEL_USER].[CusDecl] JJD

  INNER JOIN [dbo].[CusDecl_MKJ] JCK

  ON JJD.order_no=JCK.order_no

Where  JJD.order_type='I' 
AND JJD.bgd_no='"+hgdjc_no+"' "+@" AND JJD.hgrw_recv_date>='"+st_date+@"' AND JJD.hgrw_recv_date<='"+end_date+@"'

  GROUP BY  JJD.bgd_no,JJD.hgrw_recv_date,JCK.bgd_no

  UNION ALL


  SELECT  'HG' Source, CCL.LYMYTZEXHM bgd_no,CCL.SEGS siglecount,CCL.SEJS singlepriceall,COU.HGRW_RECV_DATE as lj_date
  FROM 


  [EVBEVEL_HAIGUAN].[dbo].[Cou_hg_EXG_CD_Fst_head] COU

  INNER JOIN [EVBEVEL_HAIGUAN].[dbo].[Cou_hg_EXG_CD_Fst_body] CCL

  ON

  COU.KEY_ENT_MESSAGE=CCL.ENTID

  WHERE  COU.IE_FLAG='I' 

AND CCL.LYMYTZEXHM='"+hgdjc_no+"' "+@" AND COU.HGRW_RECV_DATE>='"+st_date+@"' AND COU.HGRW_RECV_DATE<='"+end_date+@"'

  UNION ALL 

  SELECT 'AH' Source,BCL.bgd_no,SUM(BCL.REC_QTY) as siglecount,SUM(BCL.DEC_PRICE) singlepriceall,BCL.HGRW_RECV_DATE as lj_date
  FROM [EVBEVEL_HAIGUAN_AH].[dbo].[Cou_hg_AH_EXG_CD_Fst_head] BCV

  INNER JOIN [EVBEVEL_HAIGUAN_AH].[dbo].[Cou_hg_AH_EXG_CD_Fst_body] BCL
  ON 
  BCV.KEY_ENT_MESSAGE=BCL.ENTID
  WHERE BCV.IE_FLAG='I' 
AND BCL.bgd_no='"+hgdjc_no+"' "+@" AND BCL.HGRW_RECV_DATE>='"+st_date+@"' AND BCL.HGRW_RECV_DATE<='"+end_date+@"'

GROUP BY BCL.bgd_no,BCL.HGRW_RECV_DATE";
            return query;
        }

        public string GetbgdSql(string year,string hgdjc_no, string st_date, string end_date)
        {
            // The year becomes part of bracketed table names such as [2023_bgd], so the closing
            // bracket is doubled rather than the quote.
            year = year == null ? null : year.Replace("]", "]]");
            hgdjc_no = EscapeSqlValue(hgdjc_no);
            st_date = EscapeSqlValue(st_date);
            end_date = EscapeSqlValue(end_date);
            // The CTE temp is the same union GetSql builds. The outer query reads the
            // year-prefixed _bgd and _bgd_cmdy tables by ciqbgd_no, with exclusive date bounds,
            // unlike the inclusive ones inside temp. The *1.0 forces decimal division: integer
            // sums of 1 and 3 would give 0, while here they give 0.333. ischeck is 'All' only when
            // the summed ybje equals the summed singlepriceall. Source is NULL for declarations
            // with no match in temp.
            string query = @"
With temp as
(SELECT 'SC' Source,JCK.bgd_no
,SUM(JCK.REC_QTY) as siglecount
,SUM(JCK.DEC_PRICE) as singlepriceall
,JJD.hgrw_recv_date as lj_date 

FROM 

  [EVBEVEL_USER].[CusDecl] JJD

  INNER JOIN [dbo].[CusDecl_MKJ] JCK

  ON JJD.order_no=JCK.order_no

Where  JJD.order_type='I' 
AND JJD.bgd_no='" + hgdjc_no+"' " + @" AND JJD.hgrw_recv_date>='" + st_date+@"' AND JJD.hgrw_recv_date<='" + end_date+@"'

  GROUP BY  JJD.bgd_no,JJD.hgrw_recv_date,JCK.bgd_no

  UNION ALL


  SELECT  'HG' Source, CCL.LYMYTZEXHM bgd_no,CCL.SEGS siglecount,CCL.SEJS singlepriceall,COU.HGRW_RECV_DATE as lj_date
  FROM 


  [EVBEVEL_HAIGUAN].[dbo].[Cou_hg_EXG_CD_Fst_head] COU

  INNER JOIN [EVBEVEL_HAIGUAN].[dbo].[Cou_hg_EXG_CD_Fst_body] CCL

  ON

  COU.KEY_ENT_MESSAGE=CCL.ENTID

  WHERE  COU.IE_FLAG='I' 

AND CCL.LYMYTZEXHM='" + hgdjc_no + "' " + @" AND COU.HGRW_RECV_DATE>='" + st_date+@"' AND COU.HGRW_RECV_DATE<='" + end_date+@"'

  UNION ALL 

  SELECT 'AH' Source,BCL.bgd_no,SUM(BCL.REC_QTY) as siglecount,SUM(BCL.DEC_PRICE) singlepriceall,BCL.HGRW_RECV_DATE as lj_date
  FROM [EVBEVEL_HAIGUAN_AH].[dbo].[Cou_hg_AH_EXG_CD_Fst_head] BCV

  INNER JOIN [EVBEVEL_HAIGUAN_AH].[dbo].[Cou_hg_AH_EXG_CD_Fst_body] BCL
  ON 
  BCV.KEY_ENT_MESSAGE=BCL.ENTID
  WHERE BCV.IE_FLAG='I' 
AND BCL.bgd_no='" + hgdjc_no+"' " + @" AND BCL.HGRW_RECV_DATE>='" + st_date+@"' AND BCL.HGRW_RECV_DATE<='" + end_date + @"'

GROUP BY BCL.bgd_no,BCL.HGRW_RECV_DATE

)
SELECT distinct Source,AAA.bgd_no,SUM(CCC.ybbsl*1.0)/SUM(ISNULL(temp.siglecount,0)*1.0) sl,SUM(CCC.ybje*1.0)/SUM(ISNULL(temp.singlepriceall,0)*1.0) je,case when SUM(CCC.ybje*1.0)=SUM(ISNULL(temp.singlepriceall,0)*1.0) then 'All' else 'None' end ischeck  FROM 

  [EVBEVEL_BASE].[dbo].[" + year+@"_bgd] AAA

 left join (SELECT [bgd_id],COUNT(*) hs FROM [EVBEVEL_BASE].[dbo].[" + year + @"_bgd_cmdy] group by [bgd_id]) BBB

	  on AAA.bgd_id=BBB.bgd_id
	left join [EVBEVEL_BASE].[dbo].[" + year+@"_bgd_cmdy] CCC
	on AAA.bgd_id=CCC.bgd_id left join temp  ON temp.bgd_no=AAA.bgd_no"+@" where AAA.ciqbgd_no='"+ hgdjc_no + "' and AAA.ciqbgd_date>'" + st_date + @"' and AAA.ciqbgd_date<'"+end_date+@"'" + @" group by Source,AAA.bgd_no
";
            return query;
        }
        
        /// <summary>
        /// 收集数据并处理
        /// </summary>
        /// <param name="window"></param>
        /// <param name="dataCollection"></param>
        public void InsertData(Window window, ObservableCollection<DalraRex.Model.AdjustEntity> dataCollection)
        {
            try
            {
                // Shared lists and builders are reset so that numbers and dates from an earlier
                // run are not carried over.
                _importBgdNoList.Clear();
                _exportBgdNoList.Clear();
                _bgdNoBuilder = new StringBuilder();
                GpRJXhyTNA = new List<DateTime>();
                List<string> list = new List<string>();
                StringBuilder stringBuilder = new StringBuilder();
                int conut = 0;
                foreach (var item in dataCollection)
                {
                    conut++;
                    // HG rows go to _exportBgdNoList and AH rows to _importBgdNoList; other tags,
                    // such as SC, go only into the builders. A null jckbz throws and ends up in
                    // the catch below.
                    if (item.jckbz.ToUpper()=="HG")
                    {
                        _exportBgdNoList.Add(item.bgd_no);
                    }
                    else if (item.jckbz.ToUpper() == "AH")
                    {
                        _importBgdNoList.Add(item.bgd_no);
                    }
                    // Each number is quoted, escaped and followed by a comma. For example, A1
                    // becomes 'A1',.
                    _bgdNoBuilder.Append(string.Format("'{0}',", EscapeSqlValue(item.bgd_no)));
                   GpRJXhyTNA.Add(item.lj_date);
                    stringBuilder.Append(string.Format("'{0}',", EscapeSqlValue(item.bgd_no)));

                    // Numbers are cut into batches of 5000. For example, 12000 rows give batches
                    // of 5000, 5000 and 2000.
                    if (conut % 5000 == 0)
                    {
                        list.Add(stringBuilder.ToString());
                        stringBuilder = new StringBuilder();
                    }
                }
                // Adds the final partial batch. An empty collection yields no batches, so
                // CheckCmcode is never called.
                if (stringBuilder.Length > 0)
                {
                    list.Add(stringBuilder.ToString());
                    stringBuilder.Clear();
                }

                // Run is called before any batch is checked, and ckeck is reset to true for this
                // pass.
                Run();
                ckeck = true;
             
                foreach (var pa in list)
                {
                    // Removes the trailing comma to give 'A1','A2' and passes the latest, then the
                    // earliest, lj_date of the whole collection, formatted down to milliseconds.
                    // Every batch gets the same date range.
                    CheckCmcode(pa.Remove(pa.Length - 1, 1).ToString(), GpRJXhyTNA.Max().ToString("yyyy-MM-dd HH:mm:ss.fff"), GpRJXhyTNA.Min().ToString("yyyy-MM-dd HH:mm:ss.fff"));
                }
                // When all three cmcode result collections are empty after the batches, ckeck is
                // cleared.
                if (
        CollectionsKzm_Cmcode.Count() +
        CollectionsSub_Cmcode.Count() +
        CollectionsCmdy_Cmcode.Count() == 0)
                {
                    ckeck = false;
                }

                // Any entry in ComboBoxCollections_HL opens the flyout; otherwise the window moves
                // straight to its finish state.
                if (ComboBoxCollections_HL.Count > 0)
                {
                    IsOpenHlCkeckFlyout = true;
                }
                else
                {
                    Action d = delegate
                    {
                        // The cast assumes the window is WPF_AdjustmentTwo. Any other type throws,
                        // Dispatcher.Invoke passes that exception back to this thread, and the
                        // catch handles it.
                        WPF_AdjustmentTwo view = (WPF_AdjustmentTwo)window;
                        view.NextButton.Visibility = Visibility.Hidden;
                        view.BackButton.Visibility = Visibility.Hidden;
                        view.CheckButton.Visibility = Visibility.Hidden;
                        view.FinishButton.Visibility = Visibility.Visible;
                    };
                    // Invoke runs the change on the application's UI thread and blocks until it
                    // finishes, whichever thread called InsertData.
                    System.Windows.Application.Current.Dispatcher.Invoke(d);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and shown, then the second progress bar is hidden on the UI
                // thread. Nothing is rethrown, so callers see a normal return.
                CommonFunctions.WriteExceptionLog(ex, "获取表体数据失败");
                Action d = delegate
                {
                    Common.CustomMessageBox.ShowMessageYesNo(-100000 + 11010, "确认");
                    this.ProgressBarVisibility2 = Visibility.Collapsed;

                };
                System.Windows.Application.Current.Dispatcher.Invoke(d);
            }
        }
    }
}
