/*
 * Saves the edited adjustment data and records the matching customs declaration lines for
 * write-off. InsertAllData shows the wait image, writes each adjustment row back with update
 * statements, then loads declaration lines of types '11' and '12' for the chosen date range. It
 * copies the selected commodity codes, names and loss rates onto those lines from three selection
 * collections. It then builds insert statements for export and import lines that are not yet
 * written off, numbering each with a serial that runs on from one record to the next. Finally it
 * runs those statements, passes all loaded lines to HandOverToPlatform and shows a count
 * notification on the UI thread.
 */
using DalraRex.Model;
using ElraDor.Helper;
using TalviFen;
using Microsoft.Reporting.WinForms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using MahApps.Metro.Controls;
using System.Windows.Threading;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Text;
using Entities;
using ExchangeRateEntities;
using HlCodeEntity = Entities.ExchangeRateEntities.HlCodeEntity;
using Application = System.Windows.Application;
using Window = System.Windows.Window;
using Keys = System.Windows.Forms.Keys;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 调整视图模型
    /// </summary>
    public partial class AdjustTwoViewModel : ObservableObject
    {
        /// <summary>
        /// 修改调整数据
        /// </summary>
        public void InsertAllData(Window window, string bgdData, List<DateTime> DateTime)
        {
            // Clears TJEnter, then runs ShowWaitImg through the dispatcher, which waits until the
            // UI thread has run it.
            TJEnter = false;
            Application.Current.Dispatcher.Invoke(new Action(ShowWaitImg));

            //得到当前月汇率
            HlJkbgd = new ObservableCollection<HlCodeEntity>(_bizLogic.SelectHlCodeData<HlCodeEntity>(DateTime.Min()));

            // Builds one update statement per adjustment row, and they are run together as one
            // batch. Exchange rates are loaded for the earliest of the given dates, and the
            // declaration lines below are queried between the latest and earliest dates as
            // yyyy-MM-dd text.
            List<string> lisSql = new List<string>();
            foreach (AdjustEntity item in DataCollection)
            {
                // Every value goes through ToSqlText, so a null becomes empty text and each single
                // quote is doubled. Each statement sets col113 to the same period text, Sb_ymText.
                lisSql.Add("update t_sys_bill_gather_runtime_detail set col130 = '" + ToSqlText(item.e_usdamt) + "',col35 = '"
                            + ToSqlText(item.hgdjc_no) + "',col113 = '" + ToSqlText(Sb_ymText) + "',col114 = '" + ToSqlText(item.year) + "'");
            }
            //批量修改
            _bizLogic.ExecuteNonQueryDataList(lisSql);

            //出口集合
            List<string> paraCkbgdAdd = new List<string>();
            //进口集合
            List<string> paraJkbgdAdd = new List<string>();

            //获取界面上所有的ck备案信息
            ObservableCollection<CkbgdAndJkbgdEntity> AllDataCollection = new ObservableCollection<CkbgdAndJkbgdEntity>(_bizLogic.SelectAllBgdData<CkbgdAndJkbgdEntity>("'11','12'", bgdData, DateTime.Max().ToString("yyyy-MM-dd"), DateTime.Min().ToString("yyyy-MM-dd")));

            // This and the next two blocks follow the same steps for their own selection
            // collection. Each first collects keys for the lines it covers, then narrows the
            // loaded lines to those whose bgd_no,spxh text is among those keys.
            if (CollectionsKzm_Cmcode.Count() > 0)
            {
                //用来筛选相关的备案数据
                List<string> bgdKzmList = new List<string>();
                foreach (CustomsDeclarationForCheckCmcode item in CollectionsKzm_Cmcode)
                {
                    foreach (var key in item.bgd_no.Keys)
                    {
                        // Only the second comma-separated part of each key is kept here. In the
                        // other two blocks the dictionary value is added after that part.
                        bgdKzmList.Add(key.Split(',')[1].ToString());
                    }
                }
                List<CkbgdAndJkbgdEntity> AllDatabgdKzmCollection = AllDataCollection.Where(m => bgdKzmList.Contains(m.bgd_no + "," + m.spxh)).ToList();

                foreach (CustomsDeclarationForCheckCmcode item in CollectionsKzm_Cmcode)
                {
                    // Finds the commodity code records valid on the line's grdclr_Date. The code
                    // must equal the selected code with spaces removed, and the record must start
                    // on or before that date and either end on or after it or have no end date.
                    List<CommodityCode> CollectionscommodityCodes = collections_Cmcode.Where(m => (m.cmcode == item.cmcode_EffectiveSelected.Replace(" ", "").Trim()
                                && m.createtime_start <= item.grdclr_Date && (m.createtime_end >= item.grdclr_Date || m.createtime_end == null))).ToList();
                    // A line is changed only if the item has a bgd_no dictionary, that dictionary
                    // contains the key ckbgd_ID,bgd_no and spxh is equal on both sides.
                    foreach (CkbgdAndJkbgdEntity item1 in AllDatabgdKzmCollection.Where(m => (item.bgd_no != null && item.bgd_no.ContainsKey(m.ckbgd_ID + "," + m.bgd_no) && m.spxh == item.spxh)).ToList())
                    {
                        // Loss rates come from the first valid record only. With no valid record
                        // they are left as loaded, while the code and name below are still
                        // overwritten.
                        if (CollectionscommodityCodes.Count() > 0)
                        {
                            item1.zssl_set = CollectionscommodityCodes[0].zssl_set;  //主料损耗
                            item1.cmtsl = CollectionscommodityCodes[0].cmtsl;   //成品损耗
                        }
                        item1.cmcode = item.cmcode_EffectiveSelected;   //企业商品编码
                        // Full-width commas in the selected name are turned into ASCII commas.
                        item1.cmname = item.cmname_EffectiveSelected.Replace("，", ",").ToString();   //企业商品名称
                    }
                }
            }

            if (NKTnooOc0A.Count() > 0)
            {
                //用来筛选相关的备案数据
                List<string> bgdSubList = new List<string>();
                foreach (CustomsDeclarationForCheckCmcode item in NKTnooOc0A)
                {
                    foreach (var key in item.bgd_no.Keys)
                    {
                        // For example, the key "7,B001" with the value "3" gives "B001,3", which
                        // matches a loaded line whose bgd_no is B001 and whose spxh is 3.
                        bgdSubList.Add(key.Split(',')[1] + "," + item.bgd_no[key]);
                    }
                }
                List<CkbgdAndJkbgdEntity> AllDatabgdSubCollection = AllDataCollection.Where(m => bgdSubList.Contains(m.bgd_no + "," + m.spxh)).ToList();

                foreach (CustomsDeclarationForCheckCmcode item in NKTnooOc0A)
                {
                    List<CommodityCode> CollectionscommodityCodes = collections_Cmcode.Where(m => (m.cmcode == item.cmcode_EffectiveSelected.Replace(" ", "").Trim()
                                && m.createtime_start <= item.grdclr_Date && (m.createtime_end >= item.grdclr_Date || m.createtime_end == null))).ToList();
                    foreach (CkbgdAndJkbgdEntity item1 in AllDatabgdSubCollection.Where(m => (item.bgd_no != null && item.bgd_no.ContainsKey(m.ckbgd_ID + "," + m.bgd_no) && m.spxh == item.spxh)).ToList())
                    {
                        if (CollectionscommodityCodes.Count() > 0)
                        {
                            item1.zssl_set = CollectionscommodityCodes[0].zssl_set;  //主料损耗
                            item1.cmtsl = CollectionscommodityCodes[0].cmtsl;   //成品损耗
                        }
                        item1.cmcode = item.cmcode_EffectiveSelected;   //企业商品编码
                        item1.cmname = item.cmname_EffectiveSelected.Replace("，", ",").ToString();   //企业商品名称
                    }
                }
            }

            if (CollectionsCmdy_Cmcode.Count() > 0)
            {
                //用来筛选相关的备案数据
                List<string> bgdCmdyList = new List<string>();
                foreach (CustomsDeclarationForCheckCmcode item in CollectionsCmdy_Cmcode)
                {
                    foreach (var key in item.bgd_no.Keys)
                    {
                        // Keys are built as in the previous block, from the second part of the key
                        // and the dictionary value.
                        bgdCmdyList.Add(key.Split(',')[1] + "," + item.bgd_no[key]);
                    }
                }
                List<CkbgdAndJkbgdEntity> AllDatabgdCmdyCollection = AllDataCollection.Where(m => bgdCmdyList.Contains(m.bgd_no + "," + m.spxh)).ToList();

                foreach (CustomsDeclarationForCheckCmcode item in CollectionsCmdy_Cmcode)
                {
                    List<CommodityCode> CollectionscommodityCodes = collections_Cmcode.Where(m => (m.cmcode == item.cmcode_EffectiveSelected.Replace(" ", "").Trim()
                                && m.createtime_start <= item.grdclr_Date && (m.createtime_end >= item.grdclr_Date || m.createtime_end == null))).ToList();
                    foreach (CkbgdAndJkbgdEntity item1 in AllDatabgdCmdyCollection.Where(m => (item.bgd_no != null && item.bgd_no.ContainsKey(m.ckbgd_ID + "," + m.bgd_no) && m.spxh == item.spxh)).ToList())
                    {
                        if (CollectionscommodityCodes.Count() > 0)
                        {
                            item1.zssl_set = CollectionscommodityCodes[0].zssl_set;  //主料损耗
                            item1.cmtsl = CollectionscommodityCodes[0].cmtsl;   //成品损耗
                        }
                        item1.cmcode = item.cmcode_EffectiveSelected;   //企业商品编码
                        item1.cmname = item.cmname_EffectiveSelected.Replace("，", ",").ToString();   //企业商品名称
                    }
                }
            }

            //已经核销过的备案号
            List<string> hxbgd = new List<string>();

            //去查询数据库中已经核销过的备案号
            DataSet ds = _bizLogic.SelectHxbgdData();

            // The list is filled only when the query returns a DataSet whose first table has rows.
            // Otherwise it stays empty and no line is skipped as written off.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    hxbgd.Add(item["bgd_no"].ToString());
                }
            }
            //用来最后弹窗提醒出口选中了哪些备案号
            StringBuilder sb = new StringBuilder();
            //用来最后弹窗提醒进口选中了哪些备案号
            StringBuilder sb1 = new StringBuilder();
            //用来最后弹窗提醒出口选中了哪些手册号
            StringBuilder sbjk = new StringBuilder();
            //用来最后弹窗提醒进口选中了哪些手册号
            StringBuilder sbjk1 = new StringBuilder();
            //得到保税进出口核销明细最大流水诶号
            string maxSb_no = _bizLogic.GetMaxSb_no("t_cas_bw_checkcountsb_h", string.Format("{0}BWHXH", Sb_ymText));

            #region 出口
            // Export lines are picked by matching bgd_no,spxh against ExportBgd_noList.
            if (ExportBgd_noList.Count > 0)
            {
                var ExportCollection = AllDataCollection.Where(m => (ExportBgd_noList.Contains(m.bgd_no + "," + m.spxh)));
                var ExportConfirmedCollection = ExportCollection.ToList();
                if (ExportConfirmedCollection.Count > 0)
                {
                    foreach (var item in ExportConfirmedCollection)
                    {
                        //判断是否被核销过
                        if (hxbgd.Count <= 0 || (!hxbgd.Contains(item.bgd_no + "," + item.spxh)))
                        {
                            // For hgdjc_no values not starting with "C7", year is taken from the
                            // first adjustment row with the same hgdjc_no, if one exists.
                            // Otherwise the line keeps its loaded year.
                            if (!item.hgdjc_no.StartsWith("C7"))
                            {
                                if (DataCollection.Where(m => m.hgdjc_no.Equals(item.hgdjc_no)) != null)
                                {
                                    if (DataCollection.Where(m => m.hgdjc_no.Equals(item.hgdjc_no)).Count() > 0)
                                        item.year = DataCollection.Where(m => m.hgdjc_no.Equals(item.hgdjc_no)).First().year;
                                }
                            }
                            // The serial is advanced before each insert, so each kept line gets
                            // its own number. Because maxSb_no is shared with the import loop,
                            // import numbers carry on after the export ones.
                            maxSb_no = _bizLogic.Calculation_sbno(maxSb_no);

                            paraCkbgdAdd.Add(InsertCkbgdData(item, Sb_ymText, maxSb_no, HlJkbgd));

                            // Every piece is added with a leading full-width comma. The
                            // manual-number text below is checked by substring against the text
                            // built so far, so a bgd_no already shown is not added again.
                            sb.Append(string.Format("，{0}", item.bgd_no + "," + item.spxh));
                            if (!sbjk.ToString().Contains(item.bgd_no))
                            {
                                sbjk.Append(string.Format("，{0}", item.bgd_no));
                            }
                        }
                    }
                }
            }
            #endregion
            #region 进口
            if (ImportBgd_noList.Count > 0)
            {
                var ImportCollection = AllDataCollection.Where(m => (ImportBgd_noList.Contains(m.bgd_no + "," + m.spxh)));
                var ImportConfirmedCollection = ImportCollection.ToList();
                if (ImportConfirmedCollection.Count > 0)
                {

                    // dtjkbgddatetojkljadd gets every matched import line together with the rates,
                    // before the written-off check skips any of them.
                    dtjkbgddatetojkljadd(ImportConfirmedCollection, HlJkbgd);

                    foreach (var item in ImportConfirmedCollection)
                    {
                        //判断是否被核销过
                        if (hxbgd.Count <= 0 || (!hxbgd.Contains(item.bgd_no + "," + item.spxh)))
                        {
                            // Same year lookup as for export lines.
                            if (!item.hgdjc_no.StartsWith("C7"))
                            {
                                if (DataCollection.Where(m => m.hgdjc_no.Equals(item.hgdjc_no)) != null)
                                {
                                    if (DataCollection.Where(m => m.hgdjc_no.Equals(item.hgdjc_no)).Count() > 0)
                                        item.year = DataCollection.Where(m => m.hgdjc_no.Equals(item.hgdjc_no)).First().year;
                                }
                            }
                            maxSb_no = _bizLogic.Calculation_sbno(maxSb_no);
                            // The import statement is built from the line, the period text, the
                            // current serial and the loaded rates.
                            paraJkbgdAdd.Add(InsertJkbgdData(item, Sb_ymText, maxSb_no, HlJkbgd));

                            sb1.Append(string.Format("，{0}", item.bgd_no + "," + item.spxh));
                            if (!sbjk1.ToString().Contains(item.bgd_no))
                            {
                                sbjk1.Append(string.Format("，{0}", item.bgd_no));
                            }
                        }
                    }
                }
            }
            #endregion

            // Both counts stay zero when no statement was built for their side, and the
            // notification then shows zero for that side.
            int ckCount = 0;
            int jkCount = 0;
            if (paraCkbgdAdd.Count > 0)
            {
                // Two message texts are put at the front of the list, ahead of the insert
                // statements, and are passed to ExecuteNonQueryDataList along with them.
                paraCkbgdAdd.Insert(0, "已存在此次修改的备案号有，" + sb.Remove(sb.Length - 1, 1).ToString() + "，已修改过，此次操作只保存未修改备案记录。若要重新修改请先删除此备案记录再操作！");
                paraCkbgdAdd.Insert(1, "已存在此次修改的手册号有，" + sbjk.Remove(sbjk.Length - 1, 1).ToString() + "，已修改过，此次操作只保存未修改备案记录。若要重新修改请先删除此备案记录再操作！");

                ckCount = _bizLogic.ExecuteNonQueryDataList(paraCkbgdAdd);

                if (ckCount > 0)
                {
                    // Two is taken from a positive result to offset the two entries put at the
                    // front. For example, a returned count of 7 becomes 5.
                    ckCount = ckCount - 2;
                }
            }

            if (paraJkbgdAdd.Count > 0)
            {
                paraJkbgdAdd.Insert(0, "已存在此次修改的备案号有，" + sb1.Remove(sb1.Length - 1, 1).ToString() + "，已修改过，此次操作只保存未修改备案记录。若要重新修改请先删除此备案记录再操作！");
                // The import list gets the same two front entries, built from its own texts.
                paraJkbgdAdd.Insert(1, "已存在此次修改的手册号有，" + sbjk1.Remove(sbjk1.Length - 1, 1).ToString() + "，已修改过，此次操作只保存未修改备案记录。若要重新修改请先删除此备案记录再操作！");

                jkCount = _bizLogic.ExecuteNonQueryDataList(paraJkbgdAdd);

                if (jkCount > 0)
                {
                    jkCount = jkCount - 2;
                }
            }

            //向wcf上传数据
            HandOverToPlatform(AllDataCollection);
            // The notification reports ckCount plus jkCount. It is shown at once and closed
            // through WaitFormLoadAfterEventToDo on the passed window.
            System.Action showMessageAction = () =>
            {
                WindowsNotification windowsNotification = new WindowsNotification(string.Format(WindowsNotificationText.UploadSuccessForm, (ckCount + jkCount), CommonHelper.GetNomenclatureText("调整数据")));
                windowsNotification.Show();
                CommonHelper.WaitFormLoadAfterEventToDo(window, () =>
                {
                    windowsNotification.Close();
                });
            };
            //在主UI线程执行操作
            Application.Current.Dispatcher.Invoke(showMessageAction);

        }

        /// <summary>
        /// 转换为SQL文本值（转义单引号）
        /// </summary>
        private static string ToSqlText(object value)
        {
            // Returns empty text for null. Otherwise it doubles every single quote, so O'Neil
            // becomes O''Neil.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }
    }
}
