/*
 * Fills values into rows of a caller-supplied DataTable in place, for the processing-trade
 * feedback view model. TaskTradeFeedback_21 works out a percentage from pairs of decimal columns.
 * CmcodeMbClForXml reads a grid's column layout and uses it to decide which CmInfo_Cl lookups to
 * run. CmInfo_Cl loads filed records through _bizLogic.GetEmsInfoByBq. It then copies names and
 * units into matching rows over three passes that run in a fixed order, and a later pass
 * overwrites what an earlier one wrote to the same row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Linq;
using TalviFen;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 加工贸易实体方法
    /// </summary>
    public partial class TradeFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// 事件21计算加工费
        /// </summary>
        /// <param name="dt"></param>
        private void TaskTradeFeedback_21(DataTable dt)
        {
            // A null or empty table, or one without required_col, is returned untouched: no column
            // is added and no value is written.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            //判断是否存在必要的列
            if (!dt.Columns.Contains("required_col"))
            {
                return;
            }
            //添加映射关系
            Dictionary<string, string[]> colMap = new Dictionary<string, string[]>();
            // Each key is a target column, and its array holds the numerator column name at index
            // 0 and the denominator at index 1; target columns not listed here are never written.
            colMap.Add("fee_col_a", new string[] { "fee_col_a_fz", "fee_col_a_fm" });
            colMap.Add("fee_col_b", new string[] { "fee_col_b_fz", "fee_col_b_fm" });
            foreach (DataColumn dc in dt.Columns)
            {

                string colName = dc.ColumnName;

                // The loop only assigns cell values and never adds or removes columns, so it can
                // iterate dt.Columns while it writes.
                if (colMap.Keys.Contains(colName))
                {
                    //被除数
                    string colfz = colMap[colName][0];

                    //除数
                    string colfm = colMap[colName][1];
                    // The row filter passed to dt.Select is the denominator name with qty
                    // appended, so fee_col_a_fm gives fee_col_a_fmqty; only rows that the filter
                    // selects are recalculated.
                    string colfm_qty=colfm+ "qty";
                    if (dt.Columns.Contains(colfz) && dt.Columns.Contains(colfm))
                    {
                        // Field<decimal?> needs both source columns to hold decimals, and other
                        // types throw InvalidCastException; a DBNull in either column is read as
                        // 0.
                        var calResult = dt.Select(colfm_qty).AsEnumerable().Select(dt1 => new
                        {
                            dt1 = dt1,
                            colNamefz = dt1.Field<decimal?>(colfz)==null?0:dt1.Field<decimal>(colfz),
                            colNamefm = dt1.Field<decimal?>(colfm)==null?0:dt1.Field<decimal>(colfm)
                        });

                        // The target gets numerator / denominator × 100, rounded to 5 places with
                        // midpoints away from zero: a numerator of 2 and a denominator of 3 give
                        // 66.666666…, which becomes 66.66667.
                        foreach (var c in calResult)
                        {
                            // A zero or null denominator leaves the target cell as it was instead
                            // of dividing by zero.
                            if (c.colNamefm == 0)
                                continue;
                            //设置保留5位小数
                            c.dt1[colName] = Math.Round(c.colNamefz / c.colNamefm * 100, 5, MidpointRounding.AwayFromZero);
                        }

                    }


                }
            }

        }

        /// <summary>
        ///  事件3 获取备案商品信息，赋值成交数量-申请人填入主单位指申报数量，法定数量指第一法定数量
        /// </summary>
        /// <param name="gridNode"></param>
        /// <param name="dic"></param>
        /// <param name="dt"></param>
        public void CmcodeMbClForXml(XmlNode gridNode, Dictionary<string, string> dic, DataTable dt)
        {
            // Any exception from reading the grid or from the lookups is swallowed, so rows
            // updated before the failure keep their new values and the caller gets no signal.
            try
            {
                List<string> columns = new List<string>();
                // Column names come from the child elements of the grid node's first child, each
                // converted by _bizLogic.ChangeText; a lookup runs only when its target column is
                // in dt but not among these grid columns.
                XmlNode root = gridNode.FirstChild;//检索根节点
                foreach (XmlNode xn in root)
                {
                    columns.Add(_bizLogic.ChangeText(xn.Name));
                }
                // Either branch runs the material lookup keyed on cmcode_ext, which also fills
                // pzcode when dt has that column.
                if (dt.Columns.Contains("cmcode") && dt.Columns.Contains("pzcode") && !columns.Contains("cmcode") && !columns.Contains("pzcode"))
                {
                    //备案料件
                    //备案单证
                    CmInfo_Cl(dt, "cmcode_ext");
                }
                else if (dt.Columns.Contains("cmcode") && !columns.Contains("cmcode"))
                {
                    //备案料件
                    CmInfo_Cl(dt, "cmcode_ext");
                }
                //备案成品
                if (dt.Columns.Contains("cpcode") && dt.Columns.Contains("hscode") && !columns.Contains("hscode"))
                {
                    // The finished-goods lookup is independent of the material branches above, so
                    // one call can run both; it is keyed on cpcode and writes the filed name into
                    // hscode.
                    CmInfo_Cl(dt, "cpcode");
                }
            }
            catch (System.Exception)
            {
            }

        }

        /// <summary>
        /// 备案物料赋值
        /// </summary>
        /// <param name="dt"></param>
        public void CmInfo_Cl(DataTable dt, string cmName = "cmcode")
        {
            // Every pass matches against ds.Tables[0], which needs cmno, namec and unit, plus the
            // compared columns for the passes that run. dt must have a column named cmName,
            // because Field throws ArgumentException for a missing column.
            DataSet ds = _bizLogic.GetEmsInfoByBq();
            string filter = string.Empty;
            // filter is the row filter for all three passes, so each pass visits the same subset
            // of dt; for a non-material key it is built around the key column name.
            if (cmName == "cmcode_ext")
            {
                if (dt.Columns.Contains("cmcode") && dt.Columns.Contains("pzcode"))
                {
                    filter = "filter_cm_pz";
                }
                else if (dt.Columns.Contains("cmcode"))
                {
                    filter = "filter_cm";
                }
            }
            else if (dt.Columns.Contains("hscode"))
            {
                filter = "filter_hs_prefix" + cmName + "filter_hs_suffix";
            }

            string colName = string.Empty;
            // The first pass also compares one extra column, picked in the order ssq, then bbje,
            // then match_col; if dt has none of them the pass is skipped.
            if (dt.Columns.Contains("ssq"))
            {
                colName = "ssq";
            }
            else if (dt.Columns.Contains("bbje"))
            {
                colName = "bbje";
            }
            else if (dt.Columns.Contains("match_col"))
            {
                colName = "match_col";
            }

            if (colName != "")
            {
                // A row pairs with each filed row whose cmno equals its key and whose colName
                // value is equal, and two nulls count as equal under string ==. If several filed
                // rows pair with one row, each is written in turn and the last one wins.
                var ieCol = from dt1 in dt.Select(filter).AsEnumerable()
                            join dt2 in ds.Tables[0].AsEnumerable()
                            on dt1.Field<string>(cmName) equals dt2.Field<string>("cmno")
                            where dt1.Field<string>(colName) == dt2.Field<string>(colName)
                            select new
                            {
                                dt1 = dt1,
                                cmname = dt2.Field<string>("namec"),
                                cmunit = dt2.Field<string>("unit"),
                            };

                foreach (var ie in ieCol)
                {
                    // For materials, namec goes to cmcode and unit to pzcode; otherwise namec goes
                    // to hscode. Each write is guarded because dt may lack the target column.
                    if (cmName == "cmcode_ext")
                    {
                        if (dt.Columns.Contains("cmcode"))
                            ie.dt1["cmcode"] = ie.cmname;

                        if (dt.Columns.Contains("pzcode"))
                            ie.dt1["pzcode"] = ie.cmunit;
                    }
                    else if (dt.Columns.Contains("hscode"))
                    {
                        ie.dt1["hscode"] = ie.cmname;
                    }
                }
            }

            // Second pass: these columns are compared with the filed ssq column, and the key is
            // trimmed first, unlike the first pass. A null key matches nothing here.
            string ssq = string.Empty;
            // cm_cus takes priority over guan_ei, and its value is compared with the filed ssq
            // column.
            if (dt.Columns.Contains("cm_cus"))
            {
                ssq = "cm_cus";
            }
            else if (dt.Columns.Contains("guan_ei"))
            {
                ssq = "guan_ei";
            }

            if (ssq != "")
            {
                var ieSsq = from dt1 in dt.Select(filter).AsEnumerable()
                            join dt2 in ds.Tables[0].AsEnumerable()
                            on dt1.Field<string>(cmName)?.Trim() equals dt2.Field<string>("cmno")
                            where dt1.Field<string>(ssq) == dt2.Field<string>("ssq")
                            select new
                            {
                                dt1 = dt1,
                                cmname = dt2.Field<string>("namec"),
                                cmunit = dt2.Field<string>("unit"),
                            };

                // Writes here mirror the first pass, so a row matched in both passes ends with the
                // values from this pass.
                foreach (var ie in ieSsq)
                {
                    if (cmName == "cmcode_ext")
                    {
                        if (dt.Columns.Contains("cmcode"))
                            ie.dt1["cmcode"] = ie.cmname;

                        if (dt.Columns.Contains("pzcode"))
                            ie.dt1["pzcode"] = ie.cmunit;
                    }
                    else if (dt.Columns.Contains("hscode"))
                    {
                        ie.dt1["hscode"] = ie.cmname;
                    }
                }
            }

            // Last pass: it matches on the key column cmName alone and takes the first filed row
            // per cmno. It runs unconditionally; which rows it sees (and so may overwrite after the
            // earlier passes) is decided by filter.
            var ieGroup = from dt1 in dt.Select(filter).AsEnumerable()
                          join g in ds.Tables[0].AsEnumerable().GroupBy(dt2 => dt2.Field<string>("cmno"))
                          on dt1.Field<string>(cmName) equals g.Key
                          select new
                          {
                              dt1 = dt1,
                              cmname = g.First().Field<string>("namec"),
                              cmunit = g.First().Field<string>("unit"),
                          };

            // Every row whose untrimmed key equals a filed cmno ends with that cmno's first filed
            // namec and unit, taken in ds.Tables[0] row order. Values from the second pass survive
            // only on rows whose key matches after trimming but not before.
            foreach (var ie in ieGroup)
            {
                if (cmName == "cmcode_ext")
                {
                    if (dt.Columns.Contains("cmcode"))
                        ie.dt1["cmcode"] = ie.cmname;

                    if (dt.Columns.Contains("pzcode"))
                        ie.dt1["pzcode"] = ie.cmunit;
                }
                else if (dt.Columns.Contains("hscode"))
                {
                    ie.dt1["hscode"] = ie.cmname;
                }
            }
        }


        /// <summary>
        /// 更新商品料号和料件序号
        /// </summary>
        public void UpdateXxbqCheck()
        {
        }

        /// <summary>
        /// 设置ckbgd已申报
        /// </summary>
        public void SetCkbgdSbzt()
        {
        }

        public bool LoginSysinf(string cpcode, string nsrdj_no,string shxy_no= "")
        {
            try
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                // Both handlers show the same message with a null owner window and return false to
                // report the failure.
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "跨境取得统一社会信用代码异常", ETRIMP_MessageBoxCaption.Information,
                                   ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OK);
                return false;
            }
            catch (Exception)
            {
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "跨境取得统一社会信用代码异常", ETRIMP_MessageBoxCaption.Information,
                                   ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OK);
                return false;
            }

        }



    }
}
