/*
 * Validation helpers for an import purchase detail form check the price, material number, quantity
 * and batch of DataEntity against lookup tables. CheckCstmPrice, CheckGdsMtno and CheckQty share
 * one pattern: the first flag lets them write derived values such as DeclTotal, CopGNo or AmtPd
 * back into DataEntity, and the second lets them add a message to DataGridOneItemsSource and raise
 * a flag on ErroEntity. GetCmdyName picks a row from DtCmcode or DtCmdy for a material number and
 * may also store tzcmcode. GotPcSyQty uses caRIAimVeA to check that a batch exists, taking the
 * batch number from such a row or from EmsNo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 进口采购单明细添加/修改视图模型
    /// </summary>
    public partial class AddUpdPurchaseDetailViewModel : ElraDor.WPFWindow.AddUpdBaseVM
    {
        /// <summary>
        /// 验证海关备案价格
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CheckCstmPrice(bool a, bool b)
        {
            // Only declaration type ZJ is checked; for any other type neither the price lookup nor
            // the DeclTotal calculation runs.
            if (DataEntity.DeclType != "ZJ")
            {
                return;
            }

            #region 验证价格是否存在

            // CstmPrice is written as text into the DataTable filter, so a match needs a CoLot
            // cell equal to that text.
            DataRow[] drPrice = this.DtSlInfo.Select(String.Format("CoLot='{0}'", DataEntity.CstmPrice));
            StringBuilder sbErrInfo = new StringBuilder();

            if (drPrice.Length == 0)
            {
                // When no row matches, the message lists ColotNo of every row whose Blgs equals
                // ls.length4; if none do, the message is still added, with an empty list.
                foreach (DataRow item in this.DtSlInfo.Rows)
                {
                    if (item["Blgs"].ToString() == ls.length4)
                    {
                        sbErrInfo.AppendFormat(ls.InputDataNotExit, item["ColotNo"]);
                    }
                }

                if (b)
                {
                    base.DataGridOneItemsSource.Add(String.Format(ls.G68tmp_tip, sbErrInfo));
                    ErroEntity.IsPriceError = true;
                }
            }
            #endregion

            // DeclTotal is recomputed even when the price was not found. Example: CstmPrice 250
            // and DeclGQty 3 give 750 / 100 = 7.5.
            if (a)
            {
                DataEntity.DeclTotal = Math.Round(DataEntity.CstmPrice * DataEntity.DeclGQty / 100, 2);
            }
        }

        /// <summary>
        /// 返回07商品名称和07单位和07计量单位及备案价格
        /// </summary>
        /// <param name="drRetval"></param>
        /// <param name="lj_date"></param>
        /// <param name="gds_Mtno"></param>
        /// <param name="copLot"></param>
        /// <param name="is_wg"></param>
        /// <param name="is_pe"></param>
        private void GetCmdyName(out DataRow drRetval, DateTime lj_date, String gds_Mtno, String copLot, Boolean is_wg, Boolean is_pe)
        {
            // First choice is a DtCmcode row for the material with ZCDATE earlier than one month
            // before lj_date; the first such row in table order is returned and DtCmdy is not
            // read.
            List<DataRow> dr = DtCmcode.AsEnumerable().Where(p => p.Field<String>("GDS_MTNO") == gds_Mtno && p.Field<DateTime>("ZCDATE") < lj_date.AddMonths(-1)).ToList();
            if (dr.Count != 0)
            {
                drRetval = dr[0];
                return;
            }

            List<DataRow> drCmdy;
            // A non-empty copLot selects by LIST_ID instead of by material number.
            if (string.IsNullOrEmpty(copLot))
            {
                drCmdy = DtCmdy.AsEnumerable().Where(p => p.Field<String>("GDS_MTNO") == gds_Mtno).ToList();
            }
            else
            {
                drCmdy = DtCmdy.AsEnumerable().Where(p => p.Field<String>("LIST_ID").Equals(copLot)).ToList();
            }

            if (drCmdy.Count() == 0)
            {
                drRetval = null;
                return;
            }

            // tzcmcode is set only on this path, from the first matched DtCmdy row; the earlier
            // returns leave it unchanged.
            tzcmcode = drCmdy[0]["CLIENT_PART_NO"].ToString();

            // Second choice is a row for the same material dated on or after that cut-off, or null
            // if there is none.
            dr = DtCmcode.AsEnumerable().Where(p => p.Field<String>("GDS_MTNO") == gds_Mtno && p.Field<DateTime>("ZCDATE") >= lj_date.AddMonths(-1)).ToList();

            drRetval = dr.Count() == 0 ? null : dr[0];
        }

        /// <summary>
        /// 获取批次已使用数量
        /// </summary>
        private void GotPcSyQty(DataRow dr)
        {
            if (string.IsNullOrEmpty(DataEntity.ProductType))
            {
                return;
            }

            // ProductType is a comma-separated list; both 成品 and 备查 can be present, so both batch
            // tables may be checked and both messages added.
            String[] physiceList = DataEntity.ProductType.Split(',');
            String clientPartno = DataEntity.EmsNo;

            // A row from GetCmdyName supplies PC_BATCH as the batch number; with null, EmsNo is
            // used.
            if (dr != null)
            {
                clientPartno = dr["PC_BATCH"].ToString();
            }

            DataTable dtPcIDInfo;

            if (physiceList.Contains("成品"))
            {
                // An empty result means the batch is unknown in that table; this method has no
                // flag parameters, so the message is always added and IsBatchError set.
                dtPcIDInfo = caRIAimVeA.GetPcSyQty("T_CP", "CP_NO", clientPartno, "");

                if (dtPcIDInfo.Rows.Count == 0)
                {
                    base.DataGridOneItemsSource.Add(ls.JK508);
                    ErroEntity.IsBatchError = true;
                }
            }

            if (physiceList.Contains("备查"))
            {
                dtPcIDInfo = caRIAimVeA.GetPcSyQty("T_BC", "BC_NO", clientPartno, "");

                if (dtPcIDInfo.Rows.Count == 0)
                {
                    base.DataGridOneItemsSource.Add(ls.ak902);
                    ErroEntity.IsBatchError = true;
                }
            }
        }

        /// <summary>
        /// 验证商品料号
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CheckGdsMtno(bool a, bool b)
        {
            // Only WG declarations with a non-empty material number are checked.
            if (string.IsNullOrEmpty(DataEntity.GdsMtno) || DataEntity.DeclType != "WG")
            {
                return;
            }

            // Length is counted after trimming, so padding spaces do not count toward the 13
            // characters; a shorter number returns before CopGNo is copied.
            if (DataEntity.GdsMtno.Trim().Length < 13)
            {
                if (b)
                {
                    base.DataGridOneItemsSource.Add(ls.RK_Tip32);
                    ErroEntity.IsGdsMtnoError = true;
                }
                return;
            }

            if (a)
            {
                DataEntity.CopGNo = DataEntity.GdsMtno;
            }
        }

        /// <summary>
        /// 验证数量并计算金额
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CheckQty(bool a, bool b)
        {
            #region 验证编码前两位

            // A positive FirstQty ends the method only when the code prefix is not "01"; otherwise
            // the amount calculation below is reached.
            if (DataEntity.FirstQty > 0)
            {
                String codePrefix;

                // Example: CodeTs 0101 gives prefix 01; a one-character code is used whole, and
                // null becomes empty, which never equals 01.
                if (DataEntity.CodeTs == null)
                {
                    codePrefix = string.Empty;
                }
                else if (DataEntity.CodeTs.Length <= 2)
                {
                    codePrefix = DataEntity.CodeTs;
                }
                else
                {
                    codePrefix = DataEntity.CodeTs.Substring(0, 2);
                }

                if (codePrefix != "01")
                {
                    if (b)
                    {
                        base.DataGridOneItemsSource.Add(ls.BAD54);
                        ErroEntity.IsQtyError = true;
                    }
                    return;
                }
            }
            #endregion

            #region 验证小于0

            // A FirstQty of zero passes both this check and the prefix check.
            if (DataEntity.FirstQty < 0)
            {
                if (b)
                {
                    base.DataGridOneItemsSource.Add(ls.BAD02);
                    ErroEntity.IsQtyError = true;
                }
                return;
            }
            #endregion

            // Amounts are derived only for WG declarations, when writing is allowed and FRdILvN9lo
            // holds a row.
            if (!a || DataEntity.DeclType != "WG" || FRdILvN9lo == null)
            {
                return;
            }

            #region 计算

            // An empty or non-numeric IN_QTY or OUT_QTY cell makes Convert.ToDecimal throw.
            decimal inQty = Convert.ToDecimal(FRdILvN9lo["IN_QTY"].ToString());
            decimal outQty = Convert.ToDecimal(FRdILvN9lo["OUT_QTY"].ToString());

            // Example: IN_QTY 0, OUT_QTY 5, DeclGQty 10 and DeclPrice 2.345 give AmtPd 23.45.
            if (inQty == 0 && outQty > 0)
            {
                DataEntity.AmtPd = Math.Round(DataEntity.DeclGQty * DataEntity.DeclPrice, 2);
            }
            else if (inQty == 0 && outQty == 0)
            {
                // inQty is zero here, so DeclGQty is used when tgSIMymOgy.DeclPrice is positive
                // and FirstQty otherwise.
                if (tgSIMymOgy.DeclPrice > inQty)
                {
                    DataEntity.AmtPd = Math.Round(DataEntity.DeclGQty * DataEntity.DeclPrice, 2);
                }
                else
                {
                    DataEntity.AmtPd = Math.Round(DataEntity.FirstQty * DataEntity.DeclPrice, 2);
                }
            }
            else if (inQty > 0 && outQty == 0)
            {
                DataEntity.AmtPd = Math.Round(DataEntity.FirstQty * DataEntity.DeclPrice, 2);
            }

            // When both quantities are positive no branch sets AmtPd, so DeclTotal takes the AmtPd
            // value already held.
            DataEntity.DeclTotal = DataEntity.AmtPd;
            #endregion
        }
    }
}
