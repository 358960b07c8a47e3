/*
 * Splits declaration detail rows into numbered invoice groups whose declared amounts stay within a
 * single limit, and provides the numbering, status-icon, app-launch and digit-only key helpers
 * used around that step. Xe_Cf groups rows by SBNO and SNAME. It packs small rows into buckets
 * first-fit and cuts large rows into limit-sized pieces, drawing every new number from
 * Calculation_sbno, then writes the output through Fl3YFqmwFr.UpdateDT. FpExportShow sets the
 * current CheckBgdItem and status. SetCheckBgdStatusIco maps XNgY0LUmyd to an icon and
 * CheckBgdItem to the image control that shows it.
 */
namespace LannoRel.ViewModel
{
    #region 命名空间

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using ElraDor.Helper;
    using ETRIMP_ControlLibrary;
    using SolriRix;
    using LannoRel.Model;
    using SeldaLix;
    using MahApps.Metro.Controls;
    using EvmeBex;
    using ElraDor.Interactivity;

    #endregion

    public partial class DataCheckViewModel : ObservableObject
    {
        #region 受理表单检查数据

        #region 拆发票计算：按品名-关单号

        /// <summary>
        /// 拆发票计算：按品名-关单号
        /// </summary>
        /// <param name="ds">指引界面的数据集合</param>
        /// <param name="p_dy_amt">单一限额（CT）</param>
        /// <param name="result">数据操作结果</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Xe_Cf(DataSet ds, decimal p_dy_amt, StringBuilder result)
        {
            // Any exception is logged and swallowed, so a failed run leaves result without a
            // message.
            try
            {
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // dtMakeInvoice is the output table: split pieces are appended here, while the
                    // loop below changes only the per-group copies.
                    DataTable dtMakeInvoice = (DataTable)ds.Tables[0].Copy();
                    var detailTableAsEnumerable = ds.Tables[0].AsEnumerable();
                    // Rows sharing both SBNO and SNAME form one group, and each group is
                    // renumbered on its own.
                    var detailTableGroup = detailTableAsEnumerable.GroupBy(arg => new { sbno = arg.Field<string>("SBNO"), sname = arg.Field<string>("SNAME") });
                    // sumamtCount is the sum of SUMAMT/limit over the group, truncated to int.
                    // With a limit of 1000, rows of 300 and 400 give 0.7 → 0, while rows of 600
                    // and 500 give 1.1 → 1. The query is lazy, so a zero limit throws
                    // DivideByZeroException at the foreach, which the catch logs.
                    var detailTableCount = detailTableGroup.Select(n => new { g = n, sumamtCount = (int)n.Sum(m => m.Field<decimal>("SUMAMT") / p_dy_amt) });
                    //修改指引数据集合中的是否异动为Y
                    cleards(ds);
                    foreach (var d in detailTableCount)
                    {
                        using (var tmpDt = d.g.CopyToDataTable())
                        {
                            // A group whose total is below one full limit keeps its numbers and
                            // goes to RowStrip unchanged.
                            if (d.sumamtCount <= 0)
                            {
                                RowStrip(dtMakeInvoice, tmpDt);
                                continue;
                            }

                            // sb_no is the group's running counter. Calculation_sbno runs before
                            // each use, so the first number handed out is "2". Buckets and split
                            // pieces share this counter, so no two numbers in a group repeat.
                            string sb_no = "1";
                            // g maps each bucket number to the SUMAMT already packed into it.
                            var g = new Dictionary<string, decimal>();

                            foreach (DataRow r in tmpDt.Rows)
                            {
                                // Each value goes through ToString before Convert.ToDecimal, so a
                                // DBNull field becomes an empty string and throws FormatException,
                                // ending the whole run in the catch.
                                var ckamt = Convert.ToDecimal(r["CKAMT"].ToString());//成交金额
                                var dyamt = Convert.ToDecimal(r["SUMAMT"].ToString());
                                var taxa = Convert.ToDecimal(r["TAXAMT"].ToString());
                                var taxc = Convert.ToDecimal(r["TAXC"].ToString());
                                var comtax = Convert.ToDecimal(r["COMTAX"].ToString());
                                // Rows at or under the limit are packed first-fit. With a limit of
                                // 1000, 600 opens bucket "2" and 300 joins it (900). Then 500 does
                                // not fit into "2" and opens "3".
                                if (dyamt <= p_dy_amt)//金额小于单限
                                {
                                    bool flag = false;

                                    if (g.Keys.Count > 0)
                                    {
                                        foreach (var s in g.Keys)
                                        {
                                            // The body runs once either way; it only tests whether
                                            // this bucket has room.
                                            while (true)
                                            {
                                                if (g[s] + dyamt <= p_dy_amt)
                                                {
                                                    g[s] += dyamt;
                                                    r.SetField("SBNO", s);
                                                    flag = true;
                                                    break;
                                                }
                                                break;
                                            }
                                            if (flag)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    // flag stays false when g is empty or no bucket can take the
                                    // row.
                                    if (!flag)
                                    {
                                        sb_no = Calculation_sbno(sb_no);
                                        g.Add(sb_no, dyamt);
                                        r.SetField("SBNO", sb_no);
                                    }
                                }
                                else
                                {
                                    // For a row over the limit, ss is the number of pieces. 2500
                                    // under a limit of 1000 gives 2, and the remainder of 500
                                    // raises it to 3. An exact 3000 stays at 3.
                                    int ss = (int)(dyamt / p_dy_amt);//除以单限金额取整获取坑数，以此来判断商品是否需要切割多行
                                    if (ss > 0 && dyamt % p_dy_amt != new decimal(0))
                                    {
                                        ss++;
                                    }

                                    if (ss > 0)
                                    {
                                        // Shares scale the row's amounts by limit/SUMAMT, so CKAMT
                                        // 5000 on SUMAMT 2500 gives 2000 per piece. CKAMT keeps 4
                                        // decimals and TAXAMT 2. TAXC comes from the limit and the
                                        // COMTAX percentage, not from the row's TAXC.
                                        decimal cktmpx = Math.Round((ckamt * p_dy_amt) / dyamt, 4, MidpointRounding.AwayFromZero);//分摊到一个坑的成交金额
                                        decimal taxatmpx = Math.Round((taxa * p_dy_amt) / dyamt, 2, MidpointRounding.AwayFromZero);//分摊到一个坑的关税金额
                                        decimal taxctmpx = Math.Round((p_dy_amt * comtax) / 100, 4, MidpointRounding.AwayFromZero);// 分摊到一个坑的增值税
                                        // Pieces before the last take full shares, and the last
                                        // takes what is left, so the pieces always sum to the
                                        // original values and absorb rounding. In the example the
                                        // last piece gets SUMAMT 2500 − 1000×2 = 500 and CKAMT
                                        // 5000 − 2000×2 = 1000.
                                        for (int ii = 1; ii <= ss; ii++)
                                        {
                                            // dr uses tmpDt only for its schema and is never added
                                            // to it; its values reach dtMakeInvoice through
                                            // ItemArray.
                                            DataRow dr = tmpDt.NewRow();
                                            dr.ItemArray = r.ItemArray; // 复制原行数据
                                            // SJCZ "是" marks every row produced by splitting.
                                            dr.SetField("SJCZ", "是");
                                            sb_no = Calculation_sbno(sb_no);
                                            dr.SetField("SBNO", sb_no);   //自增开票单号
                                            //=============================切割多行数据
                                            if (ii == ss)       // 总操坑 等于 本身切割的坑数
                                            {
                                                dr.SetField("CKAMT", ckamt - cktmpx * (ii - 1));   //成交金额
                                                dr.SetField("SUMAMT", dyamt - p_dy_amt * (ii - 1)); //申报金额
                                                dr.SetField("TAXAMT", taxa - taxatmpx * (ii - 1)); //关税金额
                                                dr.SetField("TAXC", taxc - taxctmpx * (ii - 1));  //增值税
                                            }
                                            else
                                            {
                                                dr.SetField("CKAMT", cktmpx); //每行成交金额
                                                dr.SetField("SUMAMT", p_dy_amt); //每行申报金额
                                                dr.SetField("TAXAMT", taxatmpx);   //每行关税
                                                dr.SetField("TAXC", taxctmpx); //每行增值税
                                            }

                                            //=============================切割多行数据 结束

                                            dtMakeInvoice.Rows.Add(dr.ItemArray);
                                        }

                                        // The oversized row is deleted from the group copy, so its
                                        // pieces exist only in dtMakeInvoice.
                                        r.Delete();
                                    }
                                    else
                                    {
                                        sb_no = Calculation_sbno(sb_no);
                                        r.SetField("SBNO", sb_no);
                                    }
                                }
                            }

                            // RowStrip runs once per group, after every remaining row in the group
                            // has its new SBNO.
                            RowStrip(dtMakeInvoice, tmpDt);
                        }
                    }

                    var canUpdate = false;
                    dtMakeInvoice.PrimaryKey = new DataColumn[] { dtMakeInvoice.Columns[0] };
                    // UpdateDT fills canUpdate through ref. When it comes back true, a line
                    // reporting an abnormal detail record is appended; this is the only message
                    // the method writes to result.
                    Fl3YFqmwFr.UpdateDT(dtMakeInvoice, TableName.HM_INVOICEYBDATATMP_TABLE, ref canUpdate, true);
                    if (canUpdate)
                    {
                        result.AppendLine("1.数据明细表存在记录异常。");
                    }
                    cleards(dtMakeInvoice);
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e, "拆发票计算:");
            }
        }
        #endregion

        #region 计算申报单编号

        /// <summary>
        /// 计算申报单编号
        /// </summary>
        /// <param name="sb_no">当前申报单编号</param>
        /// <returns>计算后申报单编号</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Calculation_sbno(string sb_no)
        {
            // Codes step like a counter whose single positions run 0–9 and then A–Z, keeping the
            // input's width until the leading position overflows: "1"→"2", "09"→"10", "9"→"A",
            // "Z"→"10".
            int sblen = sb_no.Length;
            if (sb_no.Equals("0"))
            {
                return "1";
            }

            // A digit-led code is parsed whole, so this path expects every character to be a
            // digit. It increments the number and zero-pads it back to the same width; a result
            // needing an extra digit rolls into letters, so "99" becomes "A0".
            if (char.IsDigit(sb_no[0]))
            {
                var tmp = Convert.ToInt32(sb_no) + 1;
                if (tmp.ToString().Length > sblen)
                {
                    return "A".PadRight(sblen, '0');
                }

                return tmp.ToString().PadLeft(sblen, '0');
            }

            char c = sb_no[0];

            // A lone letter steps to the next character, and 'Z' carries into "10".
            if (sblen == 1)
            {
                if (c == 'Z')
                {
                    return "10";
                }

                c = (char)(c + 1);
                return c.ToString();
            }

            // Longer letter-led codes increment their tail recursively. A tail that grew has
            // carried, so the leading letter steps up and the carry digit is dropped: "AZ" → tail
            // "10" → "B0". "ZZ" instead becomes "100", one position longer.
            string rest = sb_no.Substring(1);
            string next = Calculation_sbno(rest);
            if (next.Length > rest.Length)
            {
                if (c == 'Z')
                {
                    return "10".PadRight(sblen + 1, '0');
                }

                c++;
                return c + next.Substring(1);
            }

            // Without a carry, the tail is padded back to its width: "A9" → "AA", "A09" → "A10".
            return c + next.PadLeft(sblen - 1, '0');
        }

        #endregion

        #region 展示发票导出指引界面

        /// <summary>
        /// 导出开票展示
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FpExportShow()
        {
            // Marks the invoice-export step as in progress and reports how many entries wP9Y5fqPmE
            // holds.
            CheckBgdItem = CheckBgdItem.导出开票;
            ShowResultText = "共计已开票 " + wP9Y5fqPmE.Count();
            this.CheckBgdStatus = CheckBgdStatus.Proceed;
            // Blocks the calling thread for KyPYa0hskT before returning.
            Thread.Sleep(KyPYa0hskT);
        }
        #endregion
        #endregion

        #region 设置受理表单检查状态图标

        /// <summary>
        /// 设置受理表单检查状态图标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetCheckBgdStatusIco()
        {
            BitmapImage ico;
            // Any status other than Error, Proceed, Succeed or ErrorState falls back to the wait
            // icon.
            switch (XNgY0LUmyd)
            {
                case CheckBgdStatus.Error:
                    ico = new BitmapImage(new Uri("/LannoRel;component/Images/statusbar_Error.png", UriKind.Relative));
                    break;
                case CheckBgdStatus.Proceed:
                    ico = new BitmapImage(new Uri("/LannoRel;component/Images/statusbar_Proceed.png", UriKind.Relative));
                    break;
                case CheckBgdStatus.Succeed:
                    ico = new BitmapImage(new Uri("/LannoRel;component/Images/statusbar_Succeed.png", UriKind.Relative));
                    break;
                case CheckBgdStatus.ErrorState:
                    ico = new BitmapImage(new Uri("/Images/statusbar_Error_End.png", UriKind.Relative));
                    break;
                default:
                    ico = new BitmapImage(new Uri("/LannoRel;component/Images/statusbar_Wait.png", UriKind.Relative));
                    break;
            }

            // Only the image for the current item is updated. An item without its own case sets
            // all seven images at once.
            switch (this.CheckBgdItem)
            {
                case CheckBgdItem.系统配置:
                    this.ImageContent_DBF.Source = ico;
                    return;
                case CheckBgdItem.商品码配置:
                    this.ImageContent_Cmcode.Source = ico;
                    return;
                case CheckBgdItem.汇率配置:
                    this.ImageContent_HL.Source = ico;
                    return;
                case CheckBgdItem.客户匹配:
                    this.ImageContent_Kh.Source = ico;
                    return;
                case CheckBgdItem.数据拆分:
                    this.ImageContent_Xf.Source = ico;
                    return;
                case CheckBgdItem.导出开票:
                    this.ImageContent_FpExport.Source = ico;
                    return;
                case CheckBgdItem.检查完成:
                    this.ImageContent_End.Source = ico;
                    return;
                default:
                    this.ImageContent_DBF.Source = ico;
                    this.ImageContent_HL.Source = ico;
                    this.ImageContent_Cmcode.Source = ico;
                    this.ImageContent_Kh.Source = ico;
                    this.ImageContent_Xf.Source = ico;
                    this.ImageContent_End.Source = ico;
                    this.ImageContent_FpExport.Source = ico;
                    return;
            }
        }
        #endregion

        #region 启动应用方法

        /// <summary>
        /// 启动应用方法
        /// </summary>
        /// <param name="AppName">应用名称</param>
        /// <param name="_globalSystemParam">全局系统参数</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartApp(string AppName, object[] _globalSystemParam)
        {
            try
            {
                DeclarationSystemHelper dh = new DeclarationSystemHelper();
                // The key passed to IsExit and the module folder name are both "BELMETRA_" plus
                // AppName. Start runs only when IsExit returns false.
                string _class = "BELMETRA_" + AppName;
                //判断应用是否已启动
                if (!dh.IsExit(_class))
                {
                    // The module is resolved under BraroRexBusinessPackage in the application base
                    // directory, with "BELMETRA_" prefixed to the name.
                    dh.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BraroRexBusinessPackage", _class), _globalSystemParam);
                }
                dh = null;
            }
            catch (Exception e)
            {
                // Failures are rethrown as a plain Exception whose message is the original's full
                // text, stack trace included, with the original kept as InnerException.
                throw new Exception(e.ToString(), e);
            }
        }

        /// <summary>
        /// 仅允许输入数字
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnlyNumberKeyDown(ExCommandParameter b)
        {
            try
            {
                // If the command carries anything other than KeyEventArgs, the cast throws and the
                // empty catch ignores it, leaving the key unfiltered.
                KeyEventArgs passports = (KeyEventArgs)b.EventArgs;

                // Top-row and keypad digits, Back and Tab pass through. Every other key, arrows
                // and letters included, gets Handled true and never reaches the input.
                if ((passports.Key >= Key.D0 && passports.Key <= Key.D9) || (passports.Key == Key.Back) || (passports.Key == Key.Tab))
                {
                    passports.Handled = false;
                }
                else if ((passports.Key >= Key.NumPad0 && passports.Key <= Key.NumPad9) || (passports.Key == Key.Back) || (passports.Key == Key.Tab))
                {
                    passports.Handled = false;
                }
                else
                {
                    passports.Handled = true;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
