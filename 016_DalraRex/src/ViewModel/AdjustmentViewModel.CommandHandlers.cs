/*
 * Drives the adjustment screen's commands and builds the insert text for one table. The import
 * command runs ImportMethod on a background task, and only after a year-month and at least one row
 * have been chosen. The close commands do nothing while the progress bar shows. Checkbox clicks
 * add or remove rows in selectedItemDic, keyed by each row's primary key, and the selection count
 * is refreshed after every click. _AdjustmentMethod and AdjustmentEndMethod switch the progress
 * bar and AdjustIsEnable in opposite directions. A set of predicates tests an item's codes against
 * the lists CJcb4y0pJ2, CxDb8caMOC and AqRbFe8yyw. InsertJkbgdData returns one INSERT statement as
 * text and does not run it.
 */
using ElraDor.Interactivity;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using TalviFen;
using DalraRex.Model;
using ExchangeRateEntities;
using HlCodeEntity = Entities.ExchangeRateEntities.HlCodeEntity;
using DataAccess_CustomsDeclaration;
using HtmlAgilityPack;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using ETRIMP_ControlLibrary;
using Entities;
using System.Windows.Interactivity;
using Newtonsoft.Json;
using Entities.MatchingDocuments;
using Entities.PlatFormEntities;

namespace DalraRex.ViewModel
{
    public partial class AdjustmentViewModel : ElraDor.Helper.ObservableObject
    {
        #region Method

        /// <summary>
        /// When BtnCome is true this starts an import, and otherwise it closes the window c. The
        /// catch only sees exceptions thrown on this thread before the task starts; it hides the
        /// progress bar and shows the import-failure message.
        /// </summary>
        private void InitParameter(Window c)
        {
            try
            {
                if (BtnCome)
                {
                    // With no rows selected the user gets a message. An empty Sb_ymText returns
                    // silently, with no message.
                    if (selectedItemDic.Count <= 0) { ETRIMP_MessageBoxWPF.Show(null, "请录入年月"); return; }
                    if (string.IsNullOrEmpty(Sb_ymText)) return;

                    // ImportMethod runs on a thread-pool thread, so the calling UI thread returns
                    // at once.
                    Task task = Task.Factory.StartNew(() =>
                    {
                        this.ImportMethod();                               
                    });

                    task.ContinueWith(t =>
                    {
                    });
                }
                else
                {
                    //关闭界面
                    CloseMethod(c);
                }
            }
            catch (Exception e)
            {
                this.ProgressBarVisibility = Visibility.Collapsed;
                CommonFunctions.ShowExceptionMsg(e,Resource.GetResourceInstance().ResourceLanguage.ShiBanDaoRuShiBai);
            }
        }
        #endregion

        #region Relay command methods

        #region 全选反选
        /// <summary>
        /// 全选
        /// </summary>
        private void AllsetMethod()
        {
            // Passes the current IsAllSelected value, so the bound checkbox state decides whether
            // every row is selected or cleared.
            IfAllSelectMethod(IsAllSelected);
        }
        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="c">当前窗体</param>
        private void btnok_ClickMethod(Window c)
        {
            // A visible progress bar means an adjustment or import is running (see
            // _AdjustmentMethod), so the close request is ignored until it ends.
            if (ProgressBarVisibility == Visibility.Visible)
            {
                return;
            }
            CloseMethod(c);
        }
        #endregion

        #region 行选择
        /// <summary>
        /// 鼠标单击方法
        /// </summary>
        private void MouseLeftButtonDownMethod()
        {
            RowClickMethod();
        }

        private void MouseDoubleClickMethod()
        {
            RowDoubleClickMethod();
        }
        #endregion

        #region 选中行集合
        /// <summary>
        /// CheckBox选中集合
        /// </summary>
        /// <param name="c">选中</param>
        private void SelectedMethod(ExCommandParameter c)
        {
            DataTransferEventArgs e = c.EventArgs as DataTransferEventArgs;

            // Only clicks that come from a CheckBox change selectedItemDic. Events from any other
            // source fall through to the recount.
            if (e.OriginalSource.GetType().Equals(typeof(CheckBox)))//点击CheckBox不触发行事件
            {
                Entities.ParentClass item = (e.OriginalSource as CheckBox).DataContext as Entities.ParentClass;//CheckBox选中行

                // When FrameworkElementIsNull returns false, the row's key is removed. When it
                // returns true, the row is added under its primary key. The ContainsKey check
                // stops a second add of the same key from throwing.
                if (!CommonFunctions.FrameworkElementIsNull(item))
                {
                    if (selectedItemDic.ContainsKey(item.GetPrimaryKeyValue()))
                    {
                        selectedItemDic.Remove(item.GetPrimaryKeyValue());
                    }
                }
                else
                {
                    if (selectedItemDic.ContainsKey(item.GetPrimaryKeyValue()) == false)
                    {
                        selectedItemDic.Add(item.GetPrimaryKeyValue(), item);
                    }
                }
            }

            // Runs for every event, including those that did not change the dictionary.
            SelectedCountMethod();//选中计数
        }
        #endregion

        /// <summary>
        /// 开始调整
        /// </summary>
        private void _AdjustmentMethod()
        {
            // Paired with AdjustmentEndMethod. It disables the start button and shows the progress
            // bar, which also blocks btnok_ClickMethod from closing the window.
            AdjustIsEnable = false;//【调整开始可用】设置为false
            ProgressBarVisibility = Visibility.Visible;
        }

        private void AdjustmentEndMethod()
        {
            // Undoes _AdjustmentMethod: hides the progress bar and enables the start button again.
            ProgressBarVisibility = Visibility.Collapsed;//【调整开始可用】设置为true
            AdjustIsEnable = true;
        }
        #region 根据自贸区匹配料件货号
        /// <summary>
        /// True when the first two characters of scbhdzzch equal any entry in CJcb4y0pJ2. For
        /// example, "C1234" is tested as "C1". A value shorter than two characters throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private Boolean ZmqKFF(CkbgdAndJkbgdEntity item)
        {
            if (CJcb4y0pJ2.Count((string x) => x.Equals(item.scbhdzzch.Substring(0, 2))) > 0)
            {
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// Same two-character prefix test against CJcb4y0pJ2, applied to pmcode instead of
        /// scbhdzzch.
        /// </summary>
        private Boolean WorkKFFZMQ(CkbgdAndJkbgdEntity item)
        {
            if (CJcb4y0pJ2.Count((string x) => x.Equals(item.pmcode.Substring(0, 2))) > 0)
            {
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// Whole-value match: jgfscode must equal an entry of CxDb8caMOC exactly, with no prefix
        /// cut.
        /// </summary>
        private Boolean WeaiKFF(CkbgdAndJkbgdEntity item)
        {
            if (CxDb8caMOC.Count((string x) => x.Equals(item.jgfscode)) > 0)
            {
                return true;
            }
            else { return false; }
        }
        /// <summary>
        /// Whole-value match of pmcode against CxDb8caMOC.
        /// </summary>
        private Boolean WWorkKFF(CkbgdAndJkbgdEntity item)
        {
            if (CxDb8caMOC.Count((string x) => x.Equals(item.pmcode)) > 0)
            {
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// Needs a two-character ckbgd_ID prefix found in AqRbFe8yyw and sblx equal to "1".
        /// WNoTuiYunKFFJKBGD applies the same prefix test with "2", so one item passes at most one
        /// of the two.
        /// </summary>
        private Boolean WNoTuiYunKFFCKBGD(CkbgdAndJkbgdEntity item)
        {
            if (AqRbFe8yyw.Count((string x) => x.Equals(item.ckbgd_ID.Substring(0, 2))) > 0)
            {
                return item.sblx.Equals("1");
            }
            else { return false; }
        }

        private Boolean WNoTuiYunKFFJKBGD(CkbgdAndJkbgdEntity item)
        {
            if (AqRbFe8yyw.Count((string x) => x.Equals(item.ckbgd_ID.Substring(0, 2))) > 0)
            {
                return item.sblx.Equals("2");
            }
            else { return false; }
        }

        #endregion
        #endregion

        #region Private method

        #region 创建入库单
        /// <summary>
        /// Builds a positional INSERT with no column list. The order of the appended values must
        /// match the column order of STPurtariffJKBGD. bgd_no and spxh are each written twice: as
        /// the first two values and again after the dates.
        /// </summary>
        public string InsertJkbgdData(DalraRex.Model.CkbgdAndJkbgdEntity item, string sb_ym, string sb_no, ObservableCollection<HlCodeEntity> HlJkbgd)
        {
            StringBuilder strbuid = new StringBuilder();

            strbuid.Append("insert into STPurtariffJKBGD values ('" + SqlText(item.bgd_no) + "','" + SqlText(item.spxh) + "',");

            strbuid.Append("null,");

            // A GUID generated on the client for this row. A second identifier, NEWID(), is
            // produced by the server further down.
            strbuid.Append("'" + System.Guid.NewGuid() + "',");

            strbuid.Append("'" + SqlText(sb_ym) + "',");
            strbuid.Append("'" + SqlText(sb_no) + "',");

            strbuid.Append("'" + SqlText(item.scbhdzzch) + "',");

            // The dates pass through ToString and Convert.ToDateTime, so they are parsed with the
            // current culture. Only the date part is kept, for example 2020-03-05.
            strbuid.Append("'" + Convert.ToDateTime(item.lj_date.ToString()).ToString("yyyy-MM-dd") + "',");
            strbuid.Append("'" + Convert.ToDateTime(item.sb_date.ToString()).ToString("yyyy-MM-dd") + "',");

            strbuid.Append("'" + SqlText(item.bgd_no) + "',");
            strbuid.Append("'" + SqlText(item.spxh) + "',");

            strbuid.Append("'" + SqlText(item.cmcode) + "',"); //料件代号

            // Measures the name in Encoding.Default bytes after doubling its quotes, so each
            // escaped quote counts toward the limit. Names longer than 20 bytes are cut by
            // GetSubstringCmname.
            if (Encoding.Default.GetByteCount(item.cmname.Replace("'", "''").ToString()) > 20)
            {
                strbuid.Append("'" + CommonFunctions.GetSubstringCmname(item.cmname.Replace("'", "''").ToString(), 20) + "',");
            }
            else
            {
                strbuid.Append("'" + item.cmname.Replace("'", "''").ToString() + "',"); //料件名称
            }

            strbuid.Append("'" + SqlText(item.cmunit) + "',");

            strbuid.Append("'" + SqlText(item.fd_qnt) + "',"); //数量

            //金额
            if (item.cj_type == "境外发货")
            {
                // When cj_type is "境外发货", both amounts come from iaPbUrpdHH.GetAmt. It takes
                // lj_date, the currency yb_bz, the rate list HlJkbgd, a mode string and yb_amt,
                // and the mode strings differ between the two calls. Other types copy usd_amt and
                // rmb_amt unchanged.
                strbuid.Append("'" + iaPbUrpdHH.GetAmt(Convert.ToDateTime(item.lj_date.ToString()).ToString("yyyy-MM-dd"), item.yb_bz.ToString(), HlJkbgd, "upverte", Convert.ToDecimal(item.yb_amt.ToString())) + "',");//原币金额*
                strbuid.Append("'" + iaPbUrpdHH.GetAmt(Convert.ToDateTime(item.lj_date.ToString()).ToString("yyyy-MM-dd"), item.yb_bz.ToString(), HlJkbgd, "ecverte", Convert.ToDecimal(item.yb_amt.ToString())) + "',");//法币金额
            }
            else
            {
                strbuid.Append("'" + SqlText(item.usd_amt) + "',");//原币金额*
                strbuid.Append("'" + SqlText(item.rmb_amt) + "',"); //原币转换法币金额
            }
            strbuid.Append("'" + SqlText(item.tdcode) + "',"); //台帐编号*
            // A scbhdzzch starting with "C" stores NULL in the year position; all other values
            // store item.year.
            if (item.scbhdzzch.StartsWith("C"))
            {
                strbuid.Append("NULL,");
            }
            else
            {
                strbuid.Append("'" + SqlText(item.year) + "',");
            }
            strbuid.Append("NEWID(),"); //幂等性*
            // kacode is followed by the literal 'C', which closes the value list.
            strbuid.Append("'" + SqlText(item.kacode) + "','C')");
            return strbuid.ToString();
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string, and single quotes are doubled, so a'b
        /// becomes a''b inside the quoted literal.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        #endregion       
        #endregion
    }
}
