/*
 * Builds one parenthesised SQL value tuple from a declaration item, reloads declaration data to
 * work out per-name related counts, and checks declaration numbers against the import and export
 * lists. InsertJkbgdData escapes text through QuoteText, and picks either amounts converted
 * through _bizLogic.GetAmt with the HlJkbgd rate collection or amounts stored on the item.
 * DataLoad runs the queries and counting on the calling thread, but sets WaitImg and the
 * DataCollection contents through the WPF dispatcher.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using WelveLio;
using ExchangeRateEntities;
using HlCodeEntity = Entities.ExchangeRateEntities.HlCodeEntity;
using System.Collections.ObjectModel;
using DataAccess_CustomsDeclaration;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using System.Data;
using ETRIMP_BusinessLogic;
using DalraRex.Model;
using System.Windows;
using ElraDor.WPFWindow;
using Entities.MatchingDocuments;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 进口料件数量调整数据表查询
    /// </summary>
    public partial class AdjustTwoViewModel : ElraDor.Helper.ObservableObject
    {
        #region 方法
        /// <summary>
        /// 加入（进口手册、出口手册）数据
        /// </summary>
        public string InsertJkbgdData(CkbgdAndJkbgdEntity item, string sb_ym, string sb_no, ObservableCollection<HlCodeEntity> HlJkbgd)
        {
            // The tuple holds 20 positional values in a fixed order, so they must line up with the
            // column list they are inserted under.
            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            sb.Append("'" + System.Guid.NewGuid() + "',");
            sb.Append("'" + QuoteText(sb_ym) + "',");
            sb.Append("'" + QuoteText(sb_no) + "',");
            sb.Append("'" + QuoteText(item.hgdjc_no) + "',");
            // Both dates are reformatted as yyyy-MM-dd HH:mm:ss text, so any item value that
            // Convert.ToDateTime cannot parse throws here.
            sb.Append("'" + (Convert.ToDateTime(item.lj_date.ToString())).ToString("yyyy-MM-dd HH:mm:ss") + "',");
            sb.Append("'" + (Convert.ToDateTime(item.sb_date.ToString())).ToString("yyyy-MM-dd HH:mm:ss") + "',");
            sb.Append("'" + QuoteText(item.bgd_no) + "',");
            sb.Append("'" + QuoteText(item.spxh) + "',");
            sb.Append("'" + QuoteText(item.cmcode) + "',");
            // Apostrophes are swapped for a typographic quote rather than doubled. The length test
            // uses Encoding.Default byte counts, so a multi-byte character counts as more than one
            // toward the limit of 20.
            if (Encoding.Default.GetByteCount(item.cmname.Replace("'", "’").ToString()) > 20)
                sb.Append("'" + CommonFunctions.GetSubstringCmname(item.cmname.Replace("'", "’").ToString(), 20) + "',");
            else
                sb.Append("'" + item.cmname.Replace("'", "’").ToString() + "',");
            sb.Append("'" + QuoteText(item.cmunit) + "',");
            sb.Append("'" + QuoteText(item.fd_qnt) + "',");
            // When cj_type is "0", both amounts are worked out by GetAmt from lj_date, yb_bz and
            // yb_amt, with the codes "2502" and "2501". Any other cj_type takes usd_amt and
            // rmb_amt from the item as they are.
            if (item.cj_type == "0")
            {
                sb.Append("'" + _bizLogic.GetAmt((Convert.ToDateTime(item.lj_date.ToString())).ToString("yyyy-MM-dd HH:mm:ss"), item.yb_bz.ToString(), HlJkbgd, "2502", Convert.ToDecimal(item.yb_amt.ToString())) + "',");
                sb.Append("'" + _bizLogic.GetAmt((Convert.ToDateTime(item.lj_date.ToString())).ToString("yyyy-MM-dd HH:mm:ss"), item.yb_bz.ToString(), HlJkbgd, "2501", Convert.ToDecimal(item.yb_amt.ToString())) + "',");
            }
            else
            {
                sb.Append("'" + QuoteText(item.usd_amt) + "',");
                sb.Append("'" + QuoteText(item.rmb_amt) + "',");
            }
            sb.Append("'" + QuoteText(item.tdcode) + "',");
            // A hgdjc_no starting with "C" stores NULL instead of year. A null hgdjc_no would
            // throw here.
            if (item.hgdjc_no.StartsWith("C"))
                sb.Append("NULL,");
            else
                sb.Append("'" + QuoteText(item.year) + "',");
            sb.Append("NULL,");
            sb.Append("NULL,");
            sb.Append("'" + QuoteText(item.kacode) + "',");
            sb.Append("NULL");
            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// 字符串常量内的单引号转义
        /// </summary>
        private static string QuoteText(object value)
        {
            // A null value becomes an empty string, and each single quote is doubled, so a'b
            // becomes a''b.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        private void DataLoad()
        {
            try
            {
                // WaitImg is changed on the UI thread through the dispatcher, and the 80 ms sleep
                // gives the wait indicator time to show before the queries start.
                Action action = () => { WaitImg = true; };
                Application.Current.Dispatcher.Invoke(action, new object[0]);
                Thread.Sleep(80);
                HlJkbgd = new ObservableCollection<HlCodeEntity>(_bizLogic.SelectHlCodeData<HlCodeEntity>(DateTime.Min()));
                ObservableCollection<AdjustEntity> exportData = new ObservableCollection<AdjustEntity>(_bizLogic.GetAllBgdData<AdjustEntity>("1", bgdStr, "is_result='0' and type_ftz='0'"));
                ObservableCollection<AdjustEntity> importData = new ObservableCollection<AdjustEntity>(_bizLogic.GetAllBgdData<AdjustEntity>("0", bgdStr, "is_result='0'"));
                foreach (AdjustEntity item in importData)
                {
                    // Only import rows get cj_Amt filled in here. Export rows keep whatever cj_Amt
                    // the query returned.
                    item.cj_Amt = _bizLogic.GetAmt(Convert.ToDateTime(item.lj_date.ToString()).ToString("yyyy-MM-dd HH:mm:ss"), item.yb_bz.ToString(), HlJkbgd, "2502", Convert.ToDecimal(item.yb_amt.ToString()));
                }
                ObservableCollection<AdjustEntity> dataCollection = new ObservableCollection<AdjustEntity>();
                foreach (AdjustEntity item in DataCollectionOne)
                {
                    // This counts the rows with the same cmname whose cj_Amt equals the total for
                    // that name. For example, a single row of 10 gives 1, while two rows of 4 and
                    // 6 (total 10) give 0.
                    item.IngodRelatedCount = importData.Where(t => t.cmname == item.cmname && t.cj_Amt == importData.Where(r => r.cmname == item.cmname).Sum(r => r.cj_Amt)).Count();
                    item.ExgodRelatedCount = exportData.Where(t => t.cmname == item.cmname && t.cj_Amt == exportData.Where(r => r.cmname == item.cmname).Sum(r => r.cj_Amt)).Count();
                    // Grouping the matches by cmname leaves at most one group, so
                    // AllgodRelatedCount is always 0 or 1.
                    item.AllgodRelatedCount = exportData.Where(t => t.cmname == item.cmname && t.cj_Amt == exportData.Where(r => r.cmname == item.cmname).Sum(r => r.cj_Amt)).GroupBy(c => c.cmname).Count();
                }
                // The copy into the bound DataCollection runs on the UI thread, after all the
                // counts on DataCollectionOne are set.
                action = () => { ETRIMP_BusinessLogic.DataGridQuickUpdate.CopyCollection(DataCollection, DataCollectionOne); };
                Application.Current.Dispatcher.Invoke(action, new object[0]);
                action = () => { WaitImg = false; };
                Application.Current.Dispatcher.Invoke(action, new object[0]);
            }
            catch (Exception ex)
            {
                // WaitImg is cleared on failure as well, so the indicator does not stay on.
                Action action = () => { WaitImg = false; };
                Application.Current.Dispatcher.Invoke(action, new object[0]);
            }
        }

        /// <summary>
        /// 是否属于出口的通关手册
        /// </summary>
        private bool IsInExportList(CkbgdAndJkbgdEntity item)
        {
            // This is true if any entry equals item.bgd_no, and duplicates in the list do not
            // change the result.
            return ExportBgd_noList.Count(r => r == item.bgd_no) > 0;
        }

        /// <summary>
        /// 是否属于进口的通关手册
        /// </summary>
        private bool IsInImportList(CkbgdAndJkbgdEntity item)
        {
            return ImportBgd_noList.Count(r => r == item.bgd_no) > 0;
        }

        #endregion 方法
    }
}
