/*
 * Copies unit values from a lookup table onto each export declaration line, then turns every line
 * into a field dictionary stored in a caller-supplied map under a SELECT statement for
 * AI_Bond_Detail. wbsj_readxml blocks before returning until the dataReady flag is true, and that
 * flag is set only at the end of LoadCustomsCodeTables, which fills the cmcode, tdcode and bicode
 * tables. The two methods therefore share dataReady and the query object, and the loader must run
 * on another path for the reader to finish. The command properties bind window actions to
 * handlers.
 */
using MiroMex;
using System;
using System.Data;
using System.Windows;
using Entities.CustomsDeclaration;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using ETRIMP_Common;
using System.Windows.Input;
using ElraDor.Helper;

namespace TelriRix.ViewModel
{
    public partial class AICustomsAndInvoiceDownloadVM : ObservableObject
    {
        #region CustomsDeclarationHeader相关
        /// <summary>
        /// Fills list items in place and adds one entry per item to dicBgdSQL. Any exception, such
        /// as a null cmcode or currency field, is logged and swallowed, so the caller may get a
        /// partly filled map with no error.
        /// </summary>
        public void wbsj_readxml(List<CustomsDeclarationForExport> list, Dictionary<string, Dictionary<string, object>> dicBgdSQL)
        {
            try
            {
                string yOrderPkNo;
                Dictionary<string, object> dic;
                // Matches are made on itname, and desc1 supplies the unit text.
                DataTable _TradeCodeTable = customerDeclarationQuery.GetTableDtData("Select itname,desc1 From gdecitem Where decmarcod='1102001019' and borrowfrom ='ecerp' and valid0 = 'Y' and borrowtype = 'borrow' Order by refitcod" );

            //"法定第一数量"
            var dd = from p in list
                            from row in _TradeCodeTable.AsEnumerable()
                            where p.cmcode.Trim() == row.Field<string>("itname").ToString()
                            select new 
                            {
                                p = p,
                                row = row
                            };
                // This is an inner join, so row is never null here. Items with no matching itname
                // are skipped and keep their earlier unit. If several rows match one item, the
                // last row in refitcod order wins.
                foreach (var p in dd)
                {
                    p.p.fd_unit = p.row == null ? "" : p.row.Field<string>("desc1");
                }

            //"法定第二数量"
            var dd1 = from p in list
                            from row in _TradeCodeTable.AsEnumerable()
                            where p.cmcode.Trim() == row.Field<string>("itname").ToString()
                            select new 
                            {
                                p = p,
                                row = row
                            };
                // Uses the same join and column as above, so fd2_unit ends up equal to fd_unit for
                // every matched item.
                foreach (var p in dd1)
                {
                    p.p.fd2_unit = p.row == null ? "" : p.row.Field<string>("desc1");
                }


                //"计量单位"
                var dd2_1 = from p in list
                            from row in _TradeCodeTable.AsEnumerable()
                            where p.cmcode.Trim() == row.Field<string>("itname").ToString()
                            select new
                            {
                                p = p,
                                row = row
                            };
                // cj_unit also gets the same desc1 value.
                foreach (var p in dd2_1)
                {
                    p.p.cj_unit = p.row == null ? "" : p.row.Field<string>("desc1");
                }


                foreach (CustomsDeclarationForExport model in list)
                {
                    dic = new Dictionary<string, object>();
                    // Each item gets a fresh GUID, so keys built from it do not collide within one
                    // call.
                    string uid = Guid.NewGuid().ToString("N");
                    // Item numbers are padded to two digits. For example, bgd_no "A1" with spxh
                    // "5" gives "A105", while spxh "123" is kept whole, giving "A1123".
                    yOrderPkNo = model.bgd_no + model.spxh.PadLeft(2, '0');
                    dic.Add("UID", uid);
                    dic.Add("bgd_no", model.bgd_no);
                    dic.Add("hgdjc_no", model.hgdjc_no);
                    dic.Add("hxd_no", model.hxd_no);
                    // The date is stored as an eight-digit string, for example 20240105, not as a
                    // DateTime.
                    dic.Add("lj_date", model.lj_date.ToString("yyyyMMdd"));
                    dic.Add("ht_no", model.ht_no);
                    // intrade_no and codets below repeat ht_no and cmcode under second keys.
                    dic.Add("intrade_no", model.ht_no);
                    dic.Add("cj_type", model.cj_type);
                    dic.Add("yf", model.yf);
                    dic.Add("yf_type", model.yf_type);
                    dic.Add("yf_bz", model.yf_bz.ToUpper());
                    dic.Add("bf", model.bf);
                    dic.Add("bf_type", model.bf_type);
                    dic.Add("bf_bz", model.bf_bz.ToUpper());
                    dic.Add("zf", model.zf);
                    dic.Add("zf_type", model.zf_type);
                    dic.Add("zf_bz", model.zf_bz.ToUpper());
                    dic.Add("tdcode", model.tdcode);
                    dic.Add("spxh", model.spxh);
                    dic.Add("cmcode", model.cmcode);
                    dic.Add("codets", model.cmcode);
                    dic.Add("cmname", model.cmname);
                    dic.Add("yb_bz", model.yb_bz.ToUpper());
                    dic.Add("DecTotal", model.yb_amt);
                    dic.Add("decl_uom", model.fd_unit);
                    dic.Add("DeclQty", model.fd_qnt);
                    dic.Add("uom2", model.fd2_unit);
                    dic.Add("DeclQty2", model.fd2_qnt);
                    dic.Add("cus_uom2", model.cj_unit);
                    dic.Add("cusQty2", model.cj_qnt);
                    dic.Add("trafName", model.traf_name);
                    // Each entry is tagged with the constant "I".
                    dic.Add("ListType", "I");
                    // Rewrites the yf value added above. Type "502" divides it by 10000 and "110"
                    // by 100, so 250 with "110" becomes 250 / 100. Any other type leaves it
                    // unchanged. bf and zf follow the same rule.
                    if (model.yf_type == "502")
                    {
                        dic["yf"] = model.yf / 10000;
                    }
                    else if (model.yf_type == "110")
                    {
                        dic["yf"] = model.yf / 100;
                    }
                    if (model.bf_type == "502")
                    {
                        dic["bf"] = model.bf / 10000;
                    }
                    else if (model.bf_type == "110")
                    {
                        dic["bf"] = model.bf / 100;
                    }
                    if (model.zf_type == "502")
                    {
                        dic["zf"] = model.zf / 10000;
                    }
                    else if (model.zf_type == "110")
                    {
                        dic["zf"] = model.zf / 100;
                    }
                    dic.Add("goodsName", model.cmname);
                    dic.Add("fphm", model.inv_no);
                    dic.Add("YdAddTime", model.YdAddTime);
                    // The key is a SQL string holding the GUID and the order key, with single
                    // quotes doubled. Add throws on a duplicate key, which the catch would
                    // swallow.
                    dicBgdSQL.Add(string.Format(@"SELECT * FROM AI_Bond_Detail Where AI_Bond_Header_No='{0}' and InputDT='{1}'", uid, yOrderPkNo.Replace("'", "''")), dic);
                }

                // Polls every 500 ms until LoadCustomsCodeTables sets dataReady. There is no
                // timeout, so this thread stays blocked until then.
                while (true)
                {
                    if (dataReady)
                        break;
                    Thread.Sleep(500);
                }

            }
            catch (Exception ex)
            {
                // Logs the exception and returns without rethrowing.
                CommonFunctions.WriteExceptionLog(ex, "TelriRix.AICustomsAndInvoiceDownloadVM.cs/wbsj_readxml");
                return;
            }
        }

        /// <summary>
        /// Each get returns a new RelayCommand that passes the Window parameter to its handler.
        /// </summary>
        public ICommand CDownL
        {
            get { return new RelayCommand<Window>(CancelDownload); }
        }
        public ICommand SDownL
        {
            get { return new RelayCommand<Window>(RunDownloadWorkflow); }
        }


        public ICommand ContinueDowloadCommand
        {
            get { return new RelayCommand<Window>(LoadDownloadState); }
        }

        public ICommand FinishCommand
        {
            get
            {
                return new RelayCommand<Window>(OnCloseRequested);
            }
        }

        /// <summary>
        /// Loads three lookup tables into fields shared by this partial class.
        /// </summary>
        private void LoadCustomsCodeTables()
        {
            string sqlStr;

            sqlStr = "Select CmCode,CmNumber,CustomsCode,FirstUnit,SecondUnit,TaxCode From CmCodeHS";
            cmcode = customerDeclarationQuery.GetTableDtData(sqlStr, "", "");

            sqlStr = "Select code,state from tariffcode";
            tdcode = customerDeclarationQuery.GetTableDtData(sqlStr);

            // Only rows with istype '3' are loaded.
            bicode = customerDeclarationQuery.GetTableDtData("Select code,name,valueref1 from biconst Where istype = '3'", "", "");
            // Set last so that a waiter in wbsj_readxml sees all three tables loaded. If a query
            // throws first, the flag stays false.
            dataReady = true;
        }
        #endregion
    }
}
